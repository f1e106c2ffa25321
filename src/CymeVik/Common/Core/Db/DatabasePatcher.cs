/*
 * Brings a database up to date in a chain of steps that runs inside the base class's secured Run.
 * The patch script runs first. The stored procedure script runs next, then dbo.FinalizePatch and
 * the executor role grant. Each later step starts from the Succeeded handler of the script before
 * it, so a script cancelled by a server error ends the chain there. Item events from both scripts
 * are forwarded through the base ItemProcessed event, and their errors through the base Error
 * event.
 */
using CymeVik.Common.Core.Applications;

namespace CymeVik.Common.Core.Db
{
    public class DatabasePatcher : DatabaseProcessBase
    {
        private string PatchFilePath { get; set; }
        private string StoredProceduresFilePath { get; set; }

        public DatabasePatcher(string connectionString, string patchFilePath, string storedProceduresFilePath,
            SqlLoginContext loginContext, IDatabaseConfigurationStatus configurationStatus)
            : base(connectionString, loginContext, configurationStatus)
        {
            PatchFilePath = patchFilePath;
            StoredProceduresFilePath = storedProceduresFilePath;
        }

        /// <summary>
        /// Runs synchronously after SetSecurity, so ConnectionString here is already the
        /// login-context string, and exceptions from any step reach the catch in Run.
        /// </summary>
        protected override void Process()
        {
            // Patch
            var patchProcessor = new PatchProcessor(ConnectionString, PatchFilePath);
            patchProcessor.Succeeded += Patch_Succeeded;
            patchProcessor.Error += OnError;
            patchProcessor.ItemProcessed += Loader_ItemProcessed;
            patchProcessor.Run();
        }

        private void Patch_Succeeded(object sender, SqlScriptProcessorEventArgs e)
        {
            // stored procedures
            var storedProcedureProcessor = new SqlScriptProcessor(ConnectionString, StoredProceduresFilePath);
            storedProcedureProcessor.Succeeded += StoredProcedures_Succeeded;
            storedProcedureProcessor.Error += OnError;
            storedProcedureProcessor.ItemProcessed += Loader_ItemProcessed;
            storedProcedureProcessor.Run();
        }

        private void StoredProcedures_Succeeded(object sender, SqlScriptProcessorEventArgs e)
        {
            Executor.ExecuteStoredProcedure("dbo.FinalizePatch");
            OnItemProcessed(this,
                new SqlScriptProcessorEventArgs(new SqlScriptProcessorAction(SqlAction.Execute, SqlObjectType.StoredProcedure, "dbo.FinalizePatch")));

            GrantCymeVikExecutorRole();
        }

        private void Loader_ItemProcessed(object sender, SqlScriptProcessorEventArgs e)
        {
            OnItemProcessed(sender, e);
        }
    }
}

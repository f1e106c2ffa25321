/*
 * Upgrades an existing database in three chained stages, each started by the previous stage's
 * Succeeded event. The patch script runs through PatchProcessor, which compares each patch against
 * the stored database version. Next the stored procedures script runs. Last come dbo.FinalizePatch
 * and the executor role grant. Item and error events from every stage are passed on through the
 * base class.
 */
using System.Data.SqlClient;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Common.Core.Db
{
  public class DatabasePatcher : DatabaseProcessBase
  {
    private string PatchFilePath { get; set; }
    private string StoredProceduresFilePath { get; set; }

    public DatabasePatcher(string connectionString, string patchFilePath, string storedProceduresFilePath, SqlLoginContext loginContext,
      IDatabaseConfigurationStatus configurationStatus)
        : base(connectionString, loginContext, configurationStatus)
    {
      PatchFilePath = patchFilePath;
      StoredProceduresFilePath = storedProceduresFilePath;
    }

    protected override void Process()
    {
      var patchProcessor = new PatchProcessor(ConnectionString, PatchFilePath);
      patchProcessor.Succeeded += Patch_Succeeded;
      patchProcessor.Error += OnError;
      patchProcessor.ItemProcessed += Loader_ItemProcessed;
      patchProcessor.Run();
    }

    /// <summary>
    /// Runs only when the patch script succeeded, so procedures are reloaded against the patched
    /// schema.
    /// </summary>
    private void Patch_Succeeded(object sender, SqlScriptProcessorEventArgs e)
    {
      var storedProdceduresProcessor = new SqlScriptProcessor(ConnectionString, StoredProceduresFilePath);
      storedProdceduresProcessor.Succeeded += StoredProcedures_Succeeded;
      storedProdceduresProcessor.Error += OnError;
      storedProdceduresProcessor.ItemProcessed += Loader_ItemProcessed;
      storedProdceduresProcessor.Run();
    }

    /// <summary>
    /// Reports the finalize call as a processed item before granting the role, in the same way
    /// DatabaseCreator does.
    /// </summary>
    private void StoredProcedures_Succeeded(object sender, SqlScriptProcessorEventArgs e)
    {
      Executor.ExecuteStoredProcedure("dbo.FinalizePatch");
      OnItemProcessed(this, new SqlScriptProcessorEventArgs(new SqlScriptProcessorAction(SqlAction.Execute, SqlObjectType.StoredProcedure,
        "dbo.FinalizePatch")));

      GrantCymeVikExecutorRole();
    }

    private void Loader_ItemProcessed(object sender, SqlScriptProcessorEventArgs e)
    {
      OnItemProcessed(sender, e);
    }
  }
}

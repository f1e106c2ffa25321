/*
 * Brings a SQL Server database up to a usable state as one database process step. If the status
 * says the database is missing, it is created through master. Then, for a missing or table-less
 * database, it waits for the database to appear and runs the DDL script. The Succeeded handlers
 * chain the work: DDL success runs the stored-procedure script, and that success executes
 * dbo.InitializeDatabase and grants the executor role. Errors from both scripts go to OnError, and
 * every processed item is forwarded to OnItemProcessed.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Common.Core.Db
{
    public class DatabaseCreator : DatabaseProcessBase
    {
        private string DdlFilePath { get; set; }
        private string StoredProceduresFilePath { get; set; }
        private const int CreateDatabaseWaitTimeout = 10;

        public DatabaseCreator(string connectionString, string ddlFilePath, string storedProceduresFilePath, SqlLoginContext loginContext, IDatabaseConfigurationStatus configurationStatus) 
            : base(connectionString, loginContext, configurationStatus)
        {
            DdlFilePath = ddlFilePath;
            StoredProceduresFilePath = storedProceduresFilePath;
        }

        protected override void Process()
        {
            var tableCreator = new SqlScriptProcessor(ConnectionString, DdlFilePath);
            tableCreator.Error += OnError;
            tableCreator.Succeeded += Processor_Succeeded;
            tableCreator.ItemProcessed += Processor_ItemProcessed;

            if (ConfigurationStatus.Status == DatabaseStatus.DoesNotExist)
            {
                CreateDatabase();
            }

            // A missing database and an existing one with no tables both get the DDL run.
            if (ConfigurationStatus.Status == DatabaseStatus.DoesNotExist ||
                ConfigurationStatus.TableCount == 0)
            {
                if (WaitForDatabase())
                {
                    tableCreator.Run();
                }
            }
        }

        private void CreateDatabase()
        {
            var builder = new SqlConnectionStringBuilder(ConnectionString);
            var databaseName = builder.InitialCatalog;
            // The target catalog cannot be connected to before it exists, so the CREATE runs
            // against master.
            builder.InitialCatalog = "master";
            var connection = SqlExecutor.GetConnection(builder.ConnectionString, false);
            // Doubling ']' keeps the name inside one bracketed identifier, e.g. "My]Db" becomes
            // "[My]]Db]".
            var commandText = "CREATE DATABASE [" + databaseName.Replace("]", "]]") + "]";
            SqlExecutor.ExecuteNonQuery(connection, commandText);
        }

        private bool WaitForDatabase()
        {
            var waitTimeout = 0;
            var executor = new SqlExecutor(ConnectionString);

            // Existence is polled once a second: up to eleven checks and ten one-second sleeps.
            // The method returns false if the database still does not exist after ten waits, and
            // Process then skips the scripts.
            while (!executor.DoesDatabaseExist())
            {
                if (waitTimeout == CreateDatabaseWaitTimeout)
                {
                    return false;
                }

                Thread.Sleep(1000);
                waitTimeout++;
            }
            return true;
        }

        private void Processor_Succeeded(object sender, SqlScriptProcessorEventArgs e)
        {
            // Runs only after the DDL script reports success, so the procedures are created once
            // their tables exist.
            var storedProcedureProcessor = new SqlScriptProcessor(ConnectionString, StoredProceduresFilePath);
            storedProcedureProcessor.Error += OnError;
            storedProcedureProcessor.ItemProcessed += Processor_ItemProcessed;
            storedProcedureProcessor.Succeeded += StoredProcedureProcessor_Succeeded;
            storedProcedureProcessor.Run();
        }

        private void StoredProcedureProcessor_Succeeded(object sender, SqlScriptProcessorEventArgs e)
        {
            var initializeDatabase = "dbo.InitializeDatabase";
            Executor.ExecuteStoredProcedure(initializeDatabase);

            // The initialize call is reported like a script item so listeners see it in the same
            // progress stream.
            OnItemProcessed(this, new SqlScriptProcessorEventArgs(new SqlScriptProcessorAction(SqlAction.Execute, SqlObjectType.StoredProcedure, initializeDatabase)));
            GrantCymeVikExecutorRole();
        }

        private void Processor_ItemProcessed(object sender, SqlScriptProcessorEventArgs e)
        {
            OnItemProcessed(sender, e);
        }
    }
}

/*
 * Creates the database named in the connection string when it is missing, then builds its schema
 * through a chain of script runs. Process creates the database through master if needed, and
 * returns early when an existing database already has tables. It then waits for the database to
 * appear and runs the DDL script. That script's Succeeded handler runs the stored procedures
 * script. That script's Succeeded handler calls dbo.InitializeDatabase and grants the executor
 * role. Item and error events from every stage are forwarded to the base class events.
 */
using System;
using System.Data.SqlClient;
using System.Threading;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Common.Core.Db
{
  public class DatabaseCreator : DatabaseProcessBase
  {
    /// <summary>
    /// Upper bound, in seconds, on how long WaitForDatabase polls before giving up.
    /// </summary>
    private const int CreateDatabaseWaitTimeout = 10;

    private string DdlFilePath { get; set; }
    private string StoredProceduresFilePath { get; set; }

    public DatabaseCreator(string connectionString, string ddlFilePath, string storedProceduresFilePath, SqlLoginContext loginContext,
      IDatabaseConfigurationStatus configurationStatus)
      : base(connectionString, loginContext, configurationStatus)
    {
      DdlFilePath = ddlFilePath;
      StoredProceduresFilePath = storedProceduresFilePath;
    }

    protected override void Process()
    {
      var ddlProcessor = new SqlScriptProcessor(ConnectionString, DdlFilePath);
      ddlProcessor.Error += OnError;
      ddlProcessor.Succeeded += Processor_Succeeded;
      ddlProcessor.ItemProcessed += Processor_ItemProcessed;

      if (ConfigurationStatus.Status == DatabaseStatus.DoesNotExist)
      {
        CreateDatabase();
      }

      // Continues only for a new or an empty database. For example, Exists with TableCount 5
      // returns here and the DDL is never run, while Exists with TableCount 0 falls through and
      // builds the schema.
      if ((ConfigurationStatus.Status != DatabaseStatus.DoesNotExist) && (ConfigurationStatus.TableCount != 0))
      {
        return;
      }

      if (WaitForDatabase())
      {
        ddlProcessor.Run();
      }
    }

    private void CreateDatabase()
    {
      var connectionStringBuilder = new SqlConnectionStringBuilder(ConnectionString);
      var databaseName = connectionStringBuilder.InitialCatalog;
      // The target catalog may not exist yet, so the CREATE statement is sent from master.
      connectionStringBuilder.InitialCatalog = "master";
      var connection = SqlExecutor.GetConnection(connectionStringBuilder.ConnectionString, shouldPoolConnection: false);
      // Brackets quote the name and each "]" inside it is doubled, so "a]b" becomes "[a]]b]".
      var commandText = "CREATE DATABASE [" + databaseName.Replace("]", "]]") + "]";
      SqlExecutor.ExecuteNonQuery(connection, commandText);
    }

    /// <summary>
    /// Polls once per second. Each miss adds one to secondsWaited after a one-second sleep, so it
    /// returns false once about 10 seconds have passed without the database. In that case the DDL
    /// is not run.
    /// </summary>
    private bool WaitForDatabase()
    {
      var secondsWaited = 0;

      var executor = new SqlExecutor(ConnectionString);

      while (!executor.DoesDatabaseExist())
      {
        if (secondsWaited == CreateDatabaseWaitTimeout)
        {
          return false;
        }

        Thread.Sleep(1000);
        secondsWaited++;
      }

      return true;
    }

    /// <summary>
    /// Runs only after the DDL script succeeds, so procedures are created against the finished
    /// tables.
    /// </summary>
    private void Processor_Succeeded(object sender, SqlScriptProcessorEventArgs e)
    {
      var storedProceduresProcessor = new SqlScriptProcessor(ConnectionString, StoredProceduresFilePath);
      storedProceduresProcessor.Error += OnError;
      storedProceduresProcessor.ItemProcessed += Processor_ItemProcessed;
      storedProceduresProcessor.Succeeded += StoredProcedureProcessor_Succeeded;
      storedProceduresProcessor.Run();
    }

    private void StoredProcedureProcessor_Succeeded(object sender, SqlScriptProcessorEventArgs e)
    {
      var sprocName = "dbo.InitializeDatabase";
      // Executor is the one the base class built in Run from the connection string in force during
      // Process.
      Executor.ExecuteStoredProcedure(sprocName);
      OnItemProcessed(this, new SqlScriptProcessorEventArgs(new SqlScriptProcessorAction(SqlAction.Execute, SqlObjectType.StoredProcedure,
        sprocName)));

      GrantCymeVikExecutorRole();
    }

    private void Processor_ItemProcessed(object sender, SqlScriptProcessorEventArgs e)
    {
      OnItemProcessed(sender, e);
    }
  }
}

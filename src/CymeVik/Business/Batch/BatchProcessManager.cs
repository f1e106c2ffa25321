/*
 * Drives one database create or patch at a time and collects the steps it reports into a log. A
 * start call builds a DatabaseCreator or DatabasePatcher only when none is active. It then
 * subscribes to the processor's Completed, Error and ItemProcessed events and runs it on a new
 * thread or on the caller's thread. The event handlers append actions, record the error and clear
 * the active processor, which is what IsFinishedProcessing reports. Shared state is guarded by
 * locking the instance itself, and readers get copies.
 */
using NLog;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Utils;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace CymeVik.Business.Batch
{
    public sealed class BatchProcessManager
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The shared instance runs processors on a background thread.
        /// </summary>
        private static readonly BatchProcessManager _instance = new BatchProcessManager(true);

        private readonly IList<SqlScriptProcessorAction> _actions = new List<SqlScriptProcessorAction>();
        private DatabaseProcessBase _dbProcessor;
        private Thread _thread;

        public bool Asynchronous { get; set; }

        public static BatchProcessManager Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Returns a snapshot copied under the lock, so callers can enumerate it while the
        /// processor thread keeps adding.
        /// </summary>
        public IList<SqlScriptProcessorAction> Actions
        {
            get
            {
                lock (this)
                    return new List<SqlScriptProcessorAction>(_actions);
            }
        }

        public Exception Error { get; private set; }

        /// <summary>
        /// True before any start and again once Cleanup has run from the Completed or Error
        /// handler.
        /// </summary>
        public bool IsFinishedProcessing
        {
            get
            {
                lock (this)
                    return _dbProcessor == null;
            }
        }

        public BatchProcessManager(bool asynchronous)
        {
            Asynchronous = asynchronous;
        }

        public void ClearError()
        {
            Error = null;
        }

        public string GetActionLog()
        {
            var actionLog = new StringBuilder();

            foreach (SqlScriptProcessorAction action in Actions)
            {
               actionLog.AppendLine(FormatMessage(action));
            }

            // A recorded error is appended after the actions as a formatted stack trace.
            if (Error != null)
                actionLog.AppendLine(ExceptionUtils.FormatStackTraceForDisplay(Error));

            return actionLog.ToString();
        }

        public void StartDatabaseCreate(SqlLoginContext context, string connectionString)
        {
            var ddlScriptPath = FileUtils.MapPath("~/_content/sql/ddl.sql");
            var storedProcsScriptPath = FileUtils.MapPath("~/_content/sql/storedProcedures.sql");

            lock (this)
            {
                // If a create is already active, the call does nothing and the running processor
                // keeps going.
                if (_dbProcessor == null)
                {
                    _dbProcessor = new DatabaseCreator(connectionString, ddlScriptPath, storedProcsScriptPath, context, ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus);
                    StartProcessor("Create");
                }
            }
        }

        public void StartDatabasePatch(SqlLoginContext context, string connectionString)
        {
            var patchScriptPath = FileUtils.MapPath("~/_content/sql/patch.sql");
            var storedProcsScriptPath = FileUtils.MapPath("~/_content/sql/storedProcedures.sql");

            lock (this)
            {
                // Same rule as StartDatabaseCreate: a patch is only started when no processor is
                // active.
                if (_dbProcessor == null)
                {
                    _dbProcessor = new DatabasePatcher(connectionString, patchScriptPath, storedProcsScriptPath, context, ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus);
                    StartProcessor("Patch");
                }
            }
        }

        /// <summary>
        /// This is called with the lock held. When Asynchronous is false, the whole run happens
        /// under that lock on the caller's thread. The event handlers lock again, which Monitor
        /// allows on the same thread.
        /// </summary>
        private void StartProcessor(string actionName)
        {
            // Resets the error and action list from any earlier run before the new processor
            // reports anything.
            ClearError();
            _actions.Clear();

            _dbProcessor.Completed += DbProcessor_Completed;
            _dbProcessor.Error += DbProcessor_Error;
            _dbProcessor.ItemProcessed += DbProcessor_ItemProcessed;

            AddSqlScriptProcessorAction(new SqlScriptProcessorAction(SqlAction.Start, SqlObjectType.Database, actionName));

            if (Asynchronous)
            {
                _thread = new Thread(_dbProcessor.Run);
                _thread.Start();
            }
            else
            {
                _dbProcessor.Run();
                // In synchronous mode, an error reported through the Error event is rethrown to
                // the caller after Run returns.
                if(Error != null)
                    throw Error;
            }
        }

        /// <summary>
        /// Actions whose SqlAction is not one of the five listed, including NotSet, yield an empty
        /// string.
        /// </summary>
        private static string FormatMessage(SqlScriptProcessorAction action)
        {
            string returnString = "";
            switch (action.SqlAction)
            {
                case SqlAction.Start:
                    returnString = string.Format("Started {0} {1}", action.ObjectType, action.Name);
                    break;
                case SqlAction.Create:
                    returnString = string.Format("Created {0} {1}", action.ObjectType, action.Name);
                    break;
                case SqlAction.Execute:
                    returnString = string.Format("Executed {0} {1}", action.ObjectType, action.Name);
                    break;
                case SqlAction.Grant:
                    returnString = string.Format("Granted {0} {1}", action.ObjectType, action.Name);
                    break;
                case SqlAction.Skip:
                    returnString = string.Format("Skipped {0} {1}", action.ObjectType, action.Name);
                    break;
            }
            return returnString;
        }

        private void AddSqlScriptProcessorAction(SqlScriptProcessorAction sqlScriptProcessorAction)
        {
            lock (this)
            {
                _actions.Add(sqlScriptProcessorAction);
            }

            // The full action text goes to NLog outside the lock.
            Logger.Info(sqlScriptProcessorAction.ToString());
        }

        private void Cleanup()
        {
            lock (this)
            {
                _dbProcessor = null;
                _thread = null;
            }
        }

        private void DbProcessor_Completed(object sender, SqlScriptProcessorEventArgs e)
        {
            AddSqlScriptProcessorAction(new SqlScriptProcessorAction(SqlAction.NotSet, SqlObjectType.NotSet, "", "------------------------------------------------------------"));
            AddSqlScriptProcessorAction(new SqlScriptProcessorAction(SqlAction.NotSet, SqlObjectType.NotSet, "", "This log has been written to WebAppFolder/App_Data/Logs/database.log"));
            // Cleanup runs before the settings reload, so IsFinishedProcessing can already read
            // true while settings and configuration status are still being refreshed.
            Cleanup();
            ApplicationContext.RegisterCymeVikDbSettings(CymeVikSystemDAO.GetCymeVikDbSettings(ApplicationContext.CymeVikSettings.DbConnectionString));
            ApplicationContext.ConfigurationStatus.Refresh();
        }

        private void DbProcessor_Error(object sender, SqlScriptProcessorEventArgs e)
        {
            // Error stays set until the next start or ClearError; GetActionLog and the synchronous
            // path both read it.
            Error = e.Error;
            Logger.Info(e.Error);
            Cleanup();
        }

        private void DbProcessor_ItemProcessed(object sender, SqlScriptProcessorEventArgs e)
        {
            lock (this)
            {
                AddSqlScriptProcessorAction(e.Action);
            }
        }

    }
}

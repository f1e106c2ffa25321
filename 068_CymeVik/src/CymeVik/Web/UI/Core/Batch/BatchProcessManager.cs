/*
 * Runs a database create or patch script on a background thread and lets requests poll its
 * progress. One instance is kept in the ASP.NET cache. A start call builds a DatabaseCreator or
 * DatabasePatcher, wires its events and starts a thread on its Run method, but only when no
 * processor is active. ItemProcessed appends to Actions, while Completed or Error clear the
 * processor and refresh the configuration status. IsFinishedProcessing reports whether the
 * processor has been cleared.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Web;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;

namespace CymeVik.Web.UI.Core.Batch
{
    public class BatchProcessManager
    {
        #region Constants (1)

        private const string CacheKey = "BatchProcessManager";

        #endregion Constants

        #region Fields (2)

        private readonly IList<SqlScriptProcessorAction> _actions = new List<SqlScriptProcessorAction>();
        private DatabaseProcessBase _dbProcessor;
        private Thread _thread;

        #endregion Fields

        #region Properties (4)

        public static BatchProcessManager Instance
        {
            get
            {
                // This needs HttpContext.Current, so it works only on a request thread. The check
                // is repeated under the lock so that two concurrent first requests still create a
                // single instance.
                var cache = HttpContext.Current.Cache;
                if (cache[CacheKey] == null)
                {
                    lock (cache)
                    {
                        if (cache[CacheKey] == null)
                            cache[CacheKey] = new BatchProcessManager();
                    }
                }

                return (BatchProcessManager)cache[CacheKey];
            }
        }

        public IList<SqlScriptProcessorAction> Actions
        {
            get { return _actions; }
        }

        public bool IsFinishedProcessing
        {
            get
            {
                lock (this)
                {
                    // True both before any run starts and after a run ends, whether it succeeded
                    // or failed.
                    return _dbProcessor == null;
                }
            }
        }

        /// <summary>
        /// Kept after a failed run until ClearError is called, and starting a new run does not
        /// reset it.
        /// </summary>
        public Exception Error { get; private set; }

        #endregion Properties

        #region Methods (7)

        // Public Methods (3)

        public void ClearError()
        {
            Error = null;
        }

        public void StartDatabaseCreate(SqlAuthorizationContext context)
        {
            string connectionString = ApplicationContext.CymeVikSettings.DbConnectionString;
            // Script paths are mapped here on the request thread, and the worker thread only
            // receives the resulting file names.
            string ddlFileName = HttpContext.Current.Server.MapPath("~/_content/sql/ddl.sql");
            string spFileName = HttpContext.Current.Server.MapPath("~/_content/sql/storedProcedures.sql");
            lock (this)
            {
                // A start request made while a run is active is ignored without notice, leaving
                // the current run and its Actions untouched.
                if (_dbProcessor == null)
                {
                    // Actions from the previous run are discarded, and the first new entry records
                    // that a create has begun.
                    _actions.Clear();

                    _dbProcessor = new DatabaseCreator(connectionString, ddlFileName, spFileName, context);
                    _dbProcessor.Completed += DbProcessor_Completed;
                    _dbProcessor.Error += DbProcessor_Error;
                    _dbProcessor.ItemProcessed += DbProcessor_ItemProcessed;
                    _actions.Add(new SqlScriptProcessorAction(SqlAction.Processing, SqlObjectType.Database, "Create"));

                    // Handlers are attached before the thread starts, so no event from the
                    // processor is missed.
                    _thread = new Thread(_dbProcessor.Run);
                    _thread.Start();
                }
            }
        }

        public void StartDatabasePatch(SqlAuthorizationContext context)
        {
            string connectionString = ApplicationContext.CymeVikSettings.DbConnectionString;
            string patchFileName = HttpContext.Current.Server.MapPath("~/_content/sql/patch.sql");
            string spFileName = HttpContext.Current.Server.MapPath("~/_content/sql/storedProcedures.sql");
            lock (this)
            {
                if (_dbProcessor == null)
                {
                    _actions.Clear();

                    _dbProcessor = new DatabasePatcher(connectionString, patchFileName, spFileName, context);
                    _dbProcessor.Completed += DbProcessor_Completed;
                    _dbProcessor.Error += DbProcessor_Error;
                    _dbProcessor.ItemProcessed += DbProcessor_ItemProcessed;
                    _actions.Add(new SqlScriptProcessorAction(SqlAction.Processing, SqlObjectType.Database, "Patch"));

                    _thread = new Thread(_dbProcessor.Run);
                    _thread.Start();
                }
            }
        }

        // Private Methods (4)

        private void Cleanup()
        {
            lock (this)
            {
                // Clearing the processor is what allows the next start call and makes
                // IsFinishedProcessing return true.
                _dbProcessor = null;
                _thread = null;
                ApplicationContext.ConfigurationStatus.Refresh();
            }
        }

        private void DbProcessor_Completed(object sender, SqlScriptProcessorEventArgs e)
        {
            Cleanup();
        }

        private void DbProcessor_Error(object sender, SqlScriptProcessorEventArgs e)
        {
            // Error is stored before Cleanup, so a poller that sees the run has finished can
            // already read it.
            Error = e.Error;
            Cleanup();
        }

        private void DbProcessor_ItemProcessed(object sender, SqlScriptProcessorEventArgs e)
        {
            lock (this)
            {
                Actions.Add(e.Action);
            }
        }

        #endregion Methods
    }
}

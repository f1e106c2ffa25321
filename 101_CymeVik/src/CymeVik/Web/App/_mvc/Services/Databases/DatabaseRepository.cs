#region Imports

using System;
using System.Collections.Generic;

using CymeVik.Business.Batch;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Db;
using CymeVik.Web.UI.Core.Batch;

#endregion

namespace CymeVik.Web.App._mvc.Services.Databases
{
    /// <summary>
    /// Domain methods pertaining to the database.
    /// </summary>
    public class DatabaseRepository : IDatabaseRepository
    {
        #region Methods (9) 

        // Public Methods (9) 

        /// <summary>
        /// Starts the batch process that creates the database.
        /// </summary>
        public void CreateDatabase(SqlLoginContext loginContext)
        {
            // Only starts the batch; poll IsFinishedProcessing, then GetError and GetActions for
            // the outcome.
            BatchProcessManager.Instance.StartDatabaseCreate(loginContext);
        }

        public void CreateDatabaseLogin(SqlLoginContext loginContext)
        {
            // Create login
            var executor = new SqlExecutor();
            // The login name comes from the application's own connection string, so the login
            // created is the one the site connects with.
            var manager = new SqlServerConnectionStringManager(executor.ConnectionString);
            string login = manager.LoginName;

            // Security is set here but never unset, unlike in GrantDatabasePermission.
            executor.SetSecurity(loginContext);
            executor.CreateDatabaseLogin(login);
        }


        /// <summary>
        /// Fetch the error if it was generated during the save process...
        /// </summary>
        public Exception GetError()
        {
            return BatchProcessManager.Instance.Error;
        }

        public IEnumerable<SqlScriptProcessorAction> GetActions()
        {
            return BatchProcessManager.Instance.Actions;
        }

        public void GrantDatabasePermission(SqlLoginContext loginContext)
        {
            var executor = new SqlExecutor();
            // The finally unsets security even when creating the user or granting the role throws.
            try
            {
                executor.SetSecurity(loginContext);

                executor.CreateDatabaseUser(executor.LoginName);
                // Members of cymevik_executor get the execute rights the site needs.
                executor.GrantRole(executor.LoginName, "cymevik_executor");
            }
            finally
            {
                executor.UnsetSecurity();
            }
        }

        public void GrantExecutorRole(SqlLoginContext loginContext)
        {
            var executor = new SqlExecutor();
            var manager = new SqlServerConnectionStringManager(executor.ConnectionString);
            string login = manager.LoginName;

            executor.SetSecurity(loginContext);

            executor.CreateDatabaseUser(login);
            executor.GrantRole(login, "cymevik_executor");

        }

        /// <summary>
        /// Creates a batch of requests to initiate the database.
        /// </summary>
        /// <param name="loginContext"></param>
        public void InitializeDatabase(SqlLoginContext loginContext)
        {
            // Starts the same batch as CreateDatabase.
            BatchProcessManager.Instance.StartDatabaseCreate(loginContext);
        }

        /// <summary>
        /// Called to determine whether the save has completed...
        /// </summary>
        public bool IsFinishedProcessing()
        {
            return BatchProcessManager.Instance.IsFinishedProcessing;
        }

        public void PatchDatabase(SqlLoginContext loginContext)
        {
            // Runs on the same batch manager, so progress and errors are read through the same
            // methods.
            BatchProcessManager.Instance.StartDatabasePatch(loginContext);
        }


        #endregion Methods 
    }
}

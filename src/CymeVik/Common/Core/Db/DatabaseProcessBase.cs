/*
 * Runs a database job under an optional login context and reports progress through events. Run
 * first rewrites ConnectionString for the login context, impersonating a Windows account if asked.
 * It then builds Executor on that string, calls the subclass's Process, and restores the string
 * and identity in a finally block. Subclasses report through OnItemProcessed and OnError. They may
 * call GrantCymeVikExecutorRole while Process runs, since that method needs both Executor and the
 * saved original string.
 */
using System;
using System.Data.SqlClient;
using System.Security.Principal;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Common.Core.Db
{
    public abstract class DatabaseProcessBase
    {
        private ImpersonationHelper _impersonationHelper;
        /// <summary>
        /// Connection string as passed in, saved by SetSecurity before rewriting; it names the
        /// account that receives the executor role.
        /// </summary>
        private string _originalConnectionString;

        /// <summary>
        /// Identity the process runs as, recorded before any impersonation begins.
        /// </summary>
        private string AspNetProcessUsername;

        protected string ConnectionString { get; private set; }
        protected SqlExecutor Executor { get; private set; }
        private SqlLoginContext LoginContext { get; set; }
        protected IDatabaseConfigurationStatus ConfigurationStatus { get; private set; }

        protected DatabaseProcessBase(string connectionString, SqlLoginContext loginContext, IDatabaseConfigurationStatus configurationStatus)
        {
            ConfigurationStatus = configurationStatus;
            ConnectionString = connectionString;
            LoginContext = loginContext;
        }

        protected abstract void Process();

        public event EventHandler<SqlScriptProcessorEventArgs> Completed;

        public event EventHandler<SqlScriptProcessorEventArgs> Error;

        public event EventHandler<SqlScriptProcessorEventArgs> ItemProcessed;

        public void Run()
        {
            try
            {
                SetSecurity();

                try
                {
                    // Created after SetSecurity so that every Executor call uses the rewritten
                    // credentials.
                    Executor = new SqlExecutor(ConnectionString);
                    Process();
                }
                catch (Exception exc)
                {
                    OnError(this, new SqlScriptProcessorEventArgs(exc));
                }
                finally
                {
                    UnsetSecurity();
                }
            }
            catch (Exception exc)
            {
                // Catches failures in SetSecurity, such as a failed impersonation, and in
                // UnsetSecurity; when SetSecurity throws, Process never runs.
                OnError(this, new SqlScriptProcessorEventArgs(exc));
            }

            // Completed is raised in every case, including after Error was raised above.
            try
            {
                // Log the believed-to-be-successful database creation.
                OnCompleted(this, new SqlScriptProcessorEventArgs(new SqlScriptProcessorAction(SqlAction.Create, SqlObjectType.Database, "Complete")));
            }
            catch (Exception exc)
            {
                OnError(this, new SqlScriptProcessorEventArgs(exc));
            }
        }

        protected void GrantCymeVikExecutorRole()
        {
            // Reads the original connection string, so the role goes to the account the
            // application connects with, while the commands themselves run with the login-context
            // credentials.
            string username = GetDatabaseConnectionUsername();
            // Creates the user only when missing, so repeated runs do not fail here.
            Executor.CreateDatabaseUser(username);
            Executor.GrantRole(username, "cymevik_executor");

            OnItemProcessed(this,
                new SqlScriptProcessorEventArgs(new SqlScriptProcessorAction(SqlAction.Grant, SqlObjectType.Role, "cymevik_executor", "Granted cymevik_executor to user " + username)));
        }

        private void OnCompleted(object sender, SqlScriptProcessorEventArgs eventArgs)
        {
            if (Completed != null)
            {
                Completed(sender, eventArgs);
            }
        }

        protected void OnItemProcessed(object sender, SqlScriptProcessorEventArgs eventArgs)
        {
            if (ItemProcessed != null)
            {
                ItemProcessed(sender, eventArgs);
            }
        }

        /// <summary>
        /// Reads _originalConnectionString, which SetSecurity sets on every run.
        /// Integrated security maps to the process identity recorded before impersonation.
        /// Otherwise it maps to the User ID in that string.
        /// </summary>
        private string GetDatabaseConnectionUsername()
        {
            SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder(_originalConnectionString);

            if (connectionString.IntegratedSecurity)
            {
                return AspNetProcessUsername;
            }
            else
            {
                return connectionString.UserID;
            }
        }

        private void SetSecurity()
        {
            _originalConnectionString = ConnectionString;

            AspNetProcessUsername = WindowsIdentity.GetCurrent().Name;

            // With no login context the string stays as given and nothing is impersonated, so
            // UnsetSecurity has nothing to undo.
            if (LoginContext == null)
                return;

            SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder(ConnectionString);

            // Windows credentials make the process impersonate the given account and switch the
            // connection to integrated security with user ID and password cleared; otherwise the
            // credentials are used as a SQL Server login.
            if (LoginContext.IsWindowsCredentials)
            {
                _impersonationHelper = new ImpersonationHelper(LoginContext.Username, LoginContext.Password);
                CymeVikError error = _impersonationHelper.ImpersonateLocalAdministrator();
                // A returned error stops Run before Process, through the outer catch.
                if (error != null)
                {
                    throw new WebApiException(error);
                }

                connectionString.UserID = "";
                connectionString.Password = "";
                connectionString.IntegratedSecurity = true;
            }
            else
            {
                connectionString.UserID = LoginContext.Username;
                connectionString.Password = LoginContext.Password;
                connectionString.IntegratedSecurity = false;
            }

            ConnectionString = connectionString.ConnectionString;
        }

        private void UnsetSecurity()
        {
            if (LoginContext == null)
                return;

            // Restores the string saved by SetSecurity, then ends impersonation if one was
            // started.
            ConnectionString = _originalConnectionString;
            if (_impersonationHelper != null)
                _impersonationHelper.Unimpersonate();
        }

        protected void OnError(object sender, SqlScriptProcessorEventArgs eventArgs)
        {
            if (Error != null)
            {
                Error(sender, eventArgs);
            }
        }
    }
}

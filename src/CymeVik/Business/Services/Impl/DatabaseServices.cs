/*
 * Performs administrative database work: creating, patching, dropping and probing the database,
 * creating logins, granting the cymevik_executor role, and saving or checking system settings.
 * Schema creation and patching go through BatchProcessManager, whose shared Instance also reports
 * actions, errors and completion. Direct administration uses a SqlExecutor on the configured
 * connection string. That executor is elevated with SetSecurity for one operation and reverted
 * with UnsetSecurity in a finally block, even when the operation throws. ValidateSettings collects
 * every problem into a list rather than stopping at the first.
 */
using CymeVik.Business.Batch;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Services.Impl
{
    public class DatabaseServices : IDatabaseServices
    {
        public void CreateDatabase(
            SqlLoginContext loginContext,
            string connectionString,
            bool asynchronous)
        {
            // An asynchronous run uses the shared Instance, so GetActions, GetError and
            // IsFinishedProcessing can watch it. A synchronous run uses a private manager built
            // with false, and those methods never read it.
            if (asynchronous)
            {
                BatchProcessManager.Instance.StartDatabaseCreate(
                    loginContext,
                    connectionString);
            }
            else
            {
                var manager = new BatchProcessManager(false);
                manager.StartDatabaseCreate(
                    loginContext,
                    connectionString);
            }
        }

        public void CreateDatabaseLogin(SqlLoginContext loginContext)
        {
            var sqlExecutor = new SqlExecutor(ApplicationContext.CymeVikSettings.DbConnectionString);
            // The login created below takes its user ID and password from the application's own
            // connection string. loginContext only supplies the privileges used to create it.
            var context = new SqlConnectionStringBuilder(sqlExecutor.ConnectionString);

            try
            {
                sqlExecutor.SetSecurity(loginContext);
                sqlExecutor.CreateDatabaseLogin(context.UserID, context.Password);
            }
            finally
            {
                sqlExecutor.UnsetSecurity();
            }
        }

        public void DeleteDatabase(SqlLoginContext loginContext)
        {
            var executor = new SqlExecutor(ApplicationContext.CymeVikSettings.DbConnectionString);
            try
            {
                executor.SetSecurity(loginContext);
                executor.DropDatabase();
            }
            finally
            {
                executor.UnsetSecurity();
            }
            // Clears ADO.NET connection pools after the drop, so connections pooled against the
            // removed database are not handed out again.
            SqlConnection.ClearAllPools();
        }

        public bool DoesDatabaseExist(SqlLoginContext loginContext, string databaseName)
        {
            var executor = new SqlExecutor(ApplicationContext.CymeVikSettings.DbConnectionString);
            try
            {
                executor.SetSecurity(loginContext);

                return executor.DoesDatabaseExist(databaseName);
            }
            finally
            {
                executor.UnsetSecurity();
            }
        }

        public System.DateTime GetDatabaseDateTime()
        {
            using (var sqlContext = new SqlContext(false))
            {
               // Reads the time from the database server over the context's connection, not the
               // local clock.
               return SqlExecutor.GetDatabaseDateTime(sqlContext.Connection);
            }
        }

        public IEnumerable<SqlScriptProcessorAction> GetActions()
        {
            // Reads from the shared Instance, so it reflects only runs started through Instance.
            return BatchProcessManager.Instance.Actions;
        }

        public System.Exception GetError()
        {
            return BatchProcessManager.Instance.Error;
        }

        /// <summary>
        /// Maps the connecting login to a database user and gives it the cymevik_executor role.
        /// </summary>
        public void GrantDatabasePermission(SqlLoginContext loginContext)
        {
            var executor = new SqlExecutor(ApplicationContext.CymeVikSettings.DbConnectionString);
            try
            {
                executor.SetSecurity(loginContext);

                // Takes the user name from the connection opened under loginContext.
                // GrantExecutorRole instead uses the UserID from the configured connection string.
                var user = executor.GetDatabaseConnectionUsername();
                executor.CreateDatabaseUser(user);
                executor.GrantRole(user, "cymevik_executor");
            }
            finally
            {
                executor.UnsetSecurity();
            }
        }

        public void GrantExecutorRole(SqlLoginContext loginContext)
        {
            var sqlExecutor = new SqlExecutor(ApplicationContext.CymeVikSettings.DbConnectionString);
            var context = new SqlConnectionStringBuilder(sqlExecutor.ConnectionString);

            try
            {
                sqlExecutor.SetSecurity(loginContext);
                // Creates and grants the user named in the configured connection string, not the
                // login behind loginContext.
                sqlExecutor.CreateDatabaseUser(context.UserID);
                sqlExecutor.GrantRole(context.UserID, "cymevik_executor");
            }
            finally
            {
                sqlExecutor.UnsetSecurity();
            }
        }

        public bool IsFinishedProcessing()
        {
            return BatchProcessManager.Instance.IsFinishedProcessing;
        }

        public void PatchDatabase(SqlLoginContext loginContext, string connectionString)
        {
            // Always runs through the shared Instance, so its progress can be polled like an
            // asynchronous create.
            BatchProcessManager.Instance.StartDatabasePatch(
                loginContext,
                connectionString);
        }

        public void UpdateDbSettings(CymeVikDbSettings dbSettings)
        {
            var dbConnectionString = ApplicationContext.CymeVikSettings.DbConnectionString;
            // Saves the settings and then reads them back from the database before registering
            // them. The in-memory settings therefore match what was stored, not the object passed
            // in.
            CymeVikSystemDAO.SaveCymeVikDbSettings(dbConnectionString, dbSettings);
            ApplicationContext.RegisterCymeVikDbSettings(CymeVikSystemDAO.GetCymeVikDbSettings(dbConnectionString));
        }

        public IList<CymeVikError> ValidateSettings(CymeVikDbSettings settings, bool validateSmtpSettings)
        {
            var errors = new List<CymeVikError>();
            // Each failed check adds an error and checking continues, so one call can report
            // several problems.
            if (string.IsNullOrEmpty(settings.HostName))
            {
                errors.Add(ErrorDefinition.Entity.Required.ToError(
                    new ErrorDetailEntity(
                        EntityType.SystemConfiguration,
                        EntityType.SystemConfiguration.ToString()),
                    "HostName"));
            }
            if (string.IsNullOrEmpty(settings.HostName))
            {
                errors.Add(ErrorDefinition.Entity.Required.ToError(
                    new ErrorDetailEntity(
                        EntityType.SystemConfiguration,
                        EntityType.SystemConfiguration.ToString()),
                    "HostName"));
            }
            // SmtpConfig is dereferenced without a null check here and below, so it must be set.
            if (string.IsNullOrEmpty(settings.SmtpConfig.Server))
            {
                errors.Add(ErrorDefinition.Entity.Required.ToError(
                    new ErrorDetailEntity(
                        EntityType.SystemConfiguration,
                        "SMTP Configuration"),
                    "Server"));
            }

            if (!string.IsNullOrEmpty(settings.HostName) &&
                settings.HostName.Contains("://"))
            {
                errors.Add(ErrorDefinition.SystemConfiguration.InvalidHostName.ToError(settings.HostName));
            }

            if (!string.IsNullOrEmpty(settings.PortalHostName) &&
                settings.PortalHostName.Contains("://"))
            {
                errors.Add(ErrorDefinition.SystemConfiguration.InvalidPortalHostName.ToError(settings.PortalHostName));
            }

            var smtpConfig = settings.SmtpConfig;
            // The live SMTP test runs only when requested and a server is given. An empty server
            // is reported by the Required check above instead.
            if (validateSmtpSettings && !string.IsNullOrEmpty(smtpConfig.Server))
            {
                var errorMessage = ServiceLocator<ISystemServices>.Instance.TestSmtpSettings(
                    smtpConfig.Server,
                    smtpConfig.Domain,
                    smtpConfig.Username,
                    smtpConfig.Password,
                    smtpConfig.Port,
                    smtpConfig.EnableSsl);

                // A non-empty message from TestSmtpSettings becomes an InvalidSmtpConfiguration
                // error. A null or empty message counts as success.
                if (!string.IsNullOrEmpty(errorMessage))
                    errors.Add(ErrorDefinition.SystemConfiguration.InvalidSmtpConfiguration.ToError(errorMessage));
            }

            return errors;
        }
    }
}

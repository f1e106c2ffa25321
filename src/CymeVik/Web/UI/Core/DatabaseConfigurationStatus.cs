/*
 * Probes the configured database through a fixed sequence of checks: server reachable, database
 * present, connection works, executor role and tables present, connection user's rights, and the
 * exact version string. The constructor and Refresh both run this probe, and Refresh first clears
 * the cached version so it is read again. CanGetCymeVikDbSettings is derived from Status alone,
 * and the final version check goes through the Version property, so a run that reaches that step
 * leaves the version cached.
 */
using System;
using System.Data.SqlClient;
using NLog;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;
using CymeVik.Business.Config;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;
using CymeVik.Business.Data.Dao.Security;

namespace CymeVik.Web.UI.Core
{
    /// <summary>
    /// Determines the database state step by step; the first failing step sets Status and stops the
    /// rest.
    /// </summary>
    public class DatabaseConfigurationStatus : IDatabaseConfigurationStatus
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Construction runs the whole probe at once, so creating an instance already contacts the
        /// database server.
        /// </summary>
        public DatabaseConfigurationStatus()
        {
            Initialize();
        }

        /// <summary>
        /// Assigned only when the probe reaches the connection step, so an earlier return keeps the
        /// value from the previous run.
        /// </summary>
        public string DatabaseConnectionError { get; private set; }

        /// <summary>
        /// Like DatabaseConnectionError, this keeps its previous value when the probe returns
        /// before counting tables.
        /// </summary>
        public int? TableCount { get; private set; }

        private const string VersionNotSet = "N/A";
        private string _version;
        /// <summary>
        /// Cached after the first read until Refresh; any failure to read returns "N/A".
        /// </summary>
        public string Version
        {
            get
            {
                // Inside Initialize, Status is NotSet at this point, so the version check there
                // never takes this shortcut and always reads or reuses the cached value.
                if (Status == DatabaseStatus.DoesNotExist)
                {
                    return VersionNotSet;
                }
                if (_version != null)
                {
                    return _version;
                }

                try
                {
                    // Opens its own connection from the connection string instead of using the
                    // SqlExecutor from Initialize.
                    using var connection = SqlExecutor.GetConnection(ApplicationContext.CymeVikSettings.DbConnectionString, false);
                    return _version ?? (_version = CymeVikSystemDAO.GetDatabaseVersion(connection));
                }
                catch
                {
                    // No DB version.
                    return VersionNotSet;
                }
            }
        }

        public void Refresh()
        {
            // Clearing the cache before Initialize makes the version step of this run read the
            // database again instead of reusing an old value.
            _version = null;
            Initialize();
        }

        public DatabaseStatus Status { get; private set; }

        /// <summary>
        /// VersionMismatch is included, so ConfigurationStatus still loads the database settings
        /// and runs its other checks against a database at the wrong version.
        /// </summary>
        public bool CanGetCymeVikDbSettings => Status == DatabaseStatus.Ready || Status == DatabaseStatus.VersionMismatch;

        public string DatabaseServerConnectionError { get; private set; }

        private void Initialize()
        {
            // Reset first so a run that aborts leaves NotSet instead of the previous status.
            Status = DatabaseStatus.NotSet;

            Logger.Trace("CONFIGURATION: Begin database configuration status initialize");

            // One executor, built from the current connection string, serves every step of this
            // run.
            SqlExecutor executor = new SqlExecutor(ApplicationContext.CymeVikSettings.DbConnectionString);

            Logger.Trace("CONFIGURATION: Test database server connection");
            // Written on every run, so a server that has become reachable clears the error that
            // ConfigurationStatus checks on each request.
            DatabaseServerConnectionError = executor.GetServerConnectionError();
            if (string.IsNullOrEmpty(DatabaseServerConnectionError) == false)
            {
                Status = DatabaseStatus.ServerInaccessible;
                Logger.Error("CONFIGURATION: Database Server Connection Error: " + DatabaseServerConnectionError);
                return;
            }

            Logger.Trace("CONFIGURATION: Test if database exists");
            if (!executor.DoesDatabaseExist())
            {
                Status = DatabaseStatus.DoesNotExist;
                Logger.Error("CONFIGURATION: Database ({0}) does not exist.", ApplicationContext.CymeVikSettings.DatabaseName);
                return;
            }

            Logger.Trace("CONFIGURATION: Test connection to database");
            DatabaseConnectionError = executor.GetDatabaseConnectionError();
            if (!string.IsNullOrEmpty(DatabaseConnectionError))
            {
                Status = DatabaseStatus.CannotConnect;
                Logger.Error("CONFIGURATION: Database connection error:\r\n\r\n{0}", DatabaseConnectionError);
                return;
            }

            Logger.Trace("CONFIGURATION: Verify cymevik_executor role exists");
            // The role result is kept so the two checks below can tell a corrupt database from an
            // empty one: for example, 12 tables without the role gives Corrupt, while 0 tables
            // gives NotInitialized whether the role exists or not.
            var roleExists = executor.DoesRoleExist("cymevik_executor");

            TableCount = executor.GetTableCount();

            // Tables present without the executor role, or a patch in progress, is treated as
            // corrupt instead of merely not initialized.
            if (executor.IsPatching() || (TableCount > 0 && !roleExists))
            {
                Status = DatabaseStatus.Corrupt;
                Logger.Error("CONFIGURATION: It appears as if the database has been corrupted or was never fully initialized.");
                return;
            }

            if (!roleExists || TableCount == 0)
            {
                Status = DatabaseStatus.NotInitialized;
                Logger.Error("CONFIGURATION: The database has not been initialized.");
                return;
            }

            Logger.Trace("CONFIGURATION: Get database connection user name");
            // This name is used both for the role check and in the error message.
            var username = executor.GetDatabaseConnectionUsername();
            // The connection user needs the cymevik_executor role unless it is dbo.
            if (executor.DoesUserHaveRole(username, "cymevik_executor") == false
                && !executor.IsDbo())
            {
                Status = DatabaseStatus.UserNotExecutor;
                Logger.Error("CONFIGURATION: The user ({0}) does not have the cymevik_executor role nor is the current database user 'dbo'.", username);
                return;
            }

            // Must match the exact version string; any other version gives VersionMismatch, which
            // still allows reading settings.
            if (Version != "3.172.0065")
            {
                Status = DatabaseStatus.VersionMismatch;
                Logger.Error("CONFIGURATION: Invalid database version. The application expects version {0}, but the database is at version {1}.", "3.172.0065", Version);
                return;
            }

            // Ready is reached only when every earlier step passes.
            Status = DatabaseStatus.Ready;

            Logger.Trace("CONFIGURATION: End Database Configuration Status Initialize");
        }
    }
}

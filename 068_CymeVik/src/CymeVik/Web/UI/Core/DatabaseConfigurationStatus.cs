/*
 * Probes the configured database once, at construction, and exposes the results as read-only flags
 * that tell whether the installation can run. Initialize fills the flags in order and stops early
 * when the database is missing or unreachable, leaving the later flags at their defaults. The
 * Version property is read lazily and cached.
 */
using System;
using System.Data.SqlClient;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;
using CymeVik.Data.Dao;

namespace CymeVik.Web.UI.Core
{
	public class DatabaseConfigurationStatus : IDatabaseConfigurationStatus
	{
        private const string VersionNotSet = "N/A";

        private string _version;

		public string DatabaseConnectionError { get; private set; }


		public string DatabaseServerConnectionError { get; private set; }


		public bool DoesDatabaseExist { get; private set; }


		/// <summary>
		/// A null IsDatabaseInitialized counts as not initialized, so any early exit from
		/// Initialize ends up reporting errors.
		/// </summary>
		public bool HasErrors
		{
			get
			{
				bool? isDatabaseInitialized = IsDatabaseInitialized;
				bool isDatabaseInitialized2 = isDatabaseInitialized != null && IsDatabaseInitialized.Value;
				return
					DatabaseServerConnectionError != null ||
					DatabaseServerConnectionError != null ||
					!isDatabaseInitialized2 ||
					!ValidDatabaseVersion;
			}
		}

		public bool? HasCymeVikExecutorRole { get; private set; }


		public bool IsDatabaseCorrupted { get; private set; }


		public bool? IsDatabaseInitialized { get; private set; }


		public int? TableCount { get; private set; }


		public bool ValidDatabaseVersion { get; private set; }


		public string Version
		{
			get
			{
				if (!DoesDatabaseExist)
				{
					return VersionNotSet;
				}
				if (_version != null)
				{
					return _version;
				}
				SqlConnection conn = null;
				string result;
				try
				{

					conn = SqlExecutor.GetConnection(ApplicationContext.CymeVikSettings.DbConnectionString, false);
					result = _version ?? (_version = SystemDAO.GetDatabaseVersion(conn));
				}
				catch
				{
					// Failures return N/A without setting _version, so a later read queries the
					// database again.
					result = VersionNotSet;

				}
				finally
				{
					if (conn != null)
					{
						conn.Dispose();
					}
				}
				return result;
			}

		}



		public DatabaseConfigurationStatus()
		{
			Initialize();

		}

		private void Initialize()
		{
			var executor = new SqlExecutor();
			DatabaseServerConnectionError = executor.GetServerConnectionError();
			DoesDatabaseExist = executor.DoesDatabaseExist();
			DatabaseConnectionError = executor.GetDatabaseConnectionError();
			if (!DoesDatabaseExist || !string.IsNullOrEmpty(DatabaseConnectionError))
			{
				return;
			}

			var connectionManager = new SqlServerConnectionStringManager(executor.ConnectionString);
            const string cymeVikExecutorRoleName = "cymevik_executor";

            // A database without the executor role is treated as corrupted and is not probed
            // further.
            if (!executor.DoesRoleExist(cymeVikExecutorRoleName))
			{
				IsDatabaseCorrupted = true;
                return;
			}
            HasCymeVikExecutorRole = executor.DoesUserHaveRole(connectionManager.LoginName, cymeVikExecutorRoleName);

			// Users who lack the role still count as having it if they are dbo.
			if (HasCymeVikExecutorRole == null || !HasCymeVikExecutorRole.Value)
			{
				HasCymeVikExecutorRole = executor.IsDbo();
			}

			TableCount = executor.GetTableCount();
            ValidDatabaseVersion = Version == "3.0.0103";

			// Example: with the role and no version, 0 tables means an empty, uninitialized
			// database, while 12 tables marks it corrupted and IsDatabaseInitialized becomes null.
			if ((HasCymeVikExecutorRole != null && HasCymeVikExecutorRole.Value) ||
                Version != VersionNotSet)
			{
				IsDatabaseInitialized = !string.IsNullOrEmpty(Version) && Version != VersionNotSet;
                IsDatabaseCorrupted = (TableCount != 0 || TableCount == null) && (IsDatabaseInitialized == null || !IsDatabaseInitialized.Value);
				if (IsDatabaseCorrupted)
				{
					IsDatabaseInitialized = null;
				}
			}
		}

	}
}

/*
 * Implements IDatabaseServices in two ways. CreateDatabase, InitializeDatabase and PatchDatabase
 * start work on the shared BatchProcessManager.Instance. GetError, GetActions and
 * IsFinishedProcessing read that same instance back, so they report on whichever run was started
 * last. The login and permission methods instead run SQL directly, each through a new SqlExecutor.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Batch;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Db;

namespace CymeVik.Business.Services.Impl {

	public class DatabaseServices : IDatabaseServices {

		public void CreateDatabase(SqlLoginContext loginContext) {
			// Starts the same StartDatabaseCreate run as InitializeDatabase.
			BatchProcessManager.Instance.StartDatabaseCreate(loginContext);
		}

		public void CreateDatabaseLogin(SqlLoginContext loginContext) {
			var executor = new SqlExecutor();
			// The login name is read from the executor's connection string before the security
			// from loginContext is applied.
			var loginManager = new SqlServerConnectionStringManager(executor.ConnectionString);
			var login = loginManager.LoginName;
			// Security set here is unset in finally, as in GrantDatabasePermission.
			try {
				executor.SetSecurity(loginContext);
				executor.CreateDatabaseLogin(login);
			}
			finally {
				// Runs even when creating the login throws, so the executor never stays under the
				// caller's security.
				executor.UnsetSecurity();
			}
		}

		public Exception GetError() {
			return BatchProcessManager.Instance.Error;
		}

		public IEnumerable<SqlScriptProcessorAction> GetActions() {
			return BatchProcessManager.Instance.Actions;
		}

		public void GrantDatabasePermission(SqlLoginContext loginContext) {
			var executor = new SqlExecutor();
			try {
				executor.SetSecurity(loginContext);
				// This method takes the login name from executor.LoginName, while
				// GrantExecutorRole parses it from executor.ConnectionString. The user is created
				// before the cymevik_executor role is granted to it.
				executor.CreateDatabaseUser(executor.LoginName);
				executor.GrantRole(executor.LoginName, "cymevik_executor");
			}
			finally {
				executor.UnsetSecurity();
			}
		}

		public void GrantExecutorRole(SqlLoginContext loginContext) {
			var executor = new SqlExecutor();
			var loginManager = new SqlServerConnectionStringManager(executor.ConnectionString);
			try {
				executor.SetSecurity(loginContext);
				// The user is created before the role is granted.
				executor.CreateDatabaseUser(loginManager.LoginName);
				executor.GrantRole(loginManager.LoginName, "cymevik_executor");
			}
			finally {
				executor.UnsetSecurity();
			}
		}

		public void InitializeDatabase(SqlLoginContext loginContext) {
			BatchProcessManager.Instance.StartDatabaseCreate(loginContext);
		}

		public bool IsFinishedProcessing() {
			return BatchProcessManager.Instance.IsFinishedProcessing;
		}

		public void PatchDatabase(SqlLoginContext loginContext) {
			BatchProcessManager.Instance.StartDatabasePatch(loginContext);
		}

	}
}

/*
 * Declares database setup steps that each take an SqlLoginContext (create, initialize, patch,
 * login, permission and executor role), plus GetError, GetActions and IsFinishedProcessing for
 * reading the state of that work.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Db;

namespace CymeVik.Business.Services {
	public interface IDatabaseServices {
		void CreateDatabase(SqlLoginContext loginContext);
		void CreateDatabaseLogin(SqlLoginContext loginContext);
		Exception GetError();
		IEnumerable<SqlScriptProcessorAction> GetActions();
		void GrantDatabasePermission(SqlLoginContext loginContext);
		void GrantExecutorRole(SqlLoginContext loginContext);
		void InitializeDatabase(SqlLoginContext loginContext);
		bool IsFinishedProcessing();
		void PatchDatabase(SqlLoginContext loginContext);
	}
}

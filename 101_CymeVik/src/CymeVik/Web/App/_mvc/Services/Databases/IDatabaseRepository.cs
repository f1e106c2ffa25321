#region Imports

using System;
using System.Collections.Generic;

using CymeVik.Common.Core.Db;

#endregion

namespace CymeVik.Web.App._mvc.Services.Databases
{
    /// <summary>
    /// Domain methods pertaining to the database.
    /// </summary>
    public interface IDatabaseRepository
    {
        #region Methods (9) 

        // Public Methods (9) 

        void CreateDatabase(SqlLoginContext loginContext);

        /// <summary>
        /// Creates a login for the cymevik user.
        /// </summary>
        void CreateDatabaseLogin(SqlLoginContext loginContext);


        /// <summary>
        /// Returns the context of the error messages from a previously attempted save.
        /// </summary>
        Exception GetError();

        /// <summary>
        /// Steps reported by the running batch.
        /// </summary>
        IEnumerable<SqlScriptProcessorAction> GetActions();

        /// <summary>
        /// Grants database permissions to the cymevik user that has execute privileges on the database.
        /// </summary>
        void GrantDatabasePermission(SqlLoginContext loginContext);

        /// <summary>
        /// Same as GrantDatabasePermission, except that security is left set afterwards.
        /// </summary>
        void GrantExecutorRole(SqlLoginContext loginContext);

        void InitializeDatabase(SqlLoginContext loginContext);

        /// <summary>
        /// Indicates whether the create process is finished or not...
        /// </summary>
        bool IsFinishedProcessing();

        /// <summary>
        /// Starts a patch batch; poll IsFinishedProcessing for completion.
        /// </summary>
        void PatchDatabase(SqlLoginContext loginContext);


        #endregion Methods 
    }
}

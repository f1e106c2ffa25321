using System;
using System.Collections.Generic;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Db;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.Services
{
    /// <summary>
    /// The general contract to create/patch a CymeVik database.
    /// </summary>
    /// <remarks>
    /// This general contract is implemented by something that wants to perform
    /// basic operations on a CymeVik database, independent of their backend
    /// data access technology.
    /// </remarks>
    public interface IDatabaseServices
    {
        /// <summary>
        /// When asynchronous is true, poll IsFinishedProcessing and read GetError for the outcome.
        /// </summary>
        void CreateDatabase(SqlLoginContext loginContext, string connectionString, bool asynchronous);

        void CreateDatabaseLogin(SqlLoginContext loginContext);

        void DeleteDatabase(SqlLoginContext loginContext);

        bool DoesDatabaseExist(SqlLoginContext loginContext, string databaseName);

        IEnumerable<SqlScriptProcessorAction> GetActions();

        /// <summary>
        /// Returns the database time, even on another database server.
        /// </summary>
        /// <returns></returns>
        DateTime GetDatabaseDateTime();

        /// <summary>
        /// Returns the failure from asynchronous processing, or null if there was none.
        /// </summary>
        Exception GetError();

        void GrantDatabasePermission(SqlLoginContext loginContext);

        void GrantExecutorRole(SqlLoginContext loginContext);

        /// <summary>
        /// Works together with the asynchronous create and GetError.
        /// </summary>
        bool IsFinishedProcessing();

        /// <summary>
        /// Applies patches to an existing database.
        /// </summary>
        void PatchDatabase(SqlLoginContext loginContext, string connectionString);

        void UpdateDbSettings(CymeVikDbSettings dbSettings);

        /// <summary>
        /// SMTP settings are checked only when validateSmtpSettings is true.
        /// </summary>
        IList<CymeVikError> ValidateSettings(CymeVikDbSettings settings, bool validateSmtpSettings);
    }
}

/*
 * Subclass for tests that makes DatabaseManager's protected DatabaseUtils, AddRoleMember and
 * GrantLogin public. It adds helpers to create a SQL login and to tear down a user's role
 * membership, database user and login.
 */
using System;
using CymeVik.Common.Core;
using CymeVik.Common.Core.AdministrationTool;

namespace CymeVik.Data
{
    /// <summary>
    /// This class is here because the DatabaseUtils() is a protected member of DatabaseManager, 
    /// and in order for the private class to access this member, it needs a wrapper in a public
    /// class
    /// </summary>
    public class DatabaseManagerForTesting : DatabaseManager
    {
        /// <summary>
        /// Returns the same DatabaseUtils instance the base class uses, so commands share its
        /// connection settings and timeout.
        /// </summary>
        public DatabaseUtils DatabaseUtilsPublic
        {
            get { return DatabaseUtils; }
        }

        public DatabaseManagerForTesting(string connectionString, string databaseName, int commandTimeout)
            : base(connectionString, databaseName, commandTimeout)
        {
        }

        public DatabaseManagerForTesting(LoginCredentials databaseCredentials, string connectionString, string databaseName,
                                      string directory, int initialSize, int commandTimeout)
            : base(databaseCredentials, connectionString, databaseName, directory, initialSize, commandTimeout)
        {
        }

        /// <summary>
        /// Skipped for sa. It creates a SQL login with a fixed password and DatabaseName as its
        /// default database, running in DatabaseName's context.
        /// </summary>
        public void AddLogin(LoginCredentials databaseCredentials)
        {
            if (databaseCredentials.IsSaAccount)
                return;

            string query = String.Format("EXEC SP_ADDLOGIN '{0}', '{1}', '{2}'",
                            EscapeSqlString(databaseCredentials.Username), "pw", EscapeSqlString(DatabaseName));

            DatabaseUtils.ExecuteNonQuery(query, DatabaseName);
        }

        public void AddRoleMemberPublic(LoginCredentials databaseCredentials, string roleName)
        {
            AddRoleMember(databaseCredentials, roleName);
        }

        public void GrantLoginPublic(LoginCredentials databaseCredentials)
        {
            GrantLogin(databaseCredentials);
        }

        /// <summary>
        /// Runs in master. Every error is swallowed so that teardown continues even when the login
        /// is absent.
        /// </summary>
        public void RemoveLogin(LoginCredentials databaseCredentials)
        {
            try
            {
                string query = String.Format("EXEC SP_DROPLOGIN '{0}'", EscapeSqlString(databaseCredentials.Username));
                DatabaseUtils.ExecuteNonQuery(query, "master");
            }
            catch { }
        }

        /// <summary>
        /// Runs in the target database and swallows errors, as do the other removal helpers.
        /// </summary>
        public void RemoveDbAccess(LoginCredentials databaseCredentials)
        {
            try
            {
                string query = String.Format("EXEC SP_REVOKEDBACCESS '{0}'", EscapeSqlString(databaseCredentials.Username));
                DatabaseUtils.ExecuteNonQuery(query, DatabaseName);
            }
            catch { }

        }

        public void RemoveRole(LoginCredentials databaseCredentials, string roleName)
        {
            try
            {
                string query = String.Format("EXEC SP_DROPROLEMEMBER '{0}', '{1}'",
                                        EscapeSqlString(roleName), EscapeSqlString(databaseCredentials.Username));

                DatabaseUtils.ExecuteNonQuery(query, DatabaseName);
            }
            catch { }
        }

        /// <summary>
        /// Removes role membership, then the database user, then the server login, the reverse of
        /// the order GrantUserDbAccess builds them.
        /// </summary>
        public void RemoveAllAccess(LoginCredentials databaseCredentials, string roleName)
        {
            RemoveRole(databaseCredentials, roleName);
            RemoveDbAccess(databaseCredentials);
            RemoveLogin(databaseCredentials);
        }
    }
}

/*
 * Wraps ADO.NET calls to SQL Server for database setup: existence checks, login, user and role
 * management, dropping and clearing databases, and running commands, stored procedures and scalar
 * queries. Instance methods that reach the server open their own non-pooled connection from
 * ConnectionString, or from a copy pointed at tempdb for server-level work, and close it again.
 * SetSecurity swaps ConnectionString to other credentials, optionally impersonating a Windows
 * account. UnsetSecurity or GrantRoleToDatabaseConnectionUser puts the saved string back. Several
 * query helpers turn failures into false or null instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Security.Principal;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Common.Core.Db
{
    public class SqlExecutor
    {
        /// <summary>
        /// Identity of the process, filled by SetSecurity before impersonating or lazily by
        /// GetDatabaseConnectionUsername.
        /// </summary>
        private string _aspNetProcessUsername;
        private ImpersonationHelper _impersonationHelper;
        /// <summary>
        /// String in force before SetSecurity, restored by UnsetSecurity.
        /// </summary>
        private string _oldConnectionString;

        public string ConnectionString { get; private set; }
        /// <summary>
        /// Always false, so connections made through the instance get Pooling=false and Close ends
        /// the server session instead of returning it to a pool.
        /// </summary>
        private bool EnablePooling { get; }

        public SqlExecutor(string connectionString)
        {
            ConnectionString = connectionString;
            EnablePooling = false;
        }

        public void ClearAllDatabaseProcesses(string databaseName)
        {
            // Kills, one at a time in ascending spid order, every session on the named database
            // that has a host process. @spid remembers the last one killed, so each pass finds the
            // next higher spid, and the loop ends when none is left. It runs from tempdb so this
            // connection is not itself a session on that database.
            string command = @"
USE master
DECLARE @sql VARCHAR(80)
DECLARE @spid INT

WHILE (1=1) BEGIN
	SELECT TOP 1 @spid = spid
	FROM sysprocesses p 
		INNER JOIN sysdatabases d 
		ON p.dbid = d.dbid
	WHERE d.name = @DbName
		AND (spid > @spid OR @spid IS NULL)
		AND hostprocess != ''
	ORDER BY spid
	IF @@ROWCOUNT = 0 BREAK

	SELECT @sql = 'kill ' + CAST(@spid AS VARCHAR(10))
	PRINT (@sql)
	EXEC (@sql)
END
";
            ExecuteNonQuery(GetTempDbConnection(), command, CreateSqlParameter("@DbName", SqlDbType.VarChar, 80, databaseName));
        }

        public void CreateDatabaseLogin(string userName, string password)
        {
            // The login name is bracket-quoted and the password has its single quotes doubled; a
            // null password becomes an empty one. Logins are server-level, so tempdb serves as the
            // connection's database.
            string createDatabaseCommand = "CREATE LOGIN " + QuoteIdentifier(userName) + " WITH PASSWORD = '" + (password ?? "").Replace("'", "''") + "'";
            ExecuteNonQuery(GetConnection("tempdb"), createDatabaseCommand);
        }

        public void CreateDatabaseUser(string username)
        {
            // The USER_ID check makes this a no-op when a user of that name already exists in the
            // connection's database; a login with the same name must already exist for CREATE USER
            // to succeed.
            string createUserCommand =
                string.Format("IF USER_ID(@Username) IS NULL CREATE USER " + QuoteIdentifier(username) + " FOR LOGIN " + QuoteIdentifier(username));
            ExecuteNonQuery(GetConnection(), createUserCommand, CreateSqlParameter("@Username", SqlDbType.VarChar, 500, username));
        }

        public static SqlParameter CreateSqlParameter(string name, SqlDbType type, int size, object value)
        {
            return new SqlParameter(name, type, size) { Value = value };
        }

        public bool DoesDatabaseExist()
        {
            SqlConnectionStringBuilder connection = new SqlConnectionStringBuilder(ConnectionString);
            return DoesDatabaseExist(connection.InitialCatalog);
        }

        ///<summary>
        /// Gets whether the specfied SQL database name exists.
        ///</summary>
        ///<param name="databaseName">The name of the desired database.</param>
        ///<returns>Whether the database with the specified name exists.</returns>
        public bool DoesDatabaseExist(string databaseName)
        {
            // Queried from tempdb so the check works when the target database is missing.
            var connection = GetTempDbConnection();

            try
            {
                connection.Open();
                SqlCommand command = new SqlCommand("SELECT DB_ID(@DbName)", connection) { Parameters = { CreateSqlParameter("@DbName", SqlDbType.VarChar, 80, databaseName) } };
                // DB_ID returns NULL for an unknown name, which arrives as DBNull.
                return command.ExecuteScalar() != DBNull.Value;
            }
            catch (Exception exception)
            {
                // Any failure, including a failed connection, is written to the console and
                // reported as false.
                Console.WriteLine(exception.Message);
            }
            finally
            {
                connection.Close();
            }

            return false;
        }

        ///<summary>
        /// Gets whether the specfied SQL role name exists.
        ///</summary>
        ///<param name="roleName">The name of the desired role.</param>
        ///<returns>Whether the role with the specified name exists.</returns>
        public bool DoesRoleExist(string roleName)
        {
            var connection = GetConnection();
            // Open sits outside the try here, so a failed connection throws instead of returning
            // false; only query errors become false.
            connection.Open();

            try
            {
                // DATABASE_PRINCIPAL_ID looks in the connection's database and returns NULL when
                // no principal has that name.
                SqlCommand command = new SqlCommand("SELECT DATABASE_PRINCIPAL_ID( @RoleName )", connection) { Parameters = { CreateSqlParameter("@RoleName", SqlDbType.VarChar, 80, roleName) } };
                return command.ExecuteScalar() != DBNull.Value;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            finally
            {
                connection.Close();
            }

            return false;
        }

        ///<summary>
        /// Gets whether the specfied user has been granted a given SQL role on the target database.
        ///</summary>
        ///<param name="userName">The username.</param>
        ///<param name="roleName">The role name.</param>
        ///<returns>Whether the user has the role on the target database.</returns>
        public bool DoesUserHaveRole(string userName, string roleName)
        {
            var connection = GetConnection();
            // As in DoesRoleExist, a connection failure throws and query errors return false.
            connection.Open();

            try
            {
                SqlCommand command = new SqlCommand(@"
IF EXISTS(
SELECT *
FROM sys.database_role_members drm
	INNER JOIN sys.database_principals dp
		ON drm.member_principal_id = dp.principal_id
	INNER JOIN sys.database_principals dp2
		ON drm.role_principal_id = dp2.principal_id
WHERE dp.name = @Username
	AND dp2.name = @RoleName
) SELECT 1
ELSE SELECT 0
", connection) { Parameters = { CreateSqlParameter("@Username", SqlDbType.VarChar, 80, userName), CreateSqlParameter("@RoleName", SqlDbType.VarChar, 80, roleName) } };

                // The batch always yields an int 1 or 0, so the cast holds.
                return (int)command.ExecuteScalar() == 1;
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            finally
            {
                connection.Close();
            }

            return false;
        }

        ///<summary>
        /// Drops the database if it exists.
        ///</summary>
        public void DropDatabase()
        {
            // Errors from either statement propagate after the connection is closed.
            SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder(ConnectionString);
            string databaseName = connectionString.InitialCatalog;

            // Runs from tempdb because a database cannot be dropped while this connection is using
            // it.
            var connection = GetTempDbConnection();
            SqlCommand command = connection.CreateCommand();

            try
            {
                connection.Open();
                // SINGLE_USER WITH ROLLBACK IMMEDIATE rolls back and disconnects other sessions so
                // they cannot block the DROP.
                command.CommandText = "ALTER DATABASE " + QuoteIdentifier(databaseName) + " SET SINGLE_USER WITH ROLLBACK IMMEDIATE";
                command.ExecuteNonQuery();
                command.CommandText = "DROP DATABASE " + QuoteIdentifier(databaseName);
                command.ExecuteNonQuery();
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// The connection must already be open; it is neither opened nor closed here.
        /// </summary>
        public static DateTime GetDatabaseDateTime(SqlConnection connection)
        {
            return (DateTime)new SqlCommand("SELECT GETDATE()", connection).ExecuteScalar();
        }

        public void ExecuteNonQuery(string sql, params SqlParameter[] parameters)
        {
            ExecuteNonQuery(GetConnection(), sql, parameters);
        }

        public static void ExecuteNonQuery(SqlConnection connection, string sql, params SqlParameter[] parameters)
        {
            ExecuteNonQuery(connection, sql, false, parameters);
        }

        /// <summary>
        /// With ignoreTimeout the command timeout becomes 0, meaning no limit; SqlScriptProcessor
        /// uses this for script batches.
        /// </summary>
        internal static void ExecuteNonQuery(SqlConnection connection, string sql, bool ignoreTimeout, params SqlParameter[] parameters)
        {
            var command = new SqlCommand(sql, connection);
            foreach (SqlParameter parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }

            ExecuteCommand(connection, command, ignoreTimeout);
        }

        public void ExecuteStoredProcedure(string storedProcedure, params SqlParameter[] parameters)
        {
            var connection = GetConnection();
            // Runs against ConnectionString's database, opening and closing its own connection
            // through ExecuteCommand.
            SqlCommand command = connection.CreateCommand();
            command.CommandText = storedProcedure;
            command.CommandType = CommandType.StoredProcedure;
            foreach (SqlParameter parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }

            ExecuteCommand(connection, command, false);
        }

        public static SqlConnection GetConnection(string connectionString, bool enablePooling)
        {
            // Appends text directly, so connectionString must be a complete string; with pooling
            // off the result ends in ;Pooling=false.
            return new SqlConnection(connectionString + (enablePooling ? "" : ";Pooling=false"));
        }

        public SqlConnection GetConnection(string databaseName)
        {
            // Same server and credentials with only the database changed.
            var connectionString = new SqlConnectionStringBuilder(ConnectionString) { InitialCatalog = databaseName };
            return GetConnection(connectionString.ConnectionString, false);
        }

        public string GetDatabaseConnectionError()
        {
            // Tests a connection to the target database: null means it opened, otherwise the
            // SqlException message is returned; other exception types propagate.
            var connection = GetConnection(false);
            try
            {
                connection.Open();
                connection.Close();
                return null;
            }
            catch (SqlException exception)
            {
                return exception.Message;
            }
        }

        public string GetDatabaseConnectionUsername()
        {
            SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder(ConnectionString);

            if (connectionString.IntegratedSecurity)
            {
                // Cached on first use, unless SetSecurity has already recorded it.
                if (string.IsNullOrEmpty(_aspNetProcessUsername))
                {
                    _aspNetProcessUsername = WindowsIdentity.GetCurrent().Name;
                }
                return _aspNetProcessUsername;
            }
            else
            {
                return connectionString.UserID;
            }
        }

        public static string GetDatabaseVersion(string connectionString)
        {
            try
            {
                var sqlExecutor = new SqlExecutor(connectionString);
                // Returns null on any failure, such as a missing table or a failed connection, and
                // also when no DbVersion row exists.
                return (string)sqlExecutor.SelectOneValue("SELECT Value from dbo.CymeVikSystem WHERE Attribute='DbVersion'");
            }
            catch
            {
                return null;
            }
        }

        public string GetServerConnectionError()
        {
            try
            {
                // A five-second connect timeout and tempdb test the server alone, even when the
                // target database is missing.
                using (SqlConnection connection = GetTempDbConnection(timeout: 5))
                {
                    connection.Open();
                    return null;
                }
            }
            catch (SqlException exception)
            {
                return exception.Message;
            }
        }

        public int? GetTableCount()
        {
            try
            {
                var sqlExecutor = new SqlExecutor(ConnectionString);
                // Counts tables in the connection's database; any failure gives null.
                return (int)sqlExecutor.SelectOneValue("SELECT COUNT(*) from information_schema.tables");
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Grant a role to a SQL user.
        /// </summary>
        /// <param name="userName">The SQL username.</param>
        /// <param name="roleName">The SQL role.</param>
        public void GrantRole(string userName, string roleName)
        {
            // Add user on target database
            ExecuteStoredProcedure("sp_addrolemember", new SqlParameter("rolename", SqlDbType.VarChar, 255) { Value = roleName },
                                   new SqlParameter("membername", SqlDbType.VarChar, 255) { Value = userName });
        }

        /// <summary>
        /// Needs a prior SetSecurity call, which fills _oldConnectionString and
        /// _aspNetProcessUsername. The role goes to the account of that saved string while the
        /// commands run with the current credentials. UnsetSecurity runs afterwards even on
        /// failure, so the executor is back on its original string.
        /// </summary>
        public void GrantRoleToDatabaseConnectionUser(string role)
        {
            try
            {
                var appConnectionString = new SqlConnectionStringBuilder(_oldConnectionString);
                string username = appConnectionString.IntegratedSecurity ? _aspNetProcessUsername : appConnectionString.UserID;
                CreateDatabaseUser(username);
                GrantRole(username, role);
            }
            finally
            {
                UnsetSecurity();
            }
        }

        public bool IsDbo()
        {
            // CURRENT_USER is read through SelectOneValue, which opens its own connection on
            // ConnectionString's database; the result is true only for the name dbo, and errors
            // propagate.
            var connection = GetTempDbConnection();

            try
            {
                connection.Open();
                return (string)SelectOneValue("SELECT CURRENT_USER") == "dbo";
            }
            finally
            {
                connection.Close();
            }
        }

        public bool IsPatching()
        {
            try
            {
                var sqlExecutor = new SqlExecutor(ConnectionString);
                // Patching counts as started while a PatchStarted row exists; any failure, such as
                // a missing table, gives false.
                var value = (int)sqlExecutor.SelectOneValue("SELECT COUNT(*) FROM dbo.CymeVikSystem WHERE Attribute = 'PatchStarted'");
                return value > 0;
            }
            catch
            {
                return false;
            }
        }

        public static IEnumerable<string> ParseScriptWithGoStatements(string sql)
        {
            IList<string> commands = new List<string>();
            // Each match is the text before a line holding only GO in any case, so lines A, GO, B,
            // GO yield batches A and B. Text after the last GO line is never returned.
            foreach (Match match in Regex.Matches(sql, @"(.+?)^\s*GO\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.Multiline))
            {
                commands.Add(match.Groups[1].Value);
            }
            return commands;
        }

        public DataTable Select(string sql, params SqlParameter[] parameters)
        {
            var command = new SqlCommand(sql, GetConnection());

            foreach (SqlParameter parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }

            var adapter = new SqlDataAdapter(command);
            var table = new DataTable();
            // Fill opens and closes the connection itself.
            adapter.Fill(table);

            return table;
        }

        public object SelectOneValue(string sql, params SqlParameter[] parameters)
        {
            var connection = GetConnection();
            var command = new SqlCommand(sql, connection);

            foreach (SqlParameter parameter in parameters)
            {
                command.Parameters.Add(parameter);
            }

            try
            {
                connection.Open();
                // ExecuteScalar gives null when there are no rows and DBNull when the first column
                // is NULL.
                return command.ExecuteScalar();
            }
            finally
            {
                connection.Close();
            }
        }

        ///<summary>
        /// Sets the SQL Execution Security Context.
        ///</summary>
        ///<param name="context">The context.</param>
        ///<exception cref="Exception">Thrown if no username specified.</exception>
        public void SetSecurity(SqlLoginContext context)
        {
            _oldConnectionString = ConnectionString;

            SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder(ConnectionString);

            if (string.IsNullOrEmpty(context.Username))
            {
                throw new Exception("No username was specified.");
            }

            // Recorded before impersonating, so it names the account the process itself runs as.
            _aspNetProcessUsername = WindowsIdentity.GetCurrent().Name;

            if (context.IsWindowsCredentials)
            {
                // Windows credentials impersonate that account and switch the connection to
                // integrated security with a blank user and password; an impersonation error is
                // thrown as WebApiException.
                _impersonationHelper = new ImpersonationHelper(context.Username, context.Password);
                CymeVikError error = _impersonationHelper.ImpersonateLocalAdministrator();
                if (error != null)
                {
                    throw new WebApiException(error);
                }

                connectionString.UserID = "";
                connectionString.Password = "";
                connectionString.IntegratedSecurity = true;

                ConnectionString = connectionString.ConnectionString;
                return;
            }

            // Otherwise the credentials are used as a SQL Server login.
            connectionString.UserID = context.Username;
            connectionString.Password = context.Password;
            connectionString.IntegratedSecurity = false;

            ConnectionString = connectionString.ConnectionString;
        }

        public void UnsetSecurity()
        {
            ConnectionString = _oldConnectionString;
            if (_impersonationHelper != null)
                _impersonationHelper.Unimpersonate();
        }

        private static void ExecuteCommand(SqlConnection connection, SqlCommand command, bool ignoreTimeout)
        {
            command.Connection = connection;
            // Only a connection opened here is closed here, so a caller that opened the connection
            // keeps it open across several commands.
            bool wasClosed = false;
            if (connection.State == ConnectionState.Closed)
            {
                wasClosed = true;
                connection.Open();
            }

            try
            {
                if (ignoreTimeout)
                {
                    command.CommandTimeout = 0;
                }

                command.ExecuteNonQuery();
            }
            finally
            {
                if (wasClosed)
                {
                    connection.Close();
                }
            }
        }

        private SqlConnection GetConnection()
        {
            return GetConnection(EnablePooling);
        }

        private SqlConnection GetConnection(bool enablePooling)
        {
            return GetConnection(ConnectionString, enablePooling);
        }

        private SqlConnection GetTempDbConnection(int? timeout = null)
        {
            SqlConnectionStringBuilder connectionString = new SqlConnectionStringBuilder(ConnectionString);
            if (timeout != null)
            {
                connectionString.ConnectTimeout = timeout.Value;
            }
            // tempdb exists on every SQL Server instance, so this connects before the target
            // database exists or while it is being dropped.
            connectionString.InitialCatalog = "tempdb";

            return GetConnection(connectionString.ConnectionString, false);
        }

        private static string QuoteIdentifier(string name)
        {
            // Brackets the name and doubles any closing bracket: a]b becomes [a]]b], and null
            // becomes [].
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }
    }
}

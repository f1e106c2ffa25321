/*
 * Runs administration SQL against the SQL Server database named by a connection string. It checks
 * whether a database exists, reads single values and the stored database version, executes scripts
 * split on GO lines, and calls the stored procedures that create a customer and its admin user.
 * Each operation opens its own unpooled connection through GetConnection, runs one command and
 * closes the connection in a finally block. GetConnection rewrites the catalog of one shared
 * connection string manager, so each caller passes the database name it needs. Non-query failures
 * are logged and rethrown as CodeException carrying the command text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using CymeVik.Common.Core.Configuration;
using CymeVik.Common.Core.Utils;

using Encryption=CymeVik.Common.Core.Encryption.EncryptionUtils;

namespace CymeVik.Common.Core.AdministrationTool
{
	/// <summary>
	/// Interacts w/ the CymeVik database.
	/// </summary>
	public class DataLayerFacade
	{
		/// <summary>
		/// GO splits a script only when it stands alone on a line with CRLF on both sides. Matching
		/// ignores case, so "go" splits too.
		/// </summary>
		private const string SQL_GO_LINE = "\r\nGO\r\n";
		/// <summary>
		/// Shared by every connection. Its InitialCatalog is overwritten on each GetConnection
		/// call.
		/// </summary>
		private SqlServerConnectionStringManager _sqlServerConnectionStringManager;
		/// <summary>
		/// Captured from the connection string at construction. It stays fixed even after
		/// GetConnection points the manager at another catalog such as master.
		/// </summary>
		private string _databaseName;

		public DataLayerFacade(): this(CymeVikWebConfigPropertiesFactory.GetApplicationInstance().DbConnectionString)
		{
		}
		public DataLayerFacade(string dbConnectionString)
		{
			_sqlServerConnectionStringManager = new SqlServerConnectionStringManager(dbConnectionString);
			_databaseName = _sqlServerConnectionStringManager.InitialCatalog;
		}

		#region General Operation
		
		/// <summary>
		/// Checks to see if a CymeVik database with the provided dbName exists on the database server.
		/// </summary>
		/// <returns>True of the database exists, false otherwise.</returns>
		public bool DoesDatabaseExist()
		{
			return DoesDatabaseExist(_databaseName);
		}
		
		/// <summary>
		/// Checks to see if a CymeVik database with the provided name exists on the database server.
		/// </summary>
		/// <returns>True of the database exists, false otherwise.</returns>
		public bool DoesDatabaseExist(string databaseName)
		{
			// DB_ID yields NULL for an unknown name, so the batch returns 0 or 1. The cast below
			// relies on that int result.
			string sql = "IF DB_ID(@DatabaseName) IS NULL SELECT 0 ELSE SELECT 1";
			var checkDatabaseCommand = new SqlCommand(sql);
			// A null name is sent as an empty string rather than as a missing parameter.
			checkDatabaseCommand.Parameters.AddWithValue("@DatabaseName", databaseName ?? string.Empty);
			// Runs against master because the database being checked may not exist.
			SqlConnection connection = GetConnection("master");
			checkDatabaseCommand.Connection = connection;
			// Open sits outside the try, so a failure to connect surfaces as a raw SqlException
			// without being logged.
			connection.Open();

			try
			{
				int databaseExists = (int) checkDatabaseCommand.ExecuteScalar();
				if (databaseExists == 1)
				{
					return true;
				}
				return false;
			} 
			catch (SqlException exception)
			{
				string errorMessage = "A SQLException occurred in the following sql: " + sql;
				LogFactory.GetErrorLogger(LogType.Web).Log(errorMessage, exception);
				throw new CodeException(errorMessage, exception);
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Returns the first column of the first row in the configured database, or null when there
		/// are no rows. Errors are passed on unwrapped.
		/// </summary>
		public object SelectOneValue(string sql)
		{
			var command = new SqlCommand(sql);
			SqlConnection connection = GetConnection(_databaseName);
			command.Connection = connection;
			try
			{
				connection.Open();
				object returnValue = command.ExecuteScalar();
				return returnValue;
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Executes the provided sql against the configured database.
		/// Expects the sql to be separated by "GO" statements.
		/// </summary>
		/// <param name="sql"></param>
		public void Execute(string sql)
		{
			Execute(sql, SQL_GO_LINE);
		}

		/// <summary>
		/// Executes the provided sql against the configured database,
		/// using the provided token to split the sql.
		/// </summary>
		/// <param name="sql">String of sql to be executed</param>
		/// <param name="token">Token to use to separate the string of sql into individual commands</param>
		public void Execute(string sql, string token)
		{
			// Comments are stripped first so that a GO inside a comment doesn't split the script.
			// The buffer is then consumed chunk by chunk from the front.
			var buffer = new StringBuilder(RemoveComments(new StringBuilder(sql)));
			int location = buffer.ToString().ToUpper().IndexOf(token.ToUpper());

			if (location == -1)
			{
				// no instances of token, just execute sql
				ExecuteSingleNonQuery(sql);
				return;
			}
			
			while (location != -1)
			{
				// For "CREATE X\r\nGO\r\nDROP Y", the first chunk is "CREATE X". Removing 8 + 6
				// characters leaves "DROP Y", which the final-chunk branch runs.
				string executableChunk = buffer.ToString().Substring(0, location);
				ExecuteSingleNonQuery(executableChunk);
			
				// Drops the executed chunk together with the token, so the next search starts at
				// the following batch.
				buffer.Remove(0, location + token.Length);
				location = buffer.ToString().ToUpper().IndexOf(token.ToUpper());

				// execute final chunk of "file"
				if (location == -1)
				{
					string trimmedSql = StringUtils.RemoveExtraWhitespace(buffer.ToString());
					// The leftover runs only if its whitespace-reduced form is longer than one
					// character, but the untrimmed text is what gets executed.
					if (trimmedSql.Length > 1)
					{
						ExecuteSingleNonQuery(buffer.ToString());
					}
				}
			}
		}		

		/// <summary>
		/// Obtains the database version of the database instance targeted by the connection string saved in the constructor.
		/// </summary>
		public string GetDatabaseVersion()
		{
			var command = new SqlCommand();
			command.CommandText = "SELECT Value FROM CymeVikSystem WHERE Attribute='DbVersion'";
			SqlConnection connection = GetConnection(_databaseName);
			command.Connection = connection;
			try
			{
				connection.Open();
				object returnValue = command.ExecuteScalar();
				// A missing row makes ExecuteScalar return null, and ToString then throws. That
				// error, like a missing table or a failed connection, ends in the catch as an
				// empty string.
				return returnValue.ToString();
			}
			catch
			{
				return "";
			}
			finally
			{
				connection.Close();
			}
		}
		
		#endregion

		#region Customer Actions

		public void CreateNewCustomer(string customerName, int daysPasswordIsValid, int minimumPasswordLength, int passwordNonRepeatCount, int failedLoginAttemptsAllowed, bool hideInaccessibleUniversalVariables, string licenseKey)
		{
			// Runs as a stored procedure with parameters bound by name, so no values are spliced
			// into SQL text.
			var command = new SqlCommand("dbo.CreateNewCustomer");
			command.CommandType = CommandType.StoredProcedure;
			command.Parameters.Add(new SqlParameter("@CustomerName", SqlDbType.VarChar, 80));
			command.Parameters.Add(new SqlParameter("@DaysPasswordValid", SqlDbType.Int, 16));
			command.Parameters.Add(new SqlParameter("@MinPasswordLength", SqlDbType.Int, 16));
			command.Parameters.Add(new SqlParameter("@PasswordNonRepeatCount", SqlDbType.Int, 16));
			command.Parameters.Add(new SqlParameter("@FailedLoginAttemptsAllowed", SqlDbType.Int, 16));
			command.Parameters.Add(new SqlParameter("@HideInaccessibleUniversalVariables", SqlDbType.TinyInt, 16));
			command.Parameters.Add(new SqlParameter("@LicenseKey", SqlDbType.VarChar, 256));

			command.Parameters["@CustomerName"].Value = customerName;
			command.Parameters["@DaysPasswordValid"].Value = daysPasswordIsValid;
			command.Parameters["@MinPasswordLength"].Value = minimumPasswordLength;
			command.Parameters["@PasswordNonRepeatCount"].Value = passwordNonRepeatCount;
			command.Parameters["@FailedLoginAttemptsAllowed"].Value = failedLoginAttemptsAllowed;
			command.Parameters["@HideInaccessibleUniversalVariables"].Value = hideInaccessibleUniversalVariables;
			command.Parameters["@LicenseKey"].Value = licenseKey;

			ExecuteSingleNonQuery(command);
		}

		public void CreateNewAdminUser(int customerId, string loginName, string password, string firstName, string lastName, string email)
		{
			// The procedure receives the result of PasswordHash.CreatePassword, never the plain
			// password.
			password = Encryption.PasswordHash.CreatePassword(password);
			
			var command = new SqlCommand("dbo.CreateAdminUser");
			command.CommandType = CommandType.StoredProcedure;
			command.Parameters.Add(new SqlParameter("@CustomerId", SqlDbType.Int, 16));
			command.Parameters.Add(new SqlParameter("@AdminLoginName", SqlDbType.VarChar, 30));
			command.Parameters.Add(new SqlParameter("@AdminFirstName", SqlDbType.VarChar, 80));
			command.Parameters.Add(new SqlParameter("@AdminLastName", SqlDbType.VarChar, 80));
			command.Parameters.Add(new SqlParameter("@Password", SqlDbType.VarChar, 80));
			command.Parameters.Add(new SqlParameter("@Email", SqlDbType.VarChar, 255));

			command.Parameters["@CustomerId"].Value = customerId;
			command.Parameters["@AdminLoginName"].Value = loginName;
			command.Parameters["@AdminFirstName"].Value = firstName;
			command.Parameters["@AdminLastName"].Value = lastName;
			command.Parameters["@Password"].Value = password;
			command.Parameters["@Email"].Value = email;

			ExecuteSingleNonQuery(command);
		}
		
		#endregion

		#region Database Operations
		
		private DataSet SelectData(SqlCommand command)
		{
			// SqlDataAdapter.Fill opens and closes the still-closed connection by itself.
			command.Connection = GetConnection(_databaseName);
			var dataAdapter = new SqlDataAdapter(command);
			var dataSet = new DataSet();
			dataAdapter.Fill(dataSet);
			return dataSet;
		}
		
		private void ExecuteSingleNonQuery(string sql)
		{
			ExecuteSingleNonQuery(sql, null);
		}

		private void ExecuteSingleNonQuery(string sql, string databaseName)
		{
			var command = new SqlCommand(sql);
			ExecuteSingleNonQuery(command, databaseName, false);
		}

		private void ExecuteSingleNonQuery(SqlCommand command)
		{
			ExecuteSingleNonQuery(command, null, false);
		}

		/// <summary>
		/// A null databaseName means the configured database. A true ignoreTimeout sets
		/// CommandTimeout to 0, which ADO.NET treats as no time limit.
		/// </summary>
		private void ExecuteSingleNonQuery(SqlCommand command, string databaseName, bool ignoreTimeout)
		{
			if (databaseName == null)
			{
				databaseName = _databaseName;
			}
			SqlConnection connection = GetConnection(databaseName);
			command.Connection = connection;

			if (ignoreTimeout)
			{
				command.CommandTimeout = 0;
			}
			
			connection.Open();

			try
			{
				command.ExecuteNonQuery();
			} 
			catch (SqlException exception)
			{
				// For a stored procedure CommandText is the procedure name; for a script chunk it
				// is the SQL itself.
				string errorMessage = "A SQLException occurred in the following SP: " + command.CommandText;
				LogFactory.GetErrorLogger(LogType.Web).Log(errorMessage, exception);
				throw new CodeException(errorMessage, exception);
			}
			finally
			{
				connection.Close();
			}
		}
		
		private void ExecuteSqlFile(string filename)
		{
			// The whole file text is read, then split on GO lines by Execute.
			string sql = CymeVik.Common.Core.Utils.FileUtils.GetFileText(filename);
			try
			{
				Execute(sql);
			}
			catch (SqlException exception)
			{
				string errorMessage = "The following SqlException occurred in " + exception.Procedure + " : " + exception.Message;
				throw new CodeException(errorMessage);
			}
		}
		private SqlConnection GetConnection(string databaseName)
		{
			// Changes the shared manager's catalog for every later call until the next
			// GetConnection.
			_sqlServerConnectionStringManager.InitialCatalog = databaseName;
			var connection = new SqlConnection(_sqlServerConnectionStringManager.ConnectionString + ";Pooling=false"); // turn off connection pooling else can't detach db
			return connection;
		}
		#endregion
		private static string RemoveComments(StringBuilder sql)
		{
			for(int commentLocation = sql.ToString().IndexOf("/*"); commentLocation != -1; commentLocation = sql.ToString().IndexOf("/*"))
			{
				int endCommentMarkerLocation = sql.ToString().IndexOf("*/", commentLocation);
				sql.Remove(commentLocation, endCommentMarkerLocation - commentLocation + 2);
			}
			return RemoveSqlComments(sql);
		}
				
		private static string RemoveSqlComments(StringBuilder sql)
		{
			for(int commentLocation = DatabaseUtils.IndexOfLineComment(sql.ToString()); commentLocation != -1; commentLocation = DatabaseUtils.IndexOfLineComment(sql.ToString()))
			{
				// A line comment runs to the next CRLF or to the end; "--" inside a string literal
				// is kept.
				int endCommentMarkerLocation = sql.ToString().IndexOf("\r\n", commentLocation);
				if (endCommentMarkerLocation == -1)
				{
					endCommentMarkerLocation = sql.Length;
				}
				// Removal stops before the CRLF, so "x -- note\r\nGO\r\n" keeps the line break
				// that lets GO still match as a token.
				sql.Remove(commentLocation, endCommentMarkerLocation - commentLocation);
			}
			return sql.ToString();
		}
	}
}

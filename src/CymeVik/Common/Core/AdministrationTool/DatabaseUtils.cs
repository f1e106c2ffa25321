/*
 * Runs administrative SQL against a SQL Server instance: it creates, checks and drops databases,
 * runs scripts split on GO lines, and reads scalar or tabular results. Every call opens its own
 * non-pooled connection from GetConnection, which first rewrites the shared manager's catalog.
 * SelectData and the non-query path rethrow a SqlException as a CodeException that carries the SQL
 * text.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Text.RegularExpressions;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Common.Core.AdministrationTool
{
	public class DatabaseUtils
	{
		/// <summary>
		/// Attached to each connection the private ExecuteNonQuery opens, so subscribers receive
		/// server info messages from non-query commands.
		/// </summary>
		public event SqlInfoMessageEventHandler InfoMessage;

		/// <summary>
		/// Seconds. The constructor replaces 900 with its argument, and CreateDatabase overrides it
		/// with 0, which SqlCommand treats as no limit.
		/// </summary>
		private int _commandTimeout = 900;
		private SqlServerConnectionStringManager _sqlServerConnectionStringManager;

		public DatabaseUtils(string connectionString, int commandTimeout)
		{
			_commandTimeout = commandTimeout;
			_sqlServerConnectionStringManager = new SqlServerConnectionStringManager(connectionString);
		}

		/// <summary>
		/// The name is bracket-quoted and quotes in the path are doubled before they are spliced
		/// into the statement. Example: directory C:\Data and name Sales give C:\Data\Sales.mdf.
		/// </summary>
		public void CreateDatabase(string directory, string database, int initialSize)
		{
			string databaseFile = directory + @"\" + database + ".mdf";
			string sql = @"USE master
					CREATE DATABASE " + QuoteIdentifier(database) + @"
					ON 
					( NAME = " + QuoteIdentifier(database) + @",
					FILENAME = '" + databaseFile.Replace("'", "''") + @"',
					SIZE = " + initialSize + @")
					";
			SqlCommand command = new SqlCommand( sql);
			ExecuteNonQuery(command, "master", true);
		}
		
		public bool DoesDatabaseExist(string databaseName)
		{
			// DB_ID yields NULL for an unknown name, so the batch returns an int 0 or 1 that the
			// cast below unboxes.
			string sql = "IF DB_ID(@databaseName) IS NULL SELECT 0 ELSE SELECT 1";
			SqlCommand command = new SqlCommand(sql);
			command.Parameters.AddWithValue("@databaseName", databaseName ?? string.Empty);
			SqlConnection connection = GetConnection("master");
			command.Connection = connection;
			command.CommandTimeout = _commandTimeout;

			connection.Open();
			try
			{
				int databaseExists = (int)command.ExecuteScalar();

				if (databaseExists == 1)
				{
					return true;
				}
				return false;
			}
			finally
			{
				connection.Close();
			}
		}
		
		public void DropDatabase(string database)
		{
			ExecuteNonQuery("DROP DATABASE " + QuoteIdentifier(database), "master");
		}

		public void ExecuteNonQuery(string sql, string databaseName)
		{
			SqlCommand command = new SqlCommand( sql);
			ExecuteNonQuery(command, databaseName, false);
		}

		public void ExecuteNonQuery(SqlCommand command, string databaseName)
		{
			ExecuteNonQuery(command, databaseName, false);
		}

		/// <summary>
		/// Returns the first column of the first row as text. Any failure, including a null result
		/// whose ToString throws, ends in the catch, so an empty string stands for both.
		/// </summary>
		public string ExecuteQuery(string sql, string databaseName)
		{
			SqlCommand command = new SqlCommand();
			command.CommandText = sql;
			SqlConnection connection = GetConnection(databaseName);
			command.Connection = connection;
			command.CommandTimeout = _commandTimeout;
			
			try
			{
				connection.Open();
				object obj = command.ExecuteScalar();

				return obj.ToString();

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

		/// <summary>
		/// Executes a batch of SQL, where the statements are separated
		/// by "GO" tokens.
		/// REMEMBER: Anything with the Database (master) is not separated by GO!
		/// </summary>
		/// <param name="sql"></param>
		/// <param name="databaseName"></param>
		public void ExecuteBatch(string sql, string databaseName)
		{
			// GO must stand alone on a line between CRLF pairs, and matching ignores case through
			// ToUpper. Comments are stripped first. Example: A, then CRLF GO CRLF, then B runs A
			// and then B.
			string goToken = "\r\nGO\r\n";
			StringBuilder sqlBuffer = new StringBuilder(RemoveComments(new StringBuilder(sql)));

			int index = sqlBuffer.ToString().ToUpper().IndexOf(goToken.ToUpper());

			if (index == -1)
			{
				ExecuteNonQuery(sql, databaseName);
			}

			while (index != -1)
			{
				string substring = sqlBuffer.ToString().Substring(0, index);
				ExecuteNonQuery(substring, databaseName);
				sqlBuffer.Remove(0, index + goToken.Length);
				index = sqlBuffer.ToString().ToUpper().IndexOf(goToken.ToUpper());
				if (index == -1)
				{
					string trimmedBuffer = StringUtils.RemoveExtraWhitespace(sqlBuffer.ToString());
					// The tail after the last separator runs only if its whitespace-reduced form
					// is longer than one character, which skips an empty trailing chunk.
					if (trimmedBuffer.Length > 1)
					{
						ExecuteNonQuery(sqlBuffer.ToString(), databaseName);
					}
				}
			}
		}

		/// <summary>
		/// Executes a batch of SQL, where the statements are separated
		/// by "GO" tokens.
		/// REMEMBER: Anything with the Database (master) is not separated by GO!
		/// </summary>
		/// <param name="sql"></param>
		/// <param name="databaseName"></param>
		public void ExecuteBatch2(string sql, string databaseName)
		{
			string[] data = Regex.Split(sql, "\r\ngo\r\n", RegexOptions.IgnoreCase | RegexOptions.Singleline);

			foreach (string subString in data)
			{
				ExecuteNonQuery(subString, databaseName);
			}
		}
		
		public SqlConnection GetConnection(string databaseName)
		{
			// This mutates the shared manager, so the chosen catalog stays set for later calls.
			_sqlServerConnectionStringManager.InitialCatalog = databaseName;
			SqlConnection connection = new SqlConnection( _sqlServerConnectionStringManager.ConnectionString + ";Pooling=false" );
			return connection;
		}

		public static string RemoveComments(StringBuilder sql)
		{
			// Repeatedly removes the first block comment, searching from the start each time, then
			// passes the result to RemoveSqlComments.
			int index = sql.ToString().IndexOf("/*");
			while (index != -1)
			{
				int endOfComment = sql.ToString().IndexOf("*/", index);
				sql.Remove(index, endOfComment - index + 2);
				index = sql.ToString().IndexOf("/*");
			}
		
			return RemoveSqlComments(sql);
		}

		/// <summary>
		/// Removes each -- comment up to its CRLF but not including it, or up to the end of the
		/// text, so the line breaks around GO stay intact.
		/// </summary>
		public static string RemoveSqlComments(StringBuilder sql)
		{
			int index = IndexOfLineComment(sql.ToString());
			while (index != -1)
			{
				int endOfLine = sql.ToString().IndexOf("\r\n", index);
				if (endOfLine == -1)
				{
					endOfLine = sql.Length;
				}
				sql.Remove(index, endOfLine - index);
				index = IndexOfLineComment(sql.ToString());
			}
		
			return sql.ToString();
		}

		/// <summary>
		/// SqlDataAdapter.Fill opens and closes the connection itself, so no explicit Open or Close
		/// is needed.
		/// </summary>
		public DataSet SelectData(string sql, string databaseName)
		{
			SqlCommand command = new SqlCommand();
			command.CommandText = sql;
			command.Connection = GetConnection(databaseName);
			command.CommandTimeout = _commandTimeout;
			SqlDataAdapter adapter = new SqlDataAdapter( command );
			try
			{
				DataSet results = new DataSet();
				adapter.Fill( results );
				return results;
			}
			catch (SqlException sqlException)
			{
				string error = GetErrorMessage(command, sqlException);
				throw new CodeException( error, sqlException );
			}
		}

		private void ExecuteNonQuery(SqlCommand command, string databaseName, bool ignoreTimeout)
		{
			SqlConnection connection = GetConnection(databaseName);
			command.Connection = connection;
			command.CommandTimeout = _commandTimeout;
			connection.InfoMessage += InfoMessage;

			if (ignoreTimeout)
			{
				command.CommandTimeout = 0x0;
			}

			connection.Open();
			try
			{
				command.ExecuteNonQuery();
			}
			catch (SqlException sqlException)
			{
				string error = GetErrorMessage(command, sqlException);
				throw new CodeException( error, sqlException );
			}
			finally
			{
				connection.Close();
			}
		}

		private static string GetErrorMessage(SqlCommand command, SqlException e)
		{
			string error = "The following SQLException occurred:\r\n";
			error += "Error: " + e.Message + "\r\n";
			error += "SQL: " + command.CommandText;
			return error;
		}

		private static string QuoteIdentifier(string name)
		{
			// Doubles each closing bracket so the name cannot end the identifier early. Example:
			// a]b becomes [a]]b], and null becomes [].
			return "[" + (name ?? string.Empty).Replace("]", "]]") + "]";
		}

		/// <summary>
		/// Finds the first -- outside a single-quoted literal. Each quote flips the literal state,
		/// so an escaped quote pair flips it twice and leaves it unchanged. Example: 'a--b' --c
		/// returns the position of the second --. The loop stops one character early because it
		/// also reads text[i + 1].
		/// </summary>
		internal static int IndexOfLineComment(string text)
		{
			bool inLiteral = false;
			for (int i = 0; i < text.Length - 1; i++)
			{
				if (text[i] == '\'')
				{
					inLiteral = !inLiteral;
				}
				else if (!inLiteral && text[i] == '-' && text[i + 1] == '-')
				{
					return i;
				}
			}
			return -1;
		}
	}
}

/*
 * Singleton that builds a new, unopened SqlConnection on every read of Connection; callers must
 * open and close it themselves.
 */
using System.Data.SqlClient;
using CymeVik.Business.Config;

namespace CymeVik.Data.Core {
	public sealed class SqlConnectionFactory {
		/// <summary>
		/// When non-empty, this replaces the configured settings string; it is checked on each
		/// read, so a change affects only later connections.
		/// </summary>
		public static string ConnectionString;

		public static SqlConnectionFactory Instance { get { return instance; } }

		public SqlConnection Connection {
			get {
				if(string.IsNullOrEmpty(ConnectionString)) {
					var connStr = ApplicationContext.CymeVikSettings.DbConnectionString;
					return new SqlConnection(connStr);
				}
				else {
					return new SqlConnection(ConnectionString);
				}
			}
		}

		static readonly SqlConnectionFactory instance = new SqlConnectionFactory();
		SqlConnectionFactory() { }
	}
}

/*
 * Reads the database version by executing dbo.CymeVikSystemDbVersion and returning its scalar as
 * text, or null.
 */
using System.Data.SqlClient;
using CymeVik.Data.Core;

namespace CymeVik.Data.Dao {
	public static class SystemDAO {
		public static string GetDatabaseVersion(SqlConnection connection) {
			SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.CymeVikSystemDbVersion");
			cmd.Connection = connection;
			try {
				// Open throws if the connection is already open; finally closes it even on errors.
				connection.Open();
				object o = cmd.ExecuteScalar();
				if (o == null) {
					return null;
				}
				return o.ToString();
			}
			finally {
				connection.Close();
			}

		}
	}
}

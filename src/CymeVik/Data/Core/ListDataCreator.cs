/*
 * Runs a stored procedure and collects its result rows into a dictionary of id strings to display
 * strings.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;

namespace CymeVik.Data.Core
{
	public sealed class ListDataCreator
	{
		public IDictionary ListData = new ListDictionary();

		private SqlCommand sqlCommand = new SqlCommand();

		public ListDataCreator(string storedProcedureName)
		{
			sqlCommand.CommandType = CommandType.StoredProcedure;
			sqlCommand.CommandText = storedProcedureName;
		}

		public ListDataCreator(string storedProcedureName, params SqlParameter[] parameters)
		{
			sqlCommand.CommandType = CommandType.StoredProcedure;
			sqlCommand.CommandText = storedProcedureName;

			for(int i=0; i<parameters.Length; i++)
			{
				SqlParameter parameter = parameters[i];
				sqlCommand.Parameters.Add(parameter);
			}
		}

		public IDictionary CreateListData(SqlConnection connection) 
		{
			// The caller supplies the connection, which must already be open for ExecuteReader.
			sqlCommand.Connection = connection;
 
			using(SqlDataReader reader = sqlCommand.ExecuteReader())
			{
				while(reader.Read())
				{	
					// Column 0 must be an int and column 1 a string. ListData keeps rows across
					// calls, so a repeated id makes Add throw.
					ListData.Add(reader.GetInt32(0).ToString(), reader.GetString(1));
				}
				return ListData;
			}

		}
	}
}

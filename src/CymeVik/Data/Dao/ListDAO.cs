/*
 * Loads list data through stored procedures. SelectProjects passes the customer id to
 * dbo.ProjectListSelect and returns the dictionary that ListDataCreator builds over an open
 * connection.
 */
namespace CymeVik.Data.Dao
{
	using System.Collections;
	using System.Data.SqlClient;
	using System.Data.SqlTypes;
	using CymeVik.Data.Core;

	public sealed class ListDAO
	{
		/// <summary>
		/// Select projects for input customer.
		/// </summary>
		public static IDictionary SelectProjects(SqlInt32 customerId)
		{
			SqlParameter param = SqlUtil.CreateIntParam("CustomerId", customerId, false);
			ListDataCreator creator = new ListDataCreator("dbo.ProjectListSelect", new SqlParameter[] { param });
			SqlConnection conn = SqlConnectionFactory.Instance.Connection;
			IDictionary dictionary;
			try 
			{
				conn.Open();
				dictionary = creator.CreateListData(conn);
			} 
			finally 
			{
				conn.Close();
			}
			return dictionary;
		}


		/// <summary>
		/// A private constructor stops instances of this static-only class from being created.
		/// </summary>
		private ListDAO()
		{
		}
	}
}

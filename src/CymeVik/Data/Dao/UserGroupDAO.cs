/*
 * Reads, writes and deletes user group rows through stored procedures, each call taking its
 * connection from SqlConnectionFactory.Instance. The two select methods fill the UserGroup table
 * of a new UserGroupDataSet, by project for the list and by project and group id for one group.
 * UpdateData hands the data set's rows to a SqlDataAdapter built from the insert and update
 * command builders. Delete runs its own command with the id already bound. SQL errors on write
 * pass to SqlUtil.HandleSqlException.
 */
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;
using System.Data.SqlClient;

namespace CymeVik.Data.Dao
{
	/// <summary>
	/// Data access object for user groups.
	/// </summary>
	public static class UserGroupDAO
	{
		/// <summary>
		/// Selects all the data for the user group list page.
		/// </summary>
		/// <param name="projectId"></param>
		/// <returns></returns>
		public static UserGroupDataSet SelectListData(int projectId)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserGroupListSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter();
			adapter.SelectCommand = command;
			// The connection is not opened here; SqlDataAdapter.Fill opens a closed connection and
			// closes it again after reading.
			adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;
			UserGroupDataSet dataSet = new UserGroupDataSet();
			adapter.Fill(dataSet.UserGroup);
			return dataSet;
		}

		/// <summary>
		/// Select all of the data for a particular user group.
		/// </summary>
		/// <param name="projectId"></param>
		/// <param name="userGroupId"></param>
		/// <returns></returns>
		public static UserGroupDataSet SelectData(int projectId, int userGroupId)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserGroupSelect");
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			command.Parameters.Add(SqlUtil.CreateIntParam("UserGroupId", userGroupId));
			SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter();
			adapter.SelectCommand = command;
			adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;
			UserGroupDataSet dataSet = new UserGroupDataSet();
			adapter.Fill(dataSet.UserGroup);
			return dataSet;
		}

		/// <summary>
		/// Deletes the specified user group.
		/// </summary>
		/// <param name="userGroupId"></param>
		public static void Delete(int userGroupId)
		{
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			SqlCommand deleteCommand = CreateDeleteCommand(connection, userGroupId);

			try
			{
				// Open sits inside the try so the finally Close still runs when Open itself
				// throws; closing a connection that never opened does nothing.
				connection.Open();

				deleteCommand.ExecuteNonQuery();
			}
			catch (SqlException sqlEx)
			{
				SqlUtil.HandleSqlException(sqlEx);
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Updates the data.
		/// </summary>
		/// <param name="updateDataSet">The update data set.</param>
		public static void UpdateData(UserGroupDataSet updateDataSet)
		{
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
			SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter();
			adapter.InsertCommand = CreateInsertCommand(connection);
			adapter.UpdateCommand = CreateUpdateCommand(connection);
			
			try
			{
				// Update runs the insert command for Added rows and the update command for
				// Modified rows. It opens and closes the connection itself, since it is left
				// closed here.
				adapter.Update(updateDataSet.UserGroup);
			}
			catch (SqlException sqlEx)
			{
				SqlUtil.HandleSqlException(sqlEx);
			}
		}

		private static SqlCommand CreateInsertCommand(SqlConnection connection)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserGroupInsert");

			// The true flag is set on the group id and on LastUpdateDate, unlike the update
			// command's group id; ProjectVariableDAO reads a LastUpdateDate built the same way
			// back as an output parameter.
			command.Parameters.Add(SqlUtil.CreateIntParam("UserGroupId", true));
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("UserGroupName", 80));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			command.Connection = connection;

			return command;
		}

		private static SqlCommand CreateUpdateCommand(SqlConnection connection)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserGroupUpdate");

			command.Parameters.Add(SqlUtil.CreateIntParam("UserGroupId"));
			command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
			command.Parameters.Add(SqlUtil.CreateVarcharParam("UserGroupName", 80));
			command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
			command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

			command.Connection = connection;

			return command;
		}

		private static SqlCommand CreateDeleteCommand(SqlConnection connection, int userGroupId)
		{
			SqlCommand command = SqlUtil.CreateSqlCommand("dbo.UserGroupDelete");

			// The id is bound when the command is built, so Delete needs no data set row.
			command.Parameters.Add(SqlUtil.CreateIntParam("UserGroupId", userGroupId));

			command.Connection = connection;

			return command;
		}
	}
}

/*
 * Loads a user with project memberships and role assignments, and saves user changes. Both select
 * methods fill a UserSetupDataSet, and SelectUsersRoleData then adds role data: customer-level
 * roles when no project is given, and project and project-site roles otherwise. When the user is
 * not found they return null. UpdateData writes the user and, for normal users, the project and
 * role tables in one transaction, after copying the user's id onto newly added rows.
 */
using System.Data;
using System.Data.SqlClient;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using User = CymeVik.Business.UserNS.User;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Facade
{
	public static class UserFacade
	{
		public static User SelectSetupData(int lastUpdateUserId, int? projectId, int userIdBeingManaged)
		{
			var dataset = new UserSetupDataSet();
			using(SqlContext context = new SqlContext(false)) {
				UserDAO.SelectData(context, dataset, userIdBeingManaged);
				// The role selects reuse the context's connection, so they share it with the user
				// select.
				if (!SelectUsersRoleData(context.Connection, dataset, projectId)) {
					return null;
				}
			}
			return new User(lastUpdateUserId, dataset);
		}

		public static User SelectSetupDataByUsername(int userId, int? projectId, string userName)
		{
			var dataset = new UserSetupDataSet();
			var connection = SqlConnectionFactory.Instance.Connection;
			connection.Open();
			try
			{
				UserDAO.SelectDataByUsername(connection, dataset, userName);
				if (!SelectUsersRoleData(connection, dataset, projectId)) {
					return null;
				}
			}
			finally
			{
				connection.Close();
			}
			return new User(userId, dataset);
		}

		public static void UpdateData(User user, SqlContext sqlContext = null)
		{
			// Ensure the roles that were assigned to the user were also modified. Validation occurs on the UI or when the service is called.
			user.SetAsModifiedIfAnyRolesModified();
			var updateDataSet = user.DataSet;

			// ExecuteTransaction receives the caller's context, which may be null.
			SqlContext.ExecuteTransaction(sqlContext, context =>
			{
				UserDAO.UpdateData(context, updateDataSet);
				// Runs after UserDAO.UpdateData and before the child DAOs, so added rows carry the
				// user's id when written. For example, an added role row holding 0 for a user
				// saved as 42 becomes 42.
				UpdateUserIdOnAllTables(user.UserId, updateDataSet);
				// Users that are not Normal have only their user rows written.
				if (user.UserType == Common.Core.Enums.UserType.Normal) {
					UserProjectDAO.UpdateData(context, updateDataSet);
					UserRoleDAO.UpdateData(context.Connection, context.Transaction, updateDataSet);
					UserRoleProjectDAO.UpdateData(context.Connection, context.Transaction, updateDataSet);
					UserRoleProjectSiteDAO.UpdateData(context.Connection, context.Transaction, updateDataSet);
				}
			});
		}

		private static bool SelectUsersRoleData(SqlConnection connection, UserSetupDataSet dataSet, int? projectId)
		{
			// An empty Users table makes both select methods return null.
			if (dataSet.Users.Count == 0) {
				return false;
			}
			int userId = dataSet.Users[0].UserId;
			int primaryCustomerId = dataSet.Users[0].PrimaryCustomerId;
			UserProjectDAO.SelectListData(connection, dataSet.UserProject, userId);
			if (!projectId.HasValue) {
				UserRoleDAO.SelectData(connection, dataSet, userId, primaryCustomerId);
			} else {
				UserRoleProjectDAO.SelectListData(connection, dataSet, projectId.Value, userId);
				UserRoleProjectSiteDAO.SelectListData(connection, dataSet, projectId.Value, userId);
			}
			UserRoleDAO.SelectAllRoles(connection, dataSet);
			return true;
		}

		private static void UpdateUserIdOnAllTables(int userId, UserSetupDataSet dataSet)
		{
			foreach (DataTable table in dataSet.Tables) {
				if (table.Columns.Contains("UserId")) {
					foreach (DataRow row in table.Rows) {
						// Only Added rows are changed, so existing rows keep their stored UserId.
						if (row.RowState == DataRowState.Added && (int)row["UserId"] != userId) {
							row["UserId"] = userId;
						}
					}
				}
			}
		}
	}
}

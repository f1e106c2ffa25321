/*
 * Static entry points over UserGroupDAO for listing, loading, deleting and saving user groups.
 * SelectSetupData wraps the loaded dataset in a UserGroup tied to the acting user, and Update
 * saves that object's dataset.
 */
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.UserNS
{
	public static class UserGroupManager
	{
		public static UserGroupDataSet SelectListData(int projectId)
		{
			return UserGroupDAO.SelectListData(projectId);
		}

		public static UserGroupDataSet SelectWorkspaceListData(int workspaceId)
		{
            return UserGroupDAO.SelectListData(workspaceId);
		}

		public static UserGroup SelectSetupData(int userId, int projectId, int userGroupId)
		{
			UserGroupDataSet ds = UserGroupDAO.SelectData(projectId, userGroupId);
			return new UserGroup(userId, ds);
		}

		public static void Delete(int userGroupId)
		{
			UserGroupDAO.Delete(userGroupId);
		}

		public static void Update(UserGroup userGroup)
		{
			// Saves the whole dataset behind the group, including the LastUpdateUserId values
			// stamped by its setters.
			UserGroupDAO.UpdateData(userGroup.DataSet);
		}
	}
}

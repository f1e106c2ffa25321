/*
 * Static entry points for user groups that pass each call straight to UserGroupDAO; the private
 * constructor keeps the class from being created. SelectSetupData wraps the loaded data set in a
 * UserGroup tied to the acting userId, and Update saves that object's data set.
 */
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Exceptions;

namespace CymeVik.Business.Users
{
	public sealed class UserGroupManager
	{
		private UserGroupManager()
		{
		}

		public static UserGroupDataSet SelectListData( int projectId )
		{
			return UserGroupDAO.SelectListData( projectId );
		}

		public static UserGroup SelectSetupData( int userId, int projectId, int userGroupId )
		{
			UserGroupDataSet dataSet = UserGroupDAO.SelectData( projectId, userGroupId );
			return new UserGroup( userId, dataSet );
		}

		public static void Delete( int userGroupId )
		{
			UserGroupDAO.Delete( userGroupId );
		}

		public static void Update( UserGroup userGroup )
		{
			UserGroupDAO.UpdateData( userGroup.DataSet );
		}
	}
}

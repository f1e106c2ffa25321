/*
 * Fills a login result with authorization data: workspace membership, project roles, and global
 * and system role ids. All four queries run over one connection opened here and closed in the
 * finally block, even when a query throws. The global and system role codes are read once and then
 * split twice by role type.
 */
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Data.Facade
{
	public static class SecurityFacade
	{
		public static void SelectAuthorizationData(Security.LoginResult loginResult)
		{
			var connection = SqlConnectionFactory.Instance.Connection;

			connection.Open();

			try
			{
				loginResult.IsUserAssignedToAnyWorkspace = SecurityDAO.IsUserAssignedToAnyWorkspace(connection, loginResult.UserId);
				
				loginResult.ProjectRoles = ProjectDAO.GetProjectRolesForUser(connection, loginResult.CustomerId, null, loginResult.UserId, loginResult.UserType, loginResult.UsersSubjectId);

				var globalAndSystemRoleTypes = UserRoleDAO.SelectGlobalAndSystemRoleCodes(connection, loginResult.UserId);

				loginResult.GlobalRoleIds = RoleUtils.SplitGlobalAndSystemRoles(globalAndSystemRoleTypes, Common.Core.Enums.RoleType.Global);

				loginResult.SystemRoleIds = RoleUtils.SplitGlobalAndSystemRoles(globalAndSystemRoleTypes, Common.Core.Enums.RoleType.System);
			}
			finally
			{
				connection.Close();
			}
		}


	}
}

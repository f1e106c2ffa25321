/*
 * Loads a user's authorization data onto the given LoginResult over one shared connection: whether
 * the user is in any workspace, the project roles, and the global and system role ids. The
 * connection is closed in finally even when a DAO call throws.
 */
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;

namespace CymeVik.Data.Facade
{
  public static class SecurityFacade
  {
    public static void SelectAuthorizationData(LoginResult loginResult)
    {
      var connection = SqlConnectionFactory.Instance.Connection;
      connection.Open();

      try
      {
        loginResult.IsUserAssignedToAnyWorkspace = SecurityDAO.IsUserAssignedToAnyWorkspace(connection, loginResult.UserId);

        // select collection of project roles
        loginResult.ProjectRoles = ProjectDAO.GetProjectRolesForUser(connection, loginResult.CustomerId, null, loginResult.UserId,
          loginResult.UserType, loginResult.UsersSubjectId);
        
        // generate actual role collections and set on LoginResult object
        var rolecodes = UserRoleDAO.SelectGlobalAndSystemRoleCodes(connection, loginResult.UserId);

        // Both id sets come from the same rolecodes result, split only by RoleType.
        loginResult.GlobalRoleIds = RoleUtils.SplitGlobalAndSystemRoles(rolecodes, RoleType.Global);
        loginResult.SystemRoleIds = RoleUtils.SplitGlobalAndSystemRoles(rolecodes, RoleType.System);
      }
      finally
      {
        connection.Close();
      }
    }
  }
}

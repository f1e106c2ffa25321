/*
 * Static pass-through from business code to UserDAO and UserFacade. Each method forwards its
 * arguments unchanged, except FormatUsername, which builds a one-line user summary.
 */
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;

namespace CymeVik.Business.UserNS
{
  /// <summary>
  /// Summary description for UserManager
  /// </summary>
  public static class UserManager
  {
    /// <summary>
    /// Gives the username, a dash, then the first name, middle initial and last name separated by
    /// single spaces. An empty middle initial leaves two spaces between the first and last name.
    /// </summary>
    private const string UsernameSummaryFormat = "{0} - {1} {2} {3}";

    public static string FormatUsername(User user)
    {
      return string.Format(UsernameSummaryFormat, user.Username, user.FirstName,
                           user.MiddleInitial, user.LastName);
    }

    public static void RemoveUserFromProject(int projectId, int userIdToRemove)
    {
      UserDAO.RemoveUserFromProject(projectId, userIdToRemove);
    }

    [System.Obsolete("Use IUserServices")]
    public static User SelectSetupData(int userId, int? projectId, int userIdBeingManaged)
    {
      return UserFacade.SelectSetupData(userId, projectId, userIdBeingManaged);
    }

    [System.Obsolete("Use IUserServices")]
    public static User SelectSetupDataByUsername(int userId, int? projectId, string userName)
    {
      return UserFacade.SelectSetupDataByUsername(userId, projectId, userName);
    }

    public static bool DoesUsernameExist(string userName)
    {
      // The two extra DAO arguments are passed as null.
      return UserDAO.DoesUsernameExist(userName, null, null);
    }

    public static void UpdateData(User user)
    {
      UserFacade.UpdateData(user);
    }

    public static void Delete(int userId)
    {
      // The DAO's second argument is always passed as null from here.
      UserDAO.Delete(userId, null);
    }
  }
}

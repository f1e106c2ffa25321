/*
 * Thin static façade over UsersDAO: each method forwards its arguments unchanged and returns the
 * DAO's list as is, with no filtering, caching or checks added at this level.
 */
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Security;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Managers
{
    public static class UsersManager
    {
        /// <summary>
        /// A null projectId is handed to the DAO untouched, with no default substituted here.
        /// </summary>
        public static List<Users> GetUsers(int customerId, int? projectId, UserType userType)
        {
            return UsersDAO.GetUsers(customerId, projectId, userType);
        }
        public static List<Users> GetAllUsersInSystem()
        {
            return UsersDAO.GetAllUsersInSystem();
        }

        public static List<DisplayUser> GetUsersNotInProject(int customerId, int projectId)
        {
            return UsersDAO.GetUsersNotInProject(customerId, projectId);
        }
    }
}

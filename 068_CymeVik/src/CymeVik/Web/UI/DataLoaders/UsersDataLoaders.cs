/*
 * Exposes user lookups from UsersManager and UserManager as public static Function delegate
 * fields. None is readonly, so any caller may reassign a loader.
 */
using System.Collections.Generic;
using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.FunctionInvoker;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class UsersDataLoaders
    {
        public static Function<int, int, List<DisplayUser>> NonProjectUsers = UsersManager.GetUsersNotInProject;
        public static Function<int, int?, int, User> SelectUser = UserManager.SelectSetupData;
        public static Function<List<Users>> GetAllUsers = UsersManager.GetAllUsersInSystem;
        public static Function<int, int?, UserType, List<Users>> GetUserList = UsersManager.GetUsers;
    }
}

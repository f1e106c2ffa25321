/*
 * Exposes user queries as static Function objects and draws on two different managers.
 * UsersManager in Business.Managers serves the lists, and UserManager in UserNS serves a single
 * user's setup data.
 */
using System.Collections.Generic;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.FunctionInvoker;

namespace CymeVik.Web.UI.DataLoaders
{
    public static class UsersDataLoaders
    {
        public static Function<int, int, List<CymeVik.Business.Security.DisplayUser>>
            NonProjectUsers =
                new Function<int, int, List<CymeVik.Business.Security.DisplayUser>>(
                    CymeVik.Business.Managers.UsersManager.GetUsersNotInProject);

        /// <summary>
        /// User here resolves through the UserNS import, a different type from the
        /// Business.Security.User returned by the list loaders; the middle parameter is a nullable
        /// int.
        /// </summary>
        public static Function<int, int?, int, User> SelectUser = new Function<int, int?, int, User>(UserManager.SelectSetupData);

        /// <summary>
        /// Gets all users in the system.
        /// </summary>
        public static Function<List<CymeVik.Business.Security.User>>
            GetAllUsers = new Function<List<CymeVik.Business.Security.User>>(
                CymeVik.Business.Managers.UsersManager.GetAllUsersInSystem);

        /// <summary>
        /// Gets all users for a given customerID.
        /// </summary>
        public static Function<int, List<CymeVik.Business.Security.User>>
            GetUsersForCustomer = new Function<int, List<CymeVik.Business.Security.User>>(
                CymeVik.Business.Managers.UsersManager.GetUsersForCustomer);

        /// <summary>
        /// Returns the list from UsersManager.GetUsersForProject and takes two ints.
        /// </summary>
        public static Function<int, int, List<CymeVik.Business.Security.User>>
            GetUserForProject =
            new Function<int, int, List<CymeVik.Business.Security.User>>(
                CymeVik.Business.Managers.UsersManager.GetUsersForProject);
    }
}

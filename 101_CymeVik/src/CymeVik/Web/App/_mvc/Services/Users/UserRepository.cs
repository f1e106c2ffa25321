/*
 * Database-backed IUserRepository that forwards each call to static UsersManager, UserFacade and
 * UserDAO members and keeps no state of its own.
 */
#region Imports

using System.Collections.Generic;

using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;

#endregion

namespace CymeVik.Web.App._mvc.Services.Users
{
    using Users = CymeVik.Business.Security.Users;
    using UserNS = CymeVik.Business.UserNS;

    public class UserRepository : IUserRepository
    {
        #region Methods (4) 

        // Public Methods (4) 

        public void Add(UserNS.User user)
        {
            // Add and Update both go through UserFacade.UpdateData.
            UserFacade.UpdateData(user);
        }

        public void Delete(int userId)
        {
            UserDAO.Delete(userId);
        }

        public List<Users> GetUsers(int? customerId, int? projectId, UserType userType)
        {
            // Without a customer id, every user in the system is returned and projectId and
            // userType are not applied. With one, all three filters pass to UsersManager.
            if (!customerId.HasValue)
            {
                return UsersManager.GetAllUsersInSystem();
            }

            return UsersManager.GetUsers(customerId.Value, projectId, userType);
        }

        public void Update(UserNS.User user)
        {
            UserFacade.UpdateData(user);
        }

        #endregion Methods 
    }
}

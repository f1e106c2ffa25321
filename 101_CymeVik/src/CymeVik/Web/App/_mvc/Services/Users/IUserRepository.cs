/*
 * User operations resolved through the repository factory. Reads return the Security Users type
 * while writes take UserNS.User, so implementations convert between the two.
 */
#region Imports

using System.Collections.Generic;

using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;

#endregion

namespace CymeVik.Web.App._mvc.Services.Users
{
    using Users = CymeVik.Business.Security.Users;
    using UserNS = CymeVik.Business.UserNS;

    public interface IUserRepository
    {
        #region Methods (4) 

        // Public Methods (4) 

        List<Users> GetUsers(int? customerId, int? projectId, UserType userType);

        void Add(UserNS.User user);

        void Delete(int userId);

        void Update(UserNS.User user);

        #endregion Methods 
    }
}

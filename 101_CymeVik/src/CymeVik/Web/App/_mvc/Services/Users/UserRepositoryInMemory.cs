/*
 * Holds UserNS.User objects in a private per-instance list. GetUsers filters that list and copies
 * each match into a new Users object with AutoMapper.
 */
#region Imports

using System.Collections.Generic;
using System.Linq;

using AutoMapper;

using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;

#endregion

namespace CymeVik.Web.App._mvc.Services.Users
{
    using Users = CymeVik.Business.Security.Users;
    using UserNS = CymeVik.Business.UserNS;

    public class UserRepositoryInMemory : IUserRepository
    {
        private readonly List<UserNS.User> _users = new List<UserNS.User>();

        #region Methods (4) 

        public void Add(UserNS.User user)
        {
            _users.Add(user);
        }

        public void Delete(int userId)
        {
            _users.RemoveAll(u => u.UserId == userId);
        }


        public List<Users> GetUsers(int? customerId, int? projectId, UserType userType)
        {
            var users = new List<Users>();

            // This maps automatically...
            Mapper.CreateMap<UserNS.User, Users>();

            // With a customer id, keeps users whose CustomerId and UserType both match; for
            // example, customerId 3 keeps only customer-3 users of the given type. Without one,
            // every user passes regardless of userType.
            List<UserNS.User> query = _users.Where(u =>
            {
                if (customerId.HasValue)
                {
                    return u.CustomerId == customerId && customerId.HasValue && u.UserType == userType;
                }

                return true;
            }).ToList();

            foreach (var u in query)
            {
                // Each result is a fresh Users object, so the returned list is separate from the
                // stored one.
                var fullUser = new Users();

                // This will use mapping that takes most of the properties on exact names and types,
                // but others will need mappings...
                Mapper.Map(u, fullUser);
                users.Add(fullUser);
            }

            return users;
        }

        public void Update(UserNS.User user)
        {
            // Replaces by removing every user with the same id and appending the new one, so an
            // updated user moves to the end of the list.
            Delete(user.UserId);
            Add(user);
        }

        #endregion Methods 
    }
}

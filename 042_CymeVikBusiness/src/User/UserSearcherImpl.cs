/*
 * Answers user lookups from the list of DisplayUser objects passed in at construction; it keeps
 * that list by reference.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.User
{
    public class UserSearcherImpl : IUserSearcher
    {
        private List<DisplayUser> _users;
        public UserSearcherImpl(List<DisplayUser> users)
        {
            _users = users;
        }

        public DisplayUser FindUser(int userId)
        {
            // SingleOrDefault gives null when no user has the id and throws if two do.
            return _users.Where(u => u.UserId == userId).SingleOrDefault();
        }

        public List<DisplayUser> FindUsers()
        {
            return _users;
        }

        public List<DisplayUser> FindUsers(string filter, bool isAndFilter)
        {
            var textSearcher = new TextSearcher(filter, isAndFilter);
            // Matches the filter on login, first and last name, then sorts by login name.
            return _users.Where(u => textSearcher.IsMatch(u.LoginName, u.FirstName, u.LastName)).OrderBy(u => u.LoginName).ToList();
        }
    }
}

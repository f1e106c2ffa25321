/*
 * Searches an in-memory list of display users handed in at construction. The list is not copied,
 * so later changes to it show up in results.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Text;

namespace CymeVik.Business.Users
{
    public class UserSearcherImpl : IUserSearcher
    {
        private readonly List<DisplayUser> _users;

        public UserSearcherImpl(List<DisplayUser> users)
        {
            _users = users;
        }

        /// <summary>
        /// SingleOrDefault returns null when no user has the id and throws
        /// InvalidOperationException when several users do.
        /// </summary>
        public DisplayUser FindUser(int userId)
        {
            return _users.SingleOrDefault(u => u.UserId == userId);
        }

        public List<DisplayUser> FindUsers()
        {
            // Returns the stored list itself, not a copy.
            return _users;
        }

        /// <summary>
        /// Matches each user's username, first name and last name through TextSearcher, and returns
        /// a new list sorted by username.
        /// </summary>
        public List<DisplayUser> FindUsers(string filter, bool isAndFilter)
        {
            var searcher = new TextSearcher(filter, isAndFilter);

            return _users
                .Where(u => searcher.IsMatch(u.Username, u.FirstName, u.LastName))
                .OrderBy(u => u.Username)
                .ToList();
        }
    }
}

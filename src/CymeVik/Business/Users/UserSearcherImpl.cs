using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Users {
    // This class was created because we found that the number of users could be as high as 20,000, and the response times of the User Search page were 
    // unacceptably slow (total response time of 15 seconds for 20,000 users, of which 10 seconds was processing time server-side).
    // This class is intended to be a replacement for WorkspaceManager.GetPotentialWorkspaceUsers, GetPotentialProjectUsers, etc - which does 50,000+ SQL statements to determine
    // the security attribute rights of each user, when this need only occur once instead of for each user.
    public class UserSearcherImpl : IUserSearcher {
        /// <summary>
        /// Holds a list of users loaded once, and searches it in memory.
        /// </summary>
        private readonly List<DisplayUser> _users;

        public UserSearcherImpl(List<DisplayUser> users) {
            _users = users;
        }
        
        public DisplayUser FindUser(int userId) {
            // SingleOrDefault throws if the list holds the same user id twice.
            return _users.SingleOrDefault(u => u.UserId == userId);
        }

        public List<DisplayUser> FindUsers() {
            // Returns the list it holds, not a copy, so changes made by the caller affect later
            // searches.
            return _users;
        }

        public List<DisplayUser> FindUsers(string filter, bool isAndFilter) {
            TextSearcher searcher = new TextSearcher(filter, isAndFilter);
            // Matches on username, first name and last name, and sorts the results by username.
            return _users
                .Where(u => searcher.IsMatch(u.Username, u.FirstName, u.LastName))
                .OrderBy(u => u.Username)
                .ToList();
        }
    }
}

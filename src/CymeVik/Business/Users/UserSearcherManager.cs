/*
 * Loads a workspace's potential users through WorkspaceManager and wraps them, as a DisplayUser
 * list, in a UserSearcherImpl. Cast throws InvalidCastException if any element is not a
 * DisplayUser.
 */
using CymeVik.Business.Managers;
using System.Linq;

namespace CymeVik.Business.Users {
    public static class UserSearcherManager {
        public static IUserSearcher GetWorkspaceUserSearcher(int customerId, int workspaceId) {
            var userSearchResults = WorkspaceManager.GetPotentialWorkspaceUsers(customerId, workspaceId);
            UserSearcherImpl result = new UserSearcherImpl(userSearchResults
                .Cast<CymeVik.Business.Security.DisplayUser>()
                .ToList()
            );
            return result;
        }
    }
}

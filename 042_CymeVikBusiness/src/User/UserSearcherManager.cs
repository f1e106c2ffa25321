/*
 * Builds a searcher over one workspace's potential users: WorkspaceManager's list is cast element
 * by element to DisplayUser, copied into a list and passed to UserSearcherImpl.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Managers;
using CymeVik.Business.Security;

namespace CymeVik.Business.User
{
    public static class UserSearcherManager
    {
        public static IUserSearcher GetWorkspaceUserSearcher(int customerId, int workspaceId)
        {
            List<DisplayUser> users = WorkspaceManager.GetPotentialWorkspaceUsers(customerId, workspaceId).Cast<DisplayUser>().ToList();
            var s = new UserSearcherImpl(users);
            return s;
        }
    }
}

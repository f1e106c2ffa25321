/*
 * Builds a user searcher over the potential users of one customer's workspace.
 */
using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using System.Linq;

namespace CymeVik.Business.Users
{
    public static class UserSearcherManager
    {
        public static IUserSearcher GetWorkspaceUserSearcher(int customerId, int workspaceId)
        {
            // Cast throws InvalidCastException if any returned element is not a DisplayUser.
            // ToList takes a snapshot once, so the searcher does not see later changes to the
            // workspace users.
            var users = WorkspaceManager.GetPotentialWorkspaceUsers(customerId, workspaceId).Cast<DisplayUser>().ToList();
            var recipientSearcher = new UserSearcherImpl(users);
            return recipientSearcher;
        }
    }
}

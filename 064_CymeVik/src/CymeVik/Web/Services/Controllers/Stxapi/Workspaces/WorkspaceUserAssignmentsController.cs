/*
 * Adds or removes one user's assignment to a workspace, addressed by customer, workspace and user
 * ids in a class-level route. Both actions pass only the user and workspace ids to
 * IWorkspaceServices. Delete additionally lists ViewCustomers in its authorize attribute.
 */
using CymeVik.Core.Entities;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Value;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.Services.Controllers;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi.Workspaces
{
    /// <summary>
    /// Both actions share this route and are told apart by HTTP method.
    /// </summary>
    [Route("customers/{customerId:int}/workspaces/{workspaceId:int}/users/{userId:int}")]
    public class WorkspaceUserAssignmentsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ViewCustomers, UserPermission.ViewProjects, UserPermission.EditProjects)]
        public void Delete(int customerId, int userId, int workspaceId)
        {
            ServiceLocator<IWorkspaceServices>.Instance.DeleteUserAssignment(userId, workspaceId);
        }

        [CymeVikAuthorize(UserPermission.ViewProjects, UserPermission.EditProjects)]
        public void Post(int customerId, int userId, int workspaceId)
        {
            ServiceLocator<IWorkspaceServices>.Instance.AddUserAssignment(userId, workspaceId);
        }
    }
}

/*
 * Lists workspaces from IWorkspaceServices, either those of one customer or those of one user. The
 * results are projected lazily into WorkspaceModel instances.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi.Workspaces
{
    public class WorkspacesController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ViewProjects, UserPermission.EditProjects)]
        [Route("customers/{customerId:int}/workspaces")]
        public IEnumerable<WorkspaceModel> GetList(int customerId)
        {
            var result = ServiceLocator<IWorkspaceServices>.Instance.GetCustomerWorkspaces(customerId);
            return result.Select(v => new WorkspaceModel(v));
        }

        /// <summary>
        /// RequireCustomer = false is set because this route carries a user id and no customer id,
        /// unlike GetList.
        /// </summary>
        [CymeVikAuthorize(UserPermission.ViewCustomers, UserPermission.ViewProjects, UserPermission.EditProjects, RequireCustomer = false)]
        [Route("customers/workspaces/{userId:int}")]
        public IEnumerable<WorkspaceModel> GetListForUser(int userId)
        {
            var result = ServiceLocator<IWorkspaceServices>.Instance.GetUserWorkspaces(userId);
            return result.Select(v => new WorkspaceModel(v));
        }
    }
}

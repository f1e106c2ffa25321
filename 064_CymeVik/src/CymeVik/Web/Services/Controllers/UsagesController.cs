/*
 * Reports where things are used in a project. For one form, each result of
 * IVariableGroupServices.GetWhereUsed becomes a UsageModel; for the whole project, the
 * IUsageServices summary is wrapped by ProjectUsagesModel.Create.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers
{
    public class UsagesController : ApiController
    {

        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/forms/{variableGroupId:int}/usages")]
        public IEnumerable<UsageModel> GetForm(int projectId, int variableGroupId)
        {
            // Only projectId and variableGroupId reach the service; customerId stays in the route
            // but is not a parameter of this action.
            var results = ServiceLocator<IVariableGroupServices>.Instance.GetWhereUsed(projectId, variableGroupId);
            return results.Select(vg => new UsageModel(vg));
        }

        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/usages")]
        public ProjectUsagesModel GetProject(int projectId, bool details = false)
        {
            if (details)
            {
                return new ProjectUsagesModel();
            }
            return ProjectUsagesModel.Create(ServiceLocator<IUsageServices>.Instance.GetProjectSummary(projectId));
        }
    }
}

/*
 * Exposes a POST endpoint, gated by the CopyForms permission, that passes the calling user's id
 * and the route's customer, project and form ids to the variable group service's copy operation
 * and returns the integer it produces.
 */
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers
{
    public class CopyController : ApiController
    {
        [Route("customers/{customerId:int}/projects/{projectId:int}/forms/{variableGroupId:int}/copy")]
        [CymeVikAuthorize(UserPermission.CopyForms)]
        public int Post(int customerId, int projectId, int variableGroupId)
        {
            int userId = CymeVikPrincipal.Current.UserId;
            var newForm = ServiceLocator<IVariableGroupServices>.Instance.CopyVariableGroup(userId, customerId, projectId, variableGroupId);
            return newForm;
        }
    }
}

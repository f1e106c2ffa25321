/*
 * Lets a user with customer-management permission delete a form, stored as a variable group, from
 * a project. The delete is recorded under the current principal's user id.
 */
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers
{
    public class FormsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/forms/{variableGroupId:int}")]
        public void Delete(int customerId, int projectId, int variableGroupId)
        {
            // The group must appear among that customer's project groups, or an unauthorized error
            // is thrown before anything is deleted.
            if (!ServiceLocator<IVariableGroupServices>.Instance.GetAllForProject(customerId, projectId, true, false).Any(vg => vg.VariableGroupId == variableGroupId))
            {
                throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());
            }
            var currentUser = CymeVikPrincipal.Current.UserId;
            ServiceLocator<IVariableGroupServices>.Instance.Delete(currentUser, variableGroupId);
        }
    }
}

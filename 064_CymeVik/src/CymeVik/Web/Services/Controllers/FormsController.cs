using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers
{
    public class FormsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ManageCustomers)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/forms/{variableGroupId:int}")]
        public void Delete(int variableGroupId)
        {
            // The deletion is attributed to the current principal's user id.
            var currentUser = CymeVikPrincipal.Current.UserId;
            ServiceLocator<IVariableGroupServices>.Instance.Delete(currentUser, variableGroupId);
        }
    }
}

/*
 * Serves one project interval to administrators or logged-in users, with ETag caching. Custom
 * intervals are not returned. For other intervals the model is built only when the client's copy
 * is out of date against the interval's LastUpdateDate.
 */
#region Namespaces

using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Common.Core.Enums;
using System.Web.Http;

#endregion Namespaces

namespace CymeVik.Web.Services.Controllers.PortalApi
{
    [RouteBase("api")]
    public class ApiIntervalsController : ApiController
    {
        // GET {customerId}/projects/{projectId}/intervals/{intervalId}
        [CymeVikAuthorize(UserPermission.AdministratorAccess | UserPermission.LoggedIn)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/intervals/{intervalId:int}")]
        public ETagResponseMessage<ApiIntervalModel> Get(int customerId, int projectId, int intervalId)
        {
            var interval = ServiceLocator<IIntervalServices>.Instance.Get(customerId, projectId, intervalId, false);

            // The UI should hide Custom Intervals from the iPad participant, but this is just in case.
            if (interval.IntervalType == IntervalType.Custom)
                return null; // NoContent

            // The ETag comes from the interval's LastUpdateDate. When the client's tag still
            // matches, Expired is false and the interval is never converted to a model.
            var response = new ETagResponseMessage<ApiIntervalModel>(Request, interval.LastUpdateDate);
            if (response.Expired)
                response.SetData(new ApiIntervalModel(interval));

            return response;
        }


    }
}

using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Api
{
    /// <summary>
    /// REST service methods related to the interval.
    /// </summary>
    [RouteBase("api")]
    public class ApiIntervalsController : System.Web.Http.ApiController
    {
        /// <summary>
        /// Gets the interval.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <param name="intervalId">The interval identifier.</param>
        /// <returns></returns>
        [CymeVikAuthorize(new[] { UserRole.All })]
        [System.Web.Http.Route("customers/{customerId:int}/projects/{projectId:int}/intervals/{intervalId:int}")]
        public ETagResponseMessage<ApiIntervalModel> Get(int customerId, int projectId, int intervalId)
        {
            var obj = ServiceLocator<IIntervalServices>.Instance.Get(customerId, intervalId);
            // The ETag is derived from LastUpdateDate. The interval model is built and attached
            // only when msg.Expired, so an unchanged interval goes back without it.
            var msg = new ETagResponseMessage<ApiIntervalModel>(this.Request, obj.LastUpdateDate);
            if (msg.Expired)
            {
                msg.SetData(new ApiIntervalModel(obj));
            }
            return msg;
        }
    }
}

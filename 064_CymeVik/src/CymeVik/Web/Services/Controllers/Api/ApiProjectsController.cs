using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Api
{
    /// <summary>
    /// API methods focused on the project experience.
    /// </summary>
    [RouteBase("api")]
    public class ApiProjectsController : System.Web.Http.ApiController
    {
        /// <summary>
        /// Gets the summary information about a project.
        /// </summary>
        /// <param name="customerId">The customer identifier.</param>
        /// <param name="projectId">The project identifier.</param>
        /// <returns></returns>
        [CymeVikAuthorize(new[] { UserRole.All })]
        [System.Web.Http.Route("customers/{customerId:int}/projects/{projectId:int}/summary")]
        public ETagResponseMessage<ApiProjectSummaryModel> GetSummary(int customerId, int projectId)
        {
            // The model is built before the ETag check because its LastUpdateDate is the tag. Data
            // is attached only when Expired.
            var obj = new ApiProjectSummaryModel(ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId));
            var msg = new ETagResponseMessage<ApiProjectSummaryModel>(this.Request, obj.LastUpdateDate);
            if (msg.Expired)
            {
                msg.SetData(obj);
            }
            return msg;
        }
    }
}

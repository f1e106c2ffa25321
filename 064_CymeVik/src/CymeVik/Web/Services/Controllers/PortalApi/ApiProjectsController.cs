/*
 * Returns a project summary from the cached project value, using the same ETag pattern as the
 * intervals endpoint.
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
	public class ApiProjectsController : ApiController
	{
		// GET {customerId}/projects/{projectId}/summary
		[CymeVikAuthorize(UserPermission.AdministratorAccess | UserPermission.LoggedIn)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/summary")]
		public ETagResponseMessage<ApiProjectSummaryModel> GetSummary(int customerId, int projectId)
		{
			var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
			var model = new ApiProjectSummaryModel(projectValue);

			// Unlike the intervals endpoint, the model is built before the check, because its
			// LastUpdateDate feeds the ETag; SetData runs only when the client's copy is stale.
			var response = new ETagResponseMessage<ApiProjectSummaryModel>(Request, model.LastUpdateDate);
			if (response.Expired)
				response.SetData(model);

			return response;
		}
	}
}

/*
 * Returns combined customer and project settings as a cache-aware response. The project's
 * LastUpdateDate stamps the response, and the model is attached only when the response reports
 * Expired.
 */
using System.Web;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;

namespace CymeVik.Web.Services.Controllers
{
	[MapAuthorizationParameter(EntityType.Project, "id")]
	public class ProjectValuesController : ApiController
	{
		[CymeVik.Web.Services.Core.CymeVikAuthorize(UserRole.None)]
		public ETagResponseMessage<ProjectValueModel> Get(int customerId, int id)
		{
			// The customer value is always fetched, even when no data ends up being sent.
			var customerValue = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(customerId);
			var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(id);
			// Only the project's LastUpdateDate feeds the response date, so the customer value's
			// own changes do not affect it.
			var response = new ETagResponseMessage<ProjectValueModel>(Request, projectValue.LastUpdateDate);

			if (response.Expired)
			{
				response.SetData(new ProjectValueModel(customerValue, projectValue));
			}

			return response;
		}
	}
}

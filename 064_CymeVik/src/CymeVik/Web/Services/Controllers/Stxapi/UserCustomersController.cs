/*
 * Serves a GET endpoint that returns the customers assigned to a user as id-and-name models, but
 * only to a caller asking about their own user id.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Web.Http;
	using CymeVik.Business.Services;
	using CymeVik.Business.Services.Locator;
	using CymeVik.Common.Core.Enums;
	using CymeVik.Common.Core.Errors;
	using CymeVik.Web.Services.Controllers.Stxapi.Models;
	using CymeVik.Web.Services.Core;
	using CymeVik.Web.UI.Security;

	/// <summary>
	/// Implements api calls for user_customer assignments
	/// </summary>
	public class UserCustomersController : ApiController
	{
		[Route("users/{userId:int}/customers")]
		[CymeVikAuthorize(UserPermission.UpdateOwnPassword)]
		public IEnumerable<UserCustomerModel> Get(int userId)
		{
			// The permission attribute alone does not limit which user is asked about, so any
			// route id other than the caller's own is refused.
			if (CymeVikPrincipal.Current.UserId != userId)
			{
				throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());
			}

			// Each customer is reduced to its EntityId and Name.
			return ServiceLocator<ICustomerServices>.Instance.GetCustomers(userId).Select(c => new UserCustomerModel(c.EntityId, c.Name));
		}
	}

}

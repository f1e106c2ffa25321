namespace CymeVik.Web.Services.Controllers.Stxapi
{
	using System.Collections.Generic;
	using System.Linq;
	using System.Web.Http;
	using CymeVik.Business.Services;
	using CymeVik.Business.Services.Locator;
	using CymeVik.Common.Core.Enums;
	using CymeVik.Web.Services.Controllers.Stxapi.Models;
	using CymeVik.Web.Services.Core;

	/// <summary>
	/// Implements api calls for user_customer assignments
	/// </summary>
	public class UserCustomersController : ApiController
	{
		/// <summary>
		/// Lists the customers assigned to the user in the route.
		/// </summary>
		[Route("users/{userId:int}/customers")]
		[CymeVikAuthorize(UserPermission.UpdateOwnPassword)]
		public IEnumerable<UserCustomerModel> Get(int userId)
		{
			// Each customer is reduced to its id and name.
			return ServiceLocator<ICustomerServices>.Instance.GetCustomers(userId).Select(c => new UserCustomerModel(c.EntityId, c.Name));
		}
	}

}

/*
 * Serves the password rules for a user, either the caller or one given by id, by merging the rules
 * cached for each customer that user belongs to into one model.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi
{
	using System.Linq;
	using System.Web.Http;
	using CymeVik.Business.Services;
	using CymeVik.Business.Services.Locator;
	using CymeVik.Common.Core.Enums;
	using CymeVik.Common.Core.Security;
	using CymeVik.Web.Services.Core;
	using CymeVik.Web.Services.Models;
	using CymeVik.Web.UI.Security;

	public class PasswordRulesController : ApiController
	{
		[Route("accounts/password/rules")]
		[CymeVikAuthorize(UserPermission.UpdateOwnPassword)]
		public PasswordRulesModel Get()
		{
			// The route without an id takes the user from the current principal, so callers with
			// only UpdateOwnPassword see their own rules.
			var userId = CymeVikPrincipal.Current.UserId;
			return GetPasswordRulesModel(userId);
		}

		[Route("accounts/{userId:int}/password/rules")]
		[CymeVikAuthorize(UserPermission.UpdateOwnPassword, UserPermission.ManageAccounts, UserPermission.ResetPassword, RequireProject = false, RequireCustomer = false)]
		public PasswordRulesModel Get(int userId)
		{
			return GetPasswordRulesModel(userId);
		}

		private static PasswordRulesModel GetPasswordRulesModel(int userId)
		{
			var customers = ServiceLocator<ICustomerServices>.Instance.GetCustomers(userId);
			// Customer ids go to the cache in one call, and only each cached value's PasswordRules
			// is kept before PasswordRules.Aggregate merges them into one result.
			var result = PasswordRules.Aggregate(ServiceLocator<ICacheServices>.Instance.GetCustomerValues(customers.Select(c => c.EntityId))
				.Select(v => v.PasswordRules));

			return new PasswordRulesModel(result);
		}
	}
}

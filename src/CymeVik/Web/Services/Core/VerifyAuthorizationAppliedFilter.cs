using CymeVik.Common.Core.Errors;

using System.Web.Http.Controllers;
using System.Web.Http.Filters;

namespace CymeVik.Web.Services.Core
{
	/// <summary>
	/// Web.Api Filter that ensures that an authorization attribute has been applied to the controller.
	/// </summary>
	public class VerifyAuthorizationAppliedFilter: ActionFilterAttribute
	{
		/// <summary>
		/// Called when [action executing].
		/// </summary>
		/// <param name="actionContext">The action context.</param>
		public override void OnActionExecuting(HttpActionContext actionContext)
		{
			// Passes only when exactly one attribute of either kind is on the action. Zero, or
			// duplicates of both kinds, stop the request.
			if (actionContext.ActionDescriptor.GetCustomAttributes<CymeVikAuthorizeAttribute>().Count != 1 &&
				actionContext.ActionDescriptor.GetCustomAttributes<CymeVikAuthorize2Attribute>().Count != 1)
			{
				throw new WebApiException(ErrorDefinition.Legacy.NoAuthorizationDefined.ToError());
			}
			base.OnActionExecuting(actionContext);
		}
	}
}

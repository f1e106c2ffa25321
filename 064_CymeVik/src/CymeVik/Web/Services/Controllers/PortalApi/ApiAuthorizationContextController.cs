/*
 * Returns the caller's authorization context. It reads the cached login result for the current
 * session, portal and user, which the authorization POST stores, and wraps it with the session and
 * the principal's role assignments.
 */
#region Namespaces

using CymeVik.Business.Core;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using Session = CymeVik.Business.Sessions.Session;
using System.Web.Http;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;


#endregion Namespaces

namespace CymeVik.Web.Services.Controllers.PortalApi
{
	[RouteBase("api")]
	public class ApiAuthorizationContextController : ApiController
	{
		[CymeVikAuthorize(UserPermission.AdministratorAccess)]
		[Route("authorizationContext")]
		public ApiAuthorizationContextModel Get()
		{
			var session = CymeVikPrincipal.Current.Session;
			// The cache lookup is keyed by session id, portal id and user id together.
			var result = CymeVikWebApiCache.Instance.GetLoginResult(session.SessionId, session.PortalId, CymeVikPrincipal.Current.UserId);

			return new ApiAuthorizationContextModel(result, CymeVikPrincipal.Current.Session, CymeVikPrincipal.Current.SecurityContext.RoleAssignments);
		}
	}
}

/*
 * Returns the calling subject's authorization context: the login result cached when its session
 * was created, together with the current session and the caller's role assignments, all taken from
 * the current principal.
 */
using CymeVik.Business.Config;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.Services.Controllers.Api
{
    /// <summary>
    /// Gets the authorization context.
    /// </summary>
    [RouteBase("api")]
    public class ApiAuthorizationContextController : System.Web.Http.ApiController
    {
        /// <summary>
        /// Gets the authorization context.
        /// </summary>
        [CymeVikAuthorize(new[] { UserRole.Subject })]
        [System.Web.Http.Route("authorizationContext")]
        public ApiAuthorizationContextModel Get()
        {
            var session = CymeVikPrincipal.Current.Session;
            // The cache entry is looked up by session, portal and user; the authorization Post
            // stores it with SetLoginResult after a successful login.
            var loginResult = CymeVikWebApiCache.Instance.GetLoginResult(session.SessionId, session.PortalId, CymeVikPrincipal.Current.UserId);
            return new ApiAuthorizationContextModel(loginResult, CymeVikPrincipal.Current.Session, CymeVikPrincipal.Current.UserRoleAssignments);
        }
    }
}

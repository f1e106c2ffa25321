/*
 * Builds the authorization context for the signed-in caller from one GET. It looks up the cached
 * login result by the current session id, portal id and user id, then returns it in one model with
 * the session and the security context's role assignments.
 */
#region

using System.Web.Http;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

#endregion

namespace CymeVik.Web.Services.Controllers
{
    public class AuthorizationContextController : ApiController
    {
        [CymeVikAuthorize(UserPermission.AnyAuthenticated)]
        [Route("authorizationcontext")]
        public AuthorizationContextModel Get()
        {
            var session = CymeVikPrincipal.Current.Session;
            return new AuthorizationContextModel(
                CymeVik.Web.UI.Core.CymeVikWebApiCache.Instance.GetLoginResult(session.SessionId, session.PortalId,
                    CymeVikPrincipal.Current.UserId), CymeVikPrincipal.Current.Session,
                CymeVikPrincipal.Current.SecurityContext.RoleAssignments);
        }
    }
}

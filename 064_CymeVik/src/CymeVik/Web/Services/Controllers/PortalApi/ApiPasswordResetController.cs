/*
 * Serves password resets driven by a security token string in the URL. Get checks that the token
 * is a valid reset-request token and that the token's user passes the portal login check. It then
 * returns the token, its validity and the username. Post validates the token again, also accepting
 * the custodial-code type, and sets the password of the user the token names.
 */
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using SecurityToken = CymeVik.Common.Core.Encryption.SecurityToken;

namespace CymeVik.Web.Services.Controllers.PortalApi
{
    [RouteBase("api")]
    public class ApiPasswordResetController : ApiController
    {
        [CymeVik.Web.Services.Core.CymeVikAuthorize(new UserPermission[0], AuthorizeThread=false, Secure=false, Validate=true)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/passwordReset/{token}")]
        public ApiPasswordResetModel Get(int customerId, int projectId, int portalId, string token)
        {
            // Only the PWResetRequest type is accepted here; an invalid token ends the request
            // with InvalidToken and no field name.
            ExpiringSecurityToken securityToken = new ExpiringSecurityToken(token, new SecurityTokenType[] { SecurityTokenType.PWResetRequest });
            if (!securityToken.Valid)
                throw new WebApiException(ErrorDefinition.Legacy.InvalidToken.ToError((string) null));
            User user = ServiceLocator<IUserServices>.Instance.Get(securityToken.UserId, false, (CymeVik.Data.Core.SqlContext) null);
            Portal portal = CymeVikWebApiCache.Instance.GetPortal(portalId);
            // Checks the login state of the token's user for this portal without a password. A
            // failed attempt returns its errors, so a user the login check rejects gets no reset
            // details.
            LoginAttempt loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.GetLoginAttempt(user.Username, null, portal);
            if (!loginAttempt.Success)
                throw new WebApiException((IList<CymeVikError>) loginAttempt.Errors.ToList<CymeVikError>());
            // The response token is built again from the same string, and its Valid flag is what
            // the model reports.
            return new ApiPasswordResetModel((SecurityToken) new ExpiringSecurityToken(token, new SecurityTokenType[] { SecurityTokenType.PWResetRequest }), user.Username);
        }

        [CymeVik.Web.Services.Core.CymeVikAuthorize(new UserPermission[0], AuthorizeThread=false, Secure=false, Validate=true)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/passwordReset/{token}")]
        public void Post(int customerId, int projectId, int portalId, string token, [FromBody] string password)
        {
            // Accepts either a reset-request or a custodial-code token, so both kinds can set a
            // password; the route ids play no part in this check.
            SecurityToken securityToken = (SecurityToken) new ExpiringSecurityToken(token, new SecurityTokenType[2]{ SecurityTokenType.PWResetRequest, SecurityTokenType.PWResetCustodialCode});
            if (!securityToken.Valid)
                throw new WebApiException(ErrorDefinition.Legacy.InvalidToken.ToError((string) null));
            int userId = securityToken.UserId;
            // The token's user id is passed as both integer arguments, using the overload with no
            // old password, since the valid token takes the place of that check.
            IList<CymeVikError> errors = ServiceLocator<IUserServices>.Instance.ChangePassword(userId, userId, password);
            if (errors.Count<CymeVikError>() > 0)
                throw new WebApiException(errors);
        }
    }
}

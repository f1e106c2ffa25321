/*
 * Backs a password reset flow over Web API: a GET checks a reset token and returns the account's
 * username, and a POST uses a token to set a new password. Both actions parse the raw route token
 * into an ExpiringSecurityToken and reject it with an InvalidToken error when it is not valid. The
 * user is identified by the token alone, not by the route's customer, project or portal ids.
 */
using System.Collections.Generic;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.Services.Controllers.api
{
    [RouteBase("api")]
    public class ApiPasswordResetController : ApiController
    {
        [CymeVikAuthorize(false, true)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/passwordReset/{token}")]
        public ApiPasswordResetModel Get(int customerId, int projectId, int portalId, string token)
        {
            // Only the PasswordReset token type is accepted here, whereas Post also accepts
            // TemporaryPassword tokens.
            var expiringToken = new ExpiringSecurityToken(token, SecurityTokenType.PasswordReset);
            if (expiringToken.Valid == false) {
                throw new WebApiException(CymeVik.Common.Core.Errors.ErrorDefinition.Legacy.InvalidToken.ToError());
            }
            User user = ServiceLocator<IUserServices>.Instance.Get(expiringToken.UserId);
            CymeVik.Business.Portals.Portal portal = CymeVikWebApiCache.Instance.GetPortal(portalId);

            // The login attempt passes the token user's username with nulls and false for the
            // other inputs. Any error it reports becomes the response error, so the model is
            // returned only when the attempt has no error.
            LoginAttempt attempt = ServiceLocator<IAuthenticationServices>.Instance.Login(user.Username, null, null, false, null, portal, false);
            if (attempt.Error != null) {
                throw new WebApiException(attempt.Error);
            }

            return new ApiPasswordResetModel(new ExpiringSecurityToken(token, SecurityTokenType.PasswordReset), user.Username);
        }

        [CymeVikAuthorize(false, true)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/passwordReset/{token}")]
        public void Post(int customerId, int projectId, int portalId, string token, string password)
        {
            // The user id comes from the token rather than from a route value, and that same id is
            // passed as both of the first two ChangePassword arguments.
            var expiringToken = new ExpiringSecurityToken(token, SecurityTokenType.PasswordReset, SecurityTokenType.TemporaryPassword);
            
            if (expiringToken.Valid == false) {
                throw new WebApiException(CymeVik.Common.Core.Errors.ErrorDefinition.Legacy.InvalidToken.ToError()) ;
            }

            int userId = expiringToken.UserId;
            IList<CymeVikError> changePasswordError = ServiceLocator<IUserServices>.Instance.ChangePassword(userId, userId, password);

            // ChangePassword reports problems as a list. A non-empty list is thrown as a whole,
            // and an empty list lets the action end normally with no content.
            if (changePasswordError.Count > 0) {
                throw new WebApiException(changePasswordError);
            }
        }
    }
}

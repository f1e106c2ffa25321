/*
 * Handles portal password-reset links identified by a token string taken from the route. Get
 * accepts only PasswordReset tokens, loads the token's user and runs a portal login check for that
 * user. It then returns the token and username in a PasswordResetModel. Post accepts PasswordReset
 * or LostPassword tokens and sets the new password, with the token's user acting as both the
 * changer and the target.
 */
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.Services.Controllers
{
    public class PasswordResetController : ApiController
    {
        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/passwordReset/{token}/")]
        [CymeVikAuthorize(false, true)]
        public PasswordResetModel Get(int customerId, int projectId, int portalId, string token)
        {
            // Only the PasswordReset type is accepted here, while Post also accepts LostPassword.
            var tokenObject = new ExpiringSecurityToken(token, SecurityTokenType.PasswordReset);
            if (!tokenObject.Valid)
            {
                throw new WebApiException(ErrorDefinition.Legacy.InvalidToken.ToError());
            }

            var user = ServiceLocator<IUserServices>.Instance.Get(tokenObject.UserId);
            var portal = CymeVikWebApiCache.Instance.GetPortal(portalId);
            // The login call passes only the username and portal, with nulls for the other
            // arguments, and any error it returns is thrown before a model is built.
            var loginResult = ServiceLocator<IAuthenticationServices>.Instance.Login(user.Username, null, null, false, null, portal, false);
            if (loginResult.Error != null)
            {
                throw new WebApiException(loginResult.Error);
            }

            // A second token object is parsed from the same string for the response.
            var passwordResetToken = new ExpiringSecurityToken(token, SecurityTokenType.PasswordReset);
            return new PasswordResetModel(passwordResetToken, user.Username);
        }

        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/passwordReset/{token}/")]
        [CymeVikAuthorize(false, true)]
        public void Post(int customerId, int projectId, int portalId, string token, string password)
        {
            var tokenObject = new ExpiringSecurityToken(token, SecurityTokenType.PasswordReset, SecurityTokenType.LostPassword);
            if (!tokenObject.Valid)
            {
                throw new WebApiException(ErrorDefinition.Legacy.InvalidToken.ToError());
            }

            var userId = tokenObject.UserId;
            // userId is passed as both the acting user and the target, so the overload needs no
            // old password.
            var errors = ServiceLocator<IUserServices>.Instance.ChangePassword(userId, userId, password);
            if (errors.Count > 0)
            {
                // All validation errors are returned together in one exception.
                throw new WebApiException(errors);
            }
        }
    }
}

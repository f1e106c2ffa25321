/*
 * Exposes the password-change endpoints for portal users. Post and PostObsolete change the
 * password of the user named in the route, and the user services check the old password.
 * PostWithUsername first logs the caller in to the portal with a username and current password,
 * then changes that user's password. Each path runs any returned errors through
 * ReconcileMixedCaseErrors and then throws them as a WebApiException, so clients get the
 * lower-case rule error in place of an upper-case one.
 */
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.PortalApi
{
    [RouteBase("api")]
    public class ApiPasswordController : ApiController
    {
        [CymeVik.Web.Services.Core.CymeVikAuthorize(UserPermission.CHPW, UserPermission.UPSU, UserPermission.UPUD)]
        [Route("customers/{customerId:int}/users/{userId:int}/password")]
        public void Post(int customerId, int userId, [FromBody] ApiPasswordChangeModel model)
        {
            // The user services check the old password and the password rules. An empty list means
            // the change succeeded, and the method returns with no body.
            IList<CymeVikError> errors = ServiceLocator<IUserServices>.Instance.ChangePassword(userId, model.OldPassword, model.NewPassword);
            if (errors.Count > 0)
            {
                // Rewrites the list in place before it is thrown; the same step follows every
                // ChangePassword call in this controller.
                ApiPasswordController.ReconcileMixedCaseErrors(errors);
                throw new WebApiException(errors);
            }
        }

        [CymeVik.Web.Services.Core.CymeVikAuthorize(new UserPermission[0], AuthorizeThread=false, Secure=false, Validate=true)]
        [Route("portals/{portalCode}/users/password")]
        public void PostWithUsername(string portalCode, [FromBody] ApiPasswordWithUsernameChangeModel model)
        {
            string ipAddress = ApiAuthorizationController.GetIpAddress(this.Request);
            Portal portal = ServiceLocator<IPortalServices>.Instance.GetByCode(portalCode, null);
            // Logs in against the portal found by code with the submitted username and current
            // password. A failed login stops the request with the login errors, so the new
            // password is set only once the current one has been accepted.
            LoginAttempt loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.Login(model.Username, model.Password, ipAddress, Guid.Empty, null, false, false, portal, null, null, false);
            if (!loginAttempt.Success)
                throw new WebApiException(loginAttempt.Errors.ToList<CymeVikError>());
            int? userId = loginAttempt.UserId;
            // A successful attempt is expected to carry a UserId; if it is null, GetValueOrDefault
            // yields 0.
            int authenticatedUserId = userId.GetValueOrDefault();
            // The authenticated id is passed as both integer arguments, which selects the overload
            // that takes no old password, because the login above has already checked it.
            IList<CymeVikError> errors = ServiceLocator<IUserServices>.Instance.ChangePassword(authenticatedUserId, authenticatedUserId, model.NewPassword);
            if (errors.Count > 0)
            {
                ApiPasswordController.ReconcileMixedCaseErrors(errors);
                throw new WebApiException(errors);
            }
        }

        [Obsolete("There are problems with certain characters due to the fact that the new password is part of the URL and therefore, Post should be used instead.")]
        [CymeVik.Web.Services.Core.CymeVikAuthorize(UserPermission.CHPW, UserPermission.UPSU, UserPermission.UPUD)]
        [Route("customers/{customerId:int}/users/{userId:int}/password/{newPassword}/")]
        public void PostObsolete(int customerId, int userId, string oldPassword, string newPassword)
        {
            // oldPassword is not in the route template, so Web API binds it from the query string,
            // while newPassword comes from the URL path.
            IList<CymeVikError> errors = ServiceLocator<IUserServices>.Instance.ChangePassword(userId, oldPassword, newPassword);
            if (errors.Count > 0)
            {
                ApiPasswordController.ReconcileMixedCaseErrors(errors);
                throw new WebApiException(errors);
            }
        }

        /// <summary>
        /// A user can have a password with mixed case which would include both lower-case and upper-case rules applied. However, the system would only return an error for one of the two rules (not both) so the final result would be that the lower-case error (masked as the upper-case error) would show. This makes sure the lower-case error is returned instead.
        /// </summary>
        private static void ReconcileMixedCaseErrors(IList<CymeVikError> errors)
        {
            // Read before the list changes, so a lower-case error that is already present is not
            // added a second time.
            bool includesLowerCaseErrorAlready = errors.Any(e => e.ErrorDefinition.ErrorCode == ErrorDefinition.Legacy.PasswordRequiresLowerCase);
            // Only the first upper-case error is found and removed. For example, [UpperCase]
            // becomes [LowerCase], and [LowerCase, UpperCase] becomes [LowerCase].
            CymeVikError lowerCaseToUpperCaseError = errors.FirstOrDefault(e => e.ErrorDefinition.ErrorCode == ErrorDefinition.Legacy.PasswordRequiresUpperCase);
            if (lowerCaseToUpperCaseError != null)
            {
                errors.Remove(lowerCaseToUpperCaseError);
                if (!includesLowerCaseErrorAlready)
                {
                    // The added error names the Password field.
                    errors.Add(ErrorDefinition.Legacy.PasswordRequiresLowerCase.ToError("Password"));
                }
            }
        }
    }
}

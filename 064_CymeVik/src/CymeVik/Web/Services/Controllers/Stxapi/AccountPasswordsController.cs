using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Projects;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Http;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts;
using CymeVik.Web.Services.Controllers.Stxapi.Utils;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using CymeVik.Web.Services.Core.Utils;
using CymeVik.Common.Core.Enums;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    /// <summary>
    /// Exposes password changes for one account by ID. The action itself never requires a login:
    /// the caller's rights are decided inside, depending on which fields the model carries.
    /// </summary>
    public class AccountPasswordsController : ApiController
    {
        /// <summary>
        /// Change User Account's Password where:
        /// Firstly, the anonymous user can change their own password if they indicate a resetToken.
        /// Secondly, a user logged in already can update their own password.
        /// Finally, a logged-in Subject Administrator can set the password of any Subject in their Project/Site.
        /// </summary>
        /// <remarks>
        /// Multi-Factor Authentication codes can be provided to validate before changing password.
        /// </remarks>
        /// <param name="userId">User's ID</param>
        /// <param name="model"></param>
        [System.Web.Http.Route("accounts/{userId:int}/password")]
        [CymeVikAuthorize(Secure = false, AuthorizeThread = false)]
        public void Post(int userId, AccountPasswordModel model)
        {
            var isAuthenticated = WebApiUtils.Authenticate(Request);

            // For anonymous password changes, the user must supply the password that was stored in their account. Or if the Auth Token
            // is supplied, then the user does not need to supply the old password.
            if (!string.IsNullOrEmpty(model.OldPassword) || !string.IsNullOrEmpty(model.AuthToken))
            {
                // Any request with an old password or a token takes this path, even from a
                // logged-in user. The old password or the token is then checked against the
                // account itself, not against the caller's rights.
                ChangeOwnPassword(userId, isAuthenticated, model, Request);
            }
            else
            {
                // Not allowed anonymous/logged-out user to attempt to change some other user's password
                if (!isAuthenticated)
                    throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(),
                             "Old Password or a ResetToken must be supplied for an unauthenticated user to change their own password.", UserPermission.AccountSettings);
                // Reached only by an authenticated caller with neither field set. The new password
                // is read from model.Password here, while the own-password path reads
                // model.NewPassword.
                ChangeByLoggedInUser(userId, model);
            }
        }

        private void ChangeByLoggedInUser(int userId, AccountPasswordModel model)
        {
            var principal = CymeVikPrincipal.Current;
            var userServices = ServiceLocator<Business.Services.IUserServices>.Instance;
            IList<CymeVikError> errors = null;
            using (var context = new SqlContext(true))
            {
                // Any user with USER_ADMIN permission or user who can perform SUBJECT_ADMIN on their subject's projects can change another user's password.
                // Therefore, need to verify the requester has permissions to change the other user's password.
                if (userId != principal.UserId)
                {
                    // A non-null result means the target account belongs to a subject. Rights are
                    // then judged by that subject's project and site instead of by customer.
                    var result = Business.Services.Locator.ServiceLocator<Business.Services.IUserServices>.Instance.GetSubjectIdFromUserId(userId, context);
                    if (result != null)
                    {
                        VerifyUserIsSubjectAdmin((int)result, principal.SecurityContext, context);
                    }
                    else
                    {
                        VerifyUserCanUpdatePassword(userId, principal.SecurityContext, context);
                    }
                }

                try
                {
                    // The caller's ID is passed apart from the target ID, so the service can tell
                    // an admin change from a change to one's own account. When userId equals the
                    // caller, no permission check runs above.
                    errors = userServices.ChangePassword(principal.UserId, userId, model.Password, context);
                }
                catch (Exception ex)
                {
                    context.HandleException(ex);
                }
            }
            // Errors returned by the service are raised only after the context is disposed, so
            // they reach the client as a Web API error list.
            if (errors != null && errors.Count > 0)
                throw new WebApiException(errors);
        }

        /// <summary>
        /// Validates parameters for changing one's own password. If the password reset token is valid, then multi-factor authentication is not required.
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="isAuthenticated"></param>
        /// <param name="model"></param>
        /// <param name="request"></param>
        private static void ChangeOwnPassword(int userId, bool isAuthenticated, AccountPasswordModel model, HttpRequestMessage request)
        {
            if (string.IsNullOrEmpty(model.OldPassword) && string.IsNullOrEmpty(model.AuthToken))
                throw new Exception("Old Password or a ResetToken must be supplied to change own password.");

            // Called even when AuthToken is empty, because an old password alone is enough to
            // reach this method. The result decides both whether the MFA step is skipped and which
            // ChangePassword overload runs.
            var isAuthTokenValid = AccountPasswordUtils.ValidateResetPasswordAuthToken(userId, model.AuthToken);

            IList<CymeVikError> errors = null;

            using (var context = new SqlContext(true))
            {
                // MFA is required unless the caller is logged in as this same account or has a valid reset token.
                // The logged-in owner of the account, or anyone with a valid token, goes straight to the change.
                if (!isAuthTokenValid && !(isAuthenticated && CymeVikPrincipal.Current != null && CymeVikPrincipal.Current.UserId == userId))
                {
                    // Runs before the change inside the same context, so a failed code stops the
                    // change from ever being attempted.
                    AccountPasswordUtils.ValidateMultiFactorAuthentication(userId, model.AuthenticationCode, RequestUtils.GetDeviceId(request), context);
                }

                try
                {
                    // If the Auth Token is supplied, then User IDs must match:
                    errors = isAuthTokenValid
                                 ? ServiceLocator<Business.Services.IUserServices>.Instance.ChangePassword(userId, userId, model.NewPassword, context)
                                 : ServiceLocator<Business.Services.IUserServices>.Instance.ChangePassword(userId, model.OldPassword, model.NewPassword, context);
                }
                catch (Exception ex)
                {
                    context.HandleException(ex);
                }
            }
            if (errors != null && errors.Any())
                throw new WebApiException(errors);
        }

        private void VerifyUserCanUpdatePassword(int userId, UserSecurityContext securityContext, SqlContext sqlContext)
        {
            // The first check passes when the UserAdmin role is tied to this user ID alone.
            // Failing that, access is decided by the target user's primary customer.
            if (securityContext.HasAnyAccess(globalAccess: false, siteAccess: false, projectAccess: false, userId: userId, requiredRoles: UserPermission.UserAdmin))
                return; // only checks current user, but also add verification based on customer below
            var user = Business.Services.Locator.ServiceLocator<Business.Services.IUserServices>.Instance.Get(userId, false, sqlContext);
            // A user with no primary customer is checked with customer ID 0. Only a global grant
            // can then satisfy the CustomerAdmin check.
            if (!securityContext.HasAnyAccess(globalAccess: true, siteAccess: true, projectAccess: true, customerId: user.PrimaryCustomerId ?? 0, siteId: 0, projectId: 0,
                requiredRoles: UserPermission.CustomerAdmin))
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(),
                    "no global permission nor permission in user's primary customer",
                    UserPermission.CustomerAdmin, UserPermission.UserAdmin);

        }

        private void VerifyUserIsSubjectAdmin(int subjectId, UserSecurityContext securityContext, SqlContext sqlContext)
        {
            var projectSites = Business.Services.Locator.ServiceLocator<Business.Services.ISubjectServices>.Instance.GetProjectSitesForSubjectId(subjectId, sqlContext);
            // It is enough to hold SubjectAdmin in any one of the subject's project and site
            // pairs. If the subject has no project sites, Any returns false and the request is
            // refused.
            if (!projectSites.Any(projectSite => securityContext.HasAnyAccess(
                globalAccess: false, siteAccess: true, projectAccess: true, requiredRoles: UserPermission.SubjectAdmin,
                siteId: projectSite.SiteId, projectId: projectSite.ProjectId)))
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "", UserPermission.SubjectAdmin);

        }
    }
}

using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Web.Http;
using CymeVik.Business.Projects;
using CymeVik.Business.Security;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Http;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using AccountModel = CymeVik.Web.Services.Controllers.Stxapi.Models.Accounts.AccountModel;
using HttpUtils = CymeVik.Common.Http.HttpUtils;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public partial class AccountsController : ApiController
    {
        /// <summary>
        /// Creates an account. The permission check runs inside the same transactional context as
        /// the insert, so a refusal means nothing is written.
        /// </summary>
        [System.Web.Http.Route("accounts")]
        [CymeVikAuthorize(Secure = false)]
        public NewEntityModel Post(AccountPostModel model)
        {
            var value = model.ToBusinessObject();

            using (var context = new SqlContext(true))
            {
                VerifyPostPermissions(model, context);

                try
                {
                    //Pass TRUE for parameter forceQueryUsername, since we need the current effective query username we're working with.
                    Business.Services.Locator.ServiceLocator<Business.Services.IUserServices>.Instance.Update(CymeVikPrincipal.Current.UserId, value, true, false,
                                                                 true, model.ProjectId, false, context);
                }
                catch (Exception ex)
                {
                    context.HandleException(ex);
                }
            }
            // UserId and LastUpdateDate are read from the business object after Update has run, so
            // they hold the values the save assigned.
            return new NewEntityModel(value.UserId, value.LastUpdateDate);
        }

        /// <summary>
        /// A user who has the UserAdmin permission in their primary customer can delete any account.
        /// A user who has the CustomerAdmin permission in their primary customer can delete accounts in their primary customer.
        /// A Subject Administrator can delete the account represented by their SubjectId.
        /// </summary>
        /// <param name="userId"></param>
        [System.Web.Http.Route("accounts/{userId:int}")]
        [CymeVikAuthorize(Secure = false)]
        public void Delete(int userId)
        {
            using (var context = new SqlContext())
            {
                // The permission check loads the user inside the same context as the delete that
                // follows.
                VerifyDeletePermission(userId, context);

                Business.Services.Locator.ServiceLocator<Business.Services.IUserServices>.Instance.Delete(userId, context);
            }
        }

        [System.Web.Http.Route("accounts/{userId:int}")]
        [CymeVikAuthorize(Secure = false)]
        public AccountModel Get(int userId)
        {
            using (var context = new SqlContext())
            {
                var user = Business.Services.Locator.ServiceLocator<Business.Services.IUserServices>.Instance.Get(userId, false, context);
                // The user is loaded first because the permission decision depends on the record's
                // own fields.
                VerifyGetPermission(user, context);
                return new AccountModel(user);
            }
        }

        #region Put
        /// <summary>
        /// Update an account.
        /// </summary>
        /// <remarks>
        /// This API can be used for unauthenticated users who are updating an unlocked account without any security issues.
        /// Ex. 1) New users who are not logged in but have an unlocked account, can change their firstname.
        /// Ex. 2) Subject users who have forgotten password, they are given a temp password, but not allowed to login (since this must be a 1-time restriction), but could
        /// change their phone number using this API. 
        /// </remarks>
        /// <param name="userId">Id of the user</param>
        /// <param name="model">AccountModel</param>
        /// <returns>The updated model.</returns>
        [System.Web.Http.Route("accounts/{userId:int}")]
        [CymeVikAuthorize(Secure = false)]
        public AccountModel Put(int userId, AccountModel model)
        {
            var userServices = Business.Services.Locator.ServiceLocator<Business.Services.IUserServices>.Instance;
            using (var context = new SqlContext(true))
            {
                // Check to make sure the User is authorized to change THIS user's account.
                var userBeingUpdated = userServices.Get(userId, false, context);
                // Permissions are judged against the stored account as it was before the update,
                // not against the values the caller submitted.
                VerifyPutPermissions(userBeingUpdated, model, context);

                // Find account from backend and overlay any changed fields over it, then validate the account's new field values.
                var updatedUser = model.ToBusinessObject(userId);
                try
                {
                    //Pass TRUE for parameter forceQueryUsername, since we need the current effective query username we're working with.
                    //SpecialFields flag says consider for generation session token, need to update LastUpdate date which does this
                    userServices.Update(CymeVikPrincipal.Current.UserId, updatedUser, true, model.ExpirePassword, true, null, false, context);
                    // LastUpdateDate is copied back so the returned model carries the version
                    // stamp the save produced.
                    model.LastUpdateDate = updatedUser.LastUpdateDate;
                    
                }
                catch (Exception ex)
                {
                    context.HandleException(ex);
                }
            }
            // Runs after the context is disposed, so cached login results for this user are
            // rebuilt from the updated account.
            CymeVikWebApiCache.Instance.ClearLoginResultCache(userId);
            return model;
        }
        #endregion

        #region Patch
        /// <summary>
        /// Patch Allowed Only: Unlock Account or Verify Email
        /// </summary>
        /// <remarks>
        /// Response:
        /// If the email was verified and the password is expired, then an authToken is returned in hyper text header as will be required for the next call to authenticate.
        /// 
        /// Note: session token is not returned, unlike post, because it cannot be found by user because the session token requires login ID, domain, and possibly tenant in the header when not logged in.
        /// </remarks>
        /// <param name="userId">Id of the user</param>
        /// <param name="model">AccountPatchModel</param>
        /// <returns>Http Response with the updated account.</returns>
        [System.Web.Http.Route("accounts/{userId:int}")]
        [CymeVikAuthorize(Secure = false, Validate = false, AuthorizeThread = false)]
        public HttpResponseMessage Patch(int userId, AccountPatchModel model)
        {
            // Only two changes are accepted: Locked set to false, or Verified set to true. A model
            // with both fields null is rejected. If both are set, Verified wins below.
            if (model.Locked != false && model.Verified != true)
            {
                throw new Exception("Unsupported patch: Only unlocking account or verifying email allowed");
            }

            var response = Request.CreateResponse();
            var userServices = Business.Services.Locator.ServiceLocator<Business.Services.IUserServices>.Instance;

            using (var context = new SqlContext())
            {
                // Either an authenticated caller with admin rights on this user, or a token of the
                // matching type for this same user, must pass before any change is made.
                AuthenticateRequestOrValidateAuthToken(userId, model, context);

                if (model.Verified == true)
                {
                    userServices.VerifyEmailAddress(userId, context);
                }
                else
                {
                    userServices.UnlockAccount(userId, context);
                }

                var user = userServices.Get(userId, false, context);

                // Upon changing from pending to verified, we need to add the authtoken from pwd change
                // Note: Session token is not returned, unlike in Post, because it cannot be found by user, since requires both login ID and domain AND possibly tenant 
                if (model.Verified == true)
                {
                    // Only an e-mail verification can hand back a change-password token. Unlocking
                    // never does.
                    AddChangePasswordAuthTokenToHeaderIfNeeded(response, user);
                }

                response.Content = HttpUtils.GetContent(Request, new AccountModel(user));

                return response;
            }
        }
        #endregion

        private static void AddChangePasswordAuthTokenToHeaderIfNeeded(HttpResponseMessage response, User user)
        {
            // Without a primary customer there are no password rules to apply, so no token is
            // issued.
            if (user.PrimaryCustomerId is null) return;

            // If account's settings says password can be expired, check if it is expired.
            var customerValue = Business.Services.Locator.ServiceLocator<Business.Services.ICacheServices>.Instance.GetCustomerValue((int)user.PrimaryCustomerId);
            // The customer's rules are combined before the expiry test is run against the last
            // password change date.
            var effectiveRules = PasswordRules.Aggregate(new[] { customerValue.PasswordRules });
            var validator = new PasswordValidator(new[] { effectiveRules });
            var expire = validator.IsPasswordExpired(user.LastPasswordChangeDate);
            if (expire)
            {
                // Session would never work because no login ID and domain was provided, so return new password auth token in Response's HTTP Header so can change password
                var expiringToken = new ExpiringSecurityToken(user.UserId, SecurityTokenType.ChangePassword, DateTime.Now.AddMinutes(30));
                // The token goes in a response header because an anonymous caller has no session
                // that could carry it.
                response.Headers.Add("WWW-Authenticate", expiringToken.Token);
            }
        }

        private void AuthenticateRequestOrValidateAuthToken(int userId, AccountPatchModel model, SqlContext context)
        {
            if (String.IsNullOrEmpty(model.AuthToken))
            {
                // Make sure user is authenticated on API request and has authorization to content requested.
                if (!WebApiUtils.Authenticate(Request))
                {
                    throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "Could not Authenticate user nor was Auth Token provided", UserPermission.AccountSettings);
                }
                VerifyPatchPermissionsForNoAuthToken(userId, context);
            }
            else
            {
                // The token type follows the requested action. An unlock token therefore cannot be
                // used to verify an e-mail address, nor the other way round.
                var tokenType = model.Verified == true ? SecurityTokenType.VerifyEmail : SecurityTokenType.UnlockAccount;
                var token = new ExpiringSecurityToken(model.AuthToken, tokenType);
                if (!token.Valid)
                {
                    throw new Exception("Patch called with invalid parameters. Perhaps only part of the link was used.");
                }
                // Stops a valid token issued for one account from being applied to another account
                // in the URL.
                if (userId != token.UserId)
                {
                    throw new Exception("Security token user ID does not match user ID on URL");
                }
            }
        }

        private void VerifyCurrentPrincipalIsSubjectAdmin(int subjectId, SqlContext sqlContext)
        {
            var projectSites = Business.Services.Locator.ServiceLocator<Business.Services.ISubjectServices>.Instance.GetProjectSitesForSubjectId(subjectId, sqlContext);
            var securityContext = CymeVikPrincipal.Current.SecurityContext;
            // Holding SubjectAdmin at any one of the subject's project sites is enough. A subject
            // with no project sites is always refused.
            if (!projectSites.Any(projectSite => securityContext.HasAnyAccess(
                globalAccess: false, siteAccess: true, projectAccess: true, requiredRoles: UserPermission.SubjectAdmin,
                siteId: projectSite.SiteId, projectId: projectSite.ProjectId)))
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "", UserPermission.SubjectAdmin);

        }

        private void VerifyCurrentPrincipalIsSubjectAdminWithPostData(int projectId, int subjectId, SqlContext sqlContext)
        {
            // A null site means the subject is not enrolled in the given project. That is reported
            // as "not found" rather than as a refusal.
            var siteId = Business.Services.Locator.ServiceLocator<Business.Services.IProjectSubjectServices>.Instance.GetSiteId(projectId, subjectId, sqlContext);
            if (siteId == null)
                throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError("Project/Subject"));
            if (!CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(
                globalAccess: false, siteAccess: true, projectAccess: true, requiredRoles: UserPermission.SubjectAdmin,
                siteId: siteId.Value, projectId: projectId))
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "", UserPermission.SubjectAdmin);

        }
        /// <summary>
        /// Subject accounts are judged by project and site rights. Every other account is judged by
        /// rights in its primary customer, where customer ID 0 is used when none is set.
        /// </summary>
        private void VerifyDeletePermission(int userId, SqlContext sqlContext)
        {
            var user = CymeVik.Business.Services.Locator.ServiceLocator<CymeVik.Business.Services.IUserServices>.Instance.Get(userId, false, sqlContext);
            if (user.SubjectId.HasValue)
            {
                VerifyCurrentPrincipalIsSubjectAdmin((int)user.SubjectId, sqlContext);
            }
            else
            {
                if (!CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(
                    globalAccess: true, siteAccess: false, projectAccess: false, customerId: user.PrimaryCustomerId ?? 0, siteId: 0, projectId: 0,
                        requiredRoles: new[] { UserPermission.CustomerAdmin, UserPermission.UserAdmin }))
                    throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "Does not have required role in user's primary customer", UserPermission.CustomerAdmin, UserPermission.UserAdmin);
            }
        }


        private void VerifyPatchPermissionsForNoAuthToken(int userId, SqlContext sqlContext)
        {
            var user = CymeVik.Business.Services.Locator.ServiceLocator<CymeVik.Business.Services.IUserServices>.Instance.Get(userId, false, sqlContext);
            if (user.SubjectId.HasValue)
            {
                VerifyCurrentPrincipalIsSubjectAdmin((int)user.SubjectId, sqlContext);
            }
            else
            {
                var principal = CymeVikPrincipal.Current;
                // The check by user ID is tried first. The customer-level CustomerAdmin check runs
                // only when that first check fails.
                if (!principal.SecurityContext.HasAnyAccess(
                    globalAccess: false, siteAccess: false, projectAccess: false, requiredRoles: UserPermission.UserAdmin, customerId: null, siteId: null, projectId: null, userId: user.UserId))
                    if (!principal.SecurityContext.HasAnyAccess(
                        globalAccess: true, siteAccess: false, projectAccess: false, customerId: user.PrimaryCustomerId ?? 0, siteId: 0, projectId: 0,
                            requiredRoles: UserPermission.CustomerAdmin))
                        throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "Does not have required role in user's primary customer", UserPermission.CustomerAdmin, UserPermission.UserAdmin);
            }
        }

        private void VerifyPostPermissions(AccountPostModel model, SqlContext sqlContext)
        {
            if (model.SubjectId != null)
            {
                if (model.ProjectId == null)
                    throw new Exception("Must provide Project ID when posting an account for a Subject");
                // Subject accounts can never be service accounts or carry a session timeout. This
                // is enforced before any rights check is made.
                if (model.ServiceAccount || model.SessionTimeoutMinutes != null)
                    throw new Exception("Subject account cannot have SessionTimeoutMinutes or be a ServiceAccount");
                VerifyCurrentPrincipalIsSubjectAdminWithPostData((int)model.ProjectId, (int)model.SubjectId, sqlContext);
            }
            else
            {
                //Only check for SystemAdministrator role if Token or Session ops are being set.  Could be moved to Business services, eventually.
                var principal = CymeVikPrincipal.Current;
                // Setting either of these fields also requires SystemAdministration, on top of the
                // customer check below.
                if (model.ServiceAccount || model.SessionTimeoutMinutes != null)
                {
                    if (!principal.SecurityContext.HasAnyAccess(globalAccess: false, siteAccess: false, projectAccess: false, requiredRoles: UserPermission.SystemAdministration))
                        throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "role to set SessionTimeoutMinutes or ServiceAccount", UserPermission.SystemAdministration);
                }

                // Unlike the other checks, this passes PrimaryCustomerId from the model as given,
                // with no 0 fallback, and passes no site or project.
                if (!principal.SecurityContext.HasAnyAccess(
                    globalAccess: true, siteAccess: false, projectAccess: false, customerId: model.PrimaryCustomerId,
                        requiredRoles: new[] { UserPermission.CustomerAdmin, UserPermission.UserAdmin }))
                    throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "", UserPermission.CustomerAdmin, UserPermission.UserAdmin);
            }
        }
    }
}

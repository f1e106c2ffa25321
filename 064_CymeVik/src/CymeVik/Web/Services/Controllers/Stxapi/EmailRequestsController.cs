/*
 * Web API endpoints that send account emails: forgot password, forgot username, unlock account,
 * email-address verification and welcome messages. The three anonymous endpoints check one request
 * field, look up the project in the cache only when the given ID belongs to a persisted entity,
 * and call the email service with a null portal. The username verification endpoint loads the user
 * and checks the caller's authority only when the request is authenticated. The subject endpoints
 * validate the subject's account through GetSubject, then get the portal for the subject's site
 * and the project before sending.
 */
using System;
using System.Web.Http;

using CymeVik.Business.Reports;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using Locator = CymeVik.Business.Services.Locator;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class EmailRequestsController : ApiController
    {
        [CymeVikAuthorize(new UserPermission[] { }, AuthorizeThread = false, Secure = false, Validate = false)]
        [Route("emailRequests/forgotPassword")]
        public void PostForgotPassword(EmailRequestModel model)
        {
            // A null or empty username stops the request with a plain Exception, not a
            // WebApiException, before any service is called.
            if (string.IsNullOrEmpty(model.Username))
            {
                throw new Exception("A value for username must be specified");
            }
            // An absent ProjectId, or one that is not for a persisted entity, leaves project null,
            // so the email is sent with no project context.
            ProjectValue project = model.ProjectId.HasValue && EntityIdManager.IsIdForPersistedEntity(model.ProjectId.Value)
                ? Locator.ServiceLocator<Business.Services.ICacheServices>.Instance.GetProjectValue(model.ProjectId.Value)
                : null;
            Locator.ServiceLocator<Business.Services.IEmailServices>.Instance.SendForgotPasswordEmail(project, null, model.Username);
        }

        [CymeVikAuthorize(new UserPermission[] { }, AuthorizeThread = false, Secure = false, Validate = false)]
        [Route("emailRequests/forgotUsername")]
        public void PostForgotUsername(EmailRequestModel model)
        {
            // This endpoint checks EmailAddress, while the username-based endpoints check
            // Username.
            if (string.IsNullOrEmpty(model.EmailAddress))
            {
                throw new Exception("A value for emailAddress must be specified");
            }
            ProjectValue project = model.ProjectId.HasValue && EntityIdManager.IsIdForPersistedEntity(model.ProjectId.Value)
                ? Locator.ServiceLocator<Business.Services.ICacheServices>.Instance.GetProjectValue(model.ProjectId.Value)
                : null;
            Locator.ServiceLocator<Business.Services.IEmailServices>.Instance.SendForgotUsernameEmail(project, null, model.EmailAddress);
        }

        [CymeVikAuthorize(new UserPermission[] { }, AuthorizeThread = false, Secure = false, Validate = false)]
        [Route("emailRequests/unlockAccount")]
        public void PostUnlockAccount(EmailRequestModel model)
        {
            if (string.IsNullOrEmpty(model.Username))
            {
                throw new Exception("A value for username must be specified");
            }
            ProjectValue project = model.ProjectId.HasValue && EntityIdManager.IsIdForPersistedEntity(model.ProjectId.Value)
                ? Locator.ServiceLocator<Business.Services.ICacheServices>.Instance.GetProjectValue(model.ProjectId.Value)
                : null;
            Locator.ServiceLocator<Business.Services.IEmailServices>.Instance.SendUnlockAccountEmail(project, null, model.Username);
        }

        /// <summary>
        /// Validate is not turned off here, unlike on the three endpoints above.
        /// </summary>
        [CymeVikAuthorize(new UserPermission[] { }, Secure = false, AuthorizeThread = false)]
        [Route("users/{username}/emailRequests/verification")]
        public void PostVerification(string username, EmailRequestModel model)
        {
            // Validate - although this call is not secure, the data has not "yet" been transported over a 
            // secure connection. Therefore, modifing the data will not redirect it to some other location.
            var user = Locator.ServiceLocator<Business.Services.IUserServices>.Instance.Get(username, false, false, false);
            // The user lookup happens before the authority check, so an unknown username gives
            // KeyNotFound whether or not the caller is authenticated.
            if (user == null)
            {
                throw new WebApiException(ErrorDefinition.General.KeyNotFound.ToError("Username: " + username));
            }

            // Make sure that this user has permission
            VerifyAuthorityToSendVerificationEmail(user);

            // The username comes from the route, so the body model can be null here; this is why
            // this endpoint checks model for null and the others do not.
            ProjectValue project = model != null && model.ProjectId.HasValue && EntityIdManager.IsIdForPersistedEntity(model.ProjectId.Value)
                ? Locator.ServiceLocator<Business.Services.ICacheServices>.Instance.GetProjectValue(model.ProjectId.Value)
                : null;
            Locator.ServiceLocator<Business.Services.IEmailServices>.Instance.SendEmailAddressVerificationEmail(project, null, user, null);
        }

        [CymeVikAuthorize(new[] { UserPermission.SubjectManager })]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/emailRequests/verification")]
        public void PostVerification(int customerId, int projectId, int subjectId)
        {
            // GetSubject runs first, so a subject with no usable account fails before the
            // project-subject, portal and project lookups.
            var subject = GetSubject(subjectId);
            var projectSubject = Locator.ServiceLocator<Business.Services.IProjectSubjectServices>.Instance.Get(null, customerId, projectId, subjectId, false, false, null);
            // The project-subject's SiteId decides which portal is passed to the email service.
            var portal = Locator.ServiceLocator<Business.Services.IPortalServices>.Instance.GetPortalForSiteOrDefault(projectId, projectSubject.SiteId, null);
            var project = Locator.ServiceLocator<Business.Services.ICacheServices>.Instance.GetProjectValue(projectId);
            Locator.ServiceLocator<Business.Services.IEmailServices>.Instance.SendEmailAddressVerificationEmail(project, portal, subject.User, null);
        }

        [CymeVikAuthorize(new[] { UserPermission.SubjectManager })]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/emailRequests/welcome")]
        public void PostWelcome(int customerId, int projectId, int subjectId)
        {
            var subject = GetSubject(subjectId);
            var projectSubject = Locator.ServiceLocator<Business.Services.IProjectSubjectServices>.Instance.Get(null, customerId, projectId, subjectId, false, false, null);
            var portal = Locator.ServiceLocator<Business.Services.IPortalServices>.Instance.GetPortalForSiteOrDefault(projectId, projectSubject.SiteId, null);
            var project = Locator.ServiceLocator<Business.Services.ICacheServices>.Instance.GetProjectValue(projectId);
            // The welcome message gets both the subject and its user, while verification gets only
            // the user.
            Locator.ServiceLocator<Business.Services.IEmailServices>.Instance.SendWelcomeMessage(project, portal, subject, subject.User, null);
        }

        /// <summary>
        /// The checks run in order: the subject has a user, the user is active, and the user has an
        /// email address. Each failure raises its own error with the subject's ReferenceId.
        /// </summary>
        private static Business.SubjectsNS.Subject GetSubject(int subjectId)
        {
            var subject = Locator.ServiceLocator<Business.Services.ISubjectServices>.Instance.GetSubject(subjectId, true, null);
            if (subject.User == null)
            {
                throw new WebApiException(ErrorDefinition.EmailRequest.SubjectWithNoUserAccount.ToError(subject.ReferenceId));
            }
            if (!subject.User.IsActive)
            {
                throw new WebApiException(ErrorDefinition.EmailRequest.UserAccountIsInactive.ToError(subject.ReferenceId));
            }
            if (string.IsNullOrEmpty(subject.User.EmailAddress))
            {
                throw new WebApiException(ErrorDefinition.EmailRequest.UserAccountWithNoEmailAddress.ToError(subject.ReferenceId));
            }

            return subject;
        }

        /// <summary>
        /// Authority is tried in three tiers, and the first match wins: UserManager or SystemSetup
        /// access for the user's ID, then CustomerManager on the user's primary customer, then
        /// CustomerManager on any customer returned for that user. For example, a caller who is
        /// CustomerManager only for one of the user's other customers passes at the third tier.
        /// </summary>
        private void VerifyAuthorityToSendVerificationEmail(Business.Security.User user)
        {
            // If this is not an authenticated Api call, then we don't need to verify authority
            if (!WebApiUtils.Authenticate(Request))
            {
                // An unauthenticated call skips every permission check and goes on to send the
                // email.
                return;
            }

            var context = CymeVikPrincipal.Current.SecurityContext;
            if (!context.HasAnyAccess(false, false, false, null, user.UserId, null, null, null, UserPermission.UserManager, UserPermission.SystemSetup))
            {
                if (!context.HasAnyAccess(true, false, false, user.PrimaryCustomerId, null, null, null, null, UserPermission.CustomerManager))
                {
                    bool found = false;
                    // The customer loop only runs when the first two tiers fail. It stops at the
                    // first customer the caller manages.
                    foreach (var customer in Locator.ServiceLocator<Business.Services.ICustomerServices>.Instance.GetCustomers(user.UserId, null))
                    {
                        if (context.HasAnyAccess(true, false, false, customer.EntityId, null, null, null, null, UserPermission.CustomerManager))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        // The exception is thrown only when no tier grants access, and it names
                        // the SystemAdministration and SystemSetup roles.
                        throw new NotAuthorizedException(
                            new[] { UserRole.SystemAdministration, UserRole.SystemSetup });
                    }
                }
            }
        }
    }
}

/*
 * Handles a POST to "registrations" that either creates a subject with a default user or updates
 * an existing user. The authorization attribute lists no permissions and turns off securing,
 * thread authorization and validation. Post first loads the project from the cache service and
 * requires registration to be enabled on it, then the project's AnonymousDataEntry flag picks the
 * path. Creating needs a SiteId and sends a welcome email and an email-verification email within
 * the same SqlContext. Updating needs an unexpired, valid single sign-on token whose user holds
 * the SSO sponsor staff role on the project.
 */
using System;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Data.Facade;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class RegistrationsController : ApiController
    {
        #region HTTP Methods

        /// <summary>
        ///     Creates a new Subject with User or updates an existing user.  It depends on the Project.AnonymousDataEntry
        ///     property whether or not a new user is created or the existing user is updated.  If the Project.AnonymousDataEntry
        ///     is true the AuthToken is required to update the user.
        /// </summary>
        /// <param name="model">The model</param>
        [CymeVikAuthorize(new UserPermission[] { }, Secure = false, AuthorizeThread = false, Validate = false)]
        [Route("registrations")]
        public void Post(RegistrationModel model)
        {
            // Runs before either branch, so an unknown project or one with Registration off is
            // rejected before any user or subject is touched.
            ProjectValue project = ValidateRegistrationEnabledOnProject(model.ProjectId);
            // On anonymous data entry projects no user is created here; only the user behind the
            // AuthToken is changed.
            if (project.AnonymousDataEntry)
                UpdateExistingUser(model);
            else
                CreateNewSubjectAndUser(model, project);
        }

        #endregion

        #region Private Methods

        private static void CreateNewSubjectAndUser(RegistrationModel model, ProjectValue project)
        {
            // SiteId is nullable, so this check must come before the cast below, which would throw
            // on null.
            if (model.SiteId == null)
                throw new WebApiException(new[] { ErrorDefinition.General.RequiredParameterMissing.ToError("SiteId") });
            var emailServices = ServiceLocator<IEmailServices>.Instance;
            var subjectServices = ServiceLocator<ISubjectServices>.Instance;
            var siteId = (int) model.SiteId;
            using (var context = new SqlContext())
            {
                try
                {
                    // The steps run in order on one context: create the subject and its default
                    // user under the project's customer, copy model data onto them, save and add
                    // the subject to the site and project, then email with a null Portal.
                    var subject = subjectServices.CreateWithDefaultUser(project.CustomerId, context);
                    model.PopulateBusinessObject(subject.User);
                    model.PopulateNameInformation(project.IsSubjectNameShown, subject);
                    SubjectFacade.UpdateSubjectWithUserAndAddToProject(context, subject, siteId, project);
                    emailServices.SendWelcomeMessage(project.ProjectId, (Portal) null, subject, subject.User, context);
                    emailServices.SendEmailAddressVerificationEmail((Portal) null, subject.User, context);
                }
                catch (Exception ex)
                {
                    // Any exception from the steps above, including one from the email sends, is
                    // passed to the context's handler.
                    context.HandleException(ex);
                }
            }
        }

        private static void UpdateExistingUser(RegistrationModel model)
        {
            if (string.IsNullOrEmpty(model.AuthToken))
                throw new WebApiException(new[] { ErrorDefinition.General.RequiredParameterMissing.ToError("AuthToken") });
            var tokenData = new ExpiringSecurityToken(model.AuthToken, SecurityTokenType.SingleSignOn);
            // Expiry is checked before validity, so a token that is both expired and invalid
            // reports ExpiredToken.
            if (tokenData.Timeout < DateTime.Now)
                throw new WebApiException(new[] { ErrorDefinition.Legacy.ExpiredToken.ToError() });
            if (!tokenData.Valid)
                throw new WebApiException(new[] { ErrorDefinition.Legacy.InvalidToken.ToError() });
            var userServices = ServiceLocator<IUserServices>.Instance;
            using (var context = new SqlContext())
            {
                // The role check sits outside the try, so NotAuthorizedException is not passed to
                // context.HandleException.
                var user = userServices.Get(tokenData.UserId, true, context);
                //Validate that the user is an SSO Sponsor Staff User
                if (!user.RoleAssignments.Any(r => r.ProjectId == model.ProjectId && r.RoleType == RoleType.SSOSpnStaffUser))
                    throw new NotAuthorizedException(UserRole.Subject);
                // Model data is copied onto the user before the password change, but it is only
                // saved by the Update call after the change succeeds.
                model.PopulateBusinessObject(user, tokenData.UserId);
                try
                {
                    var errors = userServices.ChangePassword(tokenData.UserId, tokenData.UserId, model.Password, context);
                    // Password rule errors become a WebApiException inside the try, so they also
                    // reach context.HandleException and Update is skipped.
                    if (errors != null && errors.Any())
                        throw new WebApiException(errors);
                    userServices.Update(tokenData.UserId, user, true, false, true, model.ProjectId, context: context);
                }
                catch (Exception ex)
                {
                    context.HandleException(ex);
                }
            }
        }

        private static ProjectValue ValidateRegistrationEnabledOnProject(int projectId)
        {
            ProjectValue project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
            // A null project from the cache means the id is unknown; the error message then reads,
            // for example, "ProjectId: 42".
            if (project == null)
            {
                var message = string.Format($"ProjectId: {projectId}");
                throw new WebApiException(ErrorDefinition.General.CompositeKeyValidationError.ToError(message, "Project"));
            }
            // A project that exists but has Registration off is rejected here and never reaches
            // either branch.
            if (!project.Registration)
                throw new WebApiException(ErrorDefinition.Legacy.PortalAccountCreationNotAllowed.ToError());
            return project;
        }

        #endregion
    }
}

/*
 * Sends account-related emails for a portal whose id comes from the route. This method checks no
 * authentication before dispatching password reset, username reminder, account unlock and email
 * verification requests. Every other email type first requires WebApiUtils.Authenticate to
 * succeed. A welcome message then also needs ProjectAdmin-level access to the portal's project.
 * Each branch hands the portal and the looked-up user or subject to IEmailServices.
 */
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.Services.Controllers.Api
{
    /// <summary>
    /// API controller supporting requests to the email service.
    /// </summary>
    [RouteBase("api")]
    public class ApiEmailRequestsController : System.Web.Http.ApiController
    {
        [CymeVikAuthorize(false, false, new UserRole[] { })]
        [System.Web.Http.Route("portals/{portalId:int}/emailrequests")]
        public void Post(ApiEmailRequestModel model)
        {
            // The portal id is read from the route data rather than a method parameter; the int
            // route constraint means the value converts.
            Portal portal = CymeVikWebApiCache.Instance.GetPortal(System.Convert.ToInt32(this.ControllerContext.RouteData.Values["portalId"]));

            switch (model.EmailType)
            {
                case ApiEmailTypeModel.ForgotPassword:
                    ServiceLocator<IEmailServices>.Instance.SendForgotPasswordEmail(portal, model.Username);
                    break;

                case ApiEmailTypeModel.ForgotUsername:
                    ServiceLocator<IEmailServices>.Instance.SendForgotUsernameEmail(portal, model.EmailAddress);
                    break;

                case ApiEmailTypeModel.UnlockAccount:
                    ServiceLocator<IEmailServices>.Instance.SendUnlockAccountEmail(portal, model.Username);
                    break;
                case ApiEmailTypeModel.EmailAddressVerification:

                    var user = ServiceLocator<IUserServices>.Instance.Get(model.Username);
                    // Only an existing, active user with a non-empty email address gets a
                    // verification email; otherwise the request still completes without error.
                    if (user != null && user.IsActive && !string.IsNullOrEmpty(user.EmailAddress))
                    {
                        // A user without a subject id is sent the email with a null subject;
                        // otherwise that user's subject is loaded first.
                        var subject = user.SubjectId == null ? null : ServiceLocator<ISubjectServices>.Instance.GetSubject(user.UserId, user.SubjectId.Value, false, false);
                        ServiceLocator<IEmailServices>.Instance.SendEmailAddressVerificationEmail(portal, user, subject);
                    }
                    break;

                default:

                    //All other types require an authenticated user...
                    if (!WebApiUtils.Authenticate(this.Request))
                    {
                        throw new WebApiException(CymeVik.Common.Core.Errors.ErrorDefinition.Legacy.Unauthorized.ToError());
                    }

                    var context = CymeVikPrincipal.Current.SecurityContext;
                    switch (model.EmailType)
                    {
                        case ApiEmailTypeModel.Welcome:

                            //If they are a site user, site and project are required. If they are an admin, it's enough to have project...
                            if (portal == null || !context.HasAnyAccess(context.CustomerId, context.UserId, portal.ProjectId, null, context.SubjectId, new UserRole[] { UserRole.ProjectAdmin }))
                            {
                                // Authorization fails when the route's portal is not found in the
                                // cache or the caller lacks ProjectAdmin access to the portal's
                                // project for its own customer, user and subject.
                                throw new WebApiException(CymeVik.Common.Core.Errors.ErrorDefinition.Legacy.Unauthorized.ToError());
                            }

                            // The subject is the caller's own, taken from the security context
                            // rather than from the request model.
                            var subjectObj = ServiceLocator<ISubjectServices>.Instance.GetSubject(customerId : -1, subjectId: context.SubjectId.Value, getSecurityInfo: true);
                            ServiceLocator<IEmailServices>.Instance.SendWelcomeMessage(portal.ProjectId, portal, subjectObj, subjectObj.User);
                            break;
                    }

                    break;
            }
        }
    }
}

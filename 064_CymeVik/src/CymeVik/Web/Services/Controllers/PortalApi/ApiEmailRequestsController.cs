/*
 * Sends account emails for a portal. Forgot password, forgot username, unlock account and email
 * verification need no login; every other type requires an authenticated caller. The portal comes
 * from the route's portalId and its project from the cache, and both go to the email service as
 * they are, even when null. Of the types that require authentication, only Welcome sends anything,
 * and only after a subject portal access check.
 */
#region Namespaces

using System;
using CymeVik.Business.Core;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.UserNS;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using System.Web.Http;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;
using CymeVik.Web.Services.Controllers.Api.Models;
using ApiEmailRequestModel = CymeVik.Web.Services.Controllers.PortalApi.Models.ApiEmailRequestModel;


#endregion Namespaces

namespace CymeVik.Web.Services.Controllers.PortalApi
{
	[RouteBase("api")]
	public class ApiEmailRequestsController : ApiController
	{
		// POST: portals/{portalId}/emailrequests
		[CymeVikAuthorize(AuthorizeThread = false, Secure = false, Validate = false)]
		[Route("portals/{portalId:int}/emailrequests")]
		public void Post(ApiEmailRequestModel model)
		{
			// The portal is the one named by the route's portal id.
			Portal portal = CymeVikWebApiCache.Instance.GetPortal(System.Convert.ToInt32(this.ControllerContext.RouteData.Values["portalId"]));
			// When no portal is found the project stays null instead of dereferencing a null
			// portal.
			var project = portal == null ? null : ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);

			switch (model.EmailType)
			{
				case ApiEmailTypeModel.ForgotPassword:
					ServiceLocator<IEmailServices>.Instance.SendForgotPasswordEmail(project, portal, model.Username);
					return;

				case ApiEmailTypeModel.ForgotUsername:
					ServiceLocator<IEmailServices>.Instance.SendForgotUsernameEmail(project, portal, model.EmailAddress);
					return;

				case ApiEmailTypeModel.UnlockAccount:
					ServiceLocator<IEmailServices>.Instance.SendUnlockAccountEmail(project, portal, model.Username);
					return;

				case ApiEmailTypeModel.EmailAddressVerification:
					var u = ServiceLocator<IUserServices>.Instance.Get(model.Username);
					// Only an active user with an email address is sent a verification email; an
					// unknown or inactive user gets no email, yet the request still returns
					// normally.
					if (u != null && u.IsActive && !String.IsNullOrEmpty(u.EmailAddress))
					{
						// This decides whether to show the subject's names in the email, so don't overwrite u.IsSubjectNameShown
						if (u.SubjectId != null)
						{
							var subject = ServiceLocator<ISubjectServices>.Instance.GetSubject(u.SubjectId.Value);
							// The subject's names overwrite the name fields on this in-memory user
							// so that the email shows them.
							u.FirstName = subject.FirstName;
							u.MiddleInitial = subject.MiddleInitial;
							u.LastName = subject.LastName;
						}
						ServiceLocator<IEmailServices>.Instance.SendEmailAddressVerificationEmail(project, portal, u);
					}
					return;

				// Welcome and any other type not listed above land here.
				default:
					// All other requests require authentication
					if (!WebApiUtils.Authenticate(Request))
						throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());

					UserSecurityContext securityContext = CymeVikPrincipal.Current.SecurityContext;

					if (model.EmailType == ApiEmailTypeModel.Welcome)
					{
						// Welcome needs a portal and SubjectPortalAccess on the portal's project
						// for the caller's own subject.
						if (portal == null || !securityContext.HasAnyAccess(true, true, false, CymeVikPrincipal.Current.Session.CustomerId, securityContext.UserId, portal.ProjectId, null, securityContext.SubjectId,
														new UserPermission[] { UserPermission.SubjectPortalAccess }))
							throw new WebApiException(ErrorDefinition.Legacy.Unauthorized.ToError());

						// The subject is loaded with getDetails set, and its User becomes the
						// recipient below.
						var subject = ServiceLocator<ISubjectServices>.Instance.GetSubject(customerId:-1, subjectId: securityContext.SubjectId.Value, getDetails:true);
						ServiceLocator<IEmailServices>.Instance.SendWelcomeMessage(project, portal, subject, subject.User);
					}
					// Authenticated types other than Welcome return without sending anything.
					return;
			}
		}
	}
}

/*
 * Handles anonymous requests to send account emails to a user. The portal is looked up first and
 * handed to each email service call. Forgot-password, forgot-username, unlock-account and
 * address-verification requests run without signing in. Every other type first has to pass an
 * authentication check on the request; of those, only Welcome sends anything.
 */
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using UserRole = CymeVik.Common.Core.Enums.UserRole;
using CymeVik.Web.Services.Controllers.Api.Models;
using EmailTypeModel = CymeVik.Web.Services.Controllers.Api.Models.EmailTypeModel;

namespace CymeVik.Web.Services.Controllers
{
	public class EmailRequestsController : ApiController
	{
		[CymeVik.Web.Services.Core.CymeVikAuthorize(false, false)]
		public void Post(EmailRequestModel model)
		{
			// Portal stays null when no PortalId is sent; Welcome needs one and is refused without it.
			var portal = model.PortalId != null ? CymeVikWebApiCache.Instance.GetPortal(model.PortalId.Value) : null;

			// The four cases before default send without any authentication check inside this
			// method; only the default branch checks the request.
			switch (model.EmailType)
			{
				case EmailTypeModel.ForgotPassword:
					ServiceLocator<IEmailServices>.Instance.SendForgotPasswordEmail(portal, model.Username);
					break;

				case EmailTypeModel.ForgotUsername:
					ServiceLocator<IEmailServices>.Instance.SendForgotUsernameEmail(portal, model.EmailAddress);
					break;

				case EmailTypeModel.UnlockAccount:
					ServiceLocator<IEmailServices>.Instance.SendUnlockAccountEmail(portal, model.Username);
					break;

				case EmailTypeModel.EmailAddressVerification:
					// An unknown, inactive or email-less user gets no email, and the request still
					// returns normally with no error.
					var user = ServiceLocator<IUserServices>.Instance.Get(model.Username);
					if (user != null && user.IsActive && !string.IsNullOrEmpty(user.EmailAddress))
					{
						// The subject is only loaded when the user is linked to one; otherwise the
						// email is sent with a null subject.
						var subject = user.SubjectId != null ? ServiceLocator<ISubjectServices>.Instance.GetSubject(user.UserId, user.SubjectId.Value, false) : null;
						ServiceLocator<IEmailServices>.Instance.SendEmailAddressVerificationEmail(portal, user, subject);
					}
					break;

				default:
					// Any email type not listed above must pass this check, or the request fails
					// with Unauthorized before the inner switch runs.
					if (!WebApiUtils.Authenticate(Request))
						throw new WebApiException(WebApiErrorCode.Unauthorized);

					var principal = CymeVikPrincipal.Current; var context = principal.SecurityContext;
					// Welcome is the only type handled here; any other type that passes
					// authentication falls through and sends nothing.
					switch (model.EmailType)
					{
						case EmailTypeModel.Welcome:
							// Both a portal and SubjectAccounts access to its project are
							// required; SubjectId.Value then needs the signed-in context to carry
							// a subject.
							if (portal == null || !context.HasAnyAccess(context.CustomerId, context.UserId, portal.ProjectId, null, context.SubjectId, UserRole.SubjectAccounts))
								throw new WebApiException(WebApiErrorCode.Unauthorized);
							var subj = ServiceLocator<ISubjectServices>.Instance.GetSubject(-1, context.SubjectId.Value, true);
							ServiceLocator<IEmailServices>.Instance.SendWelcomeMessage(portal.ProjectId, portal, subj);
							break;
					}
					break;
			}
		}
	}
}

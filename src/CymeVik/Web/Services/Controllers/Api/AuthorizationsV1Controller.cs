/*
 * Handles sign-in and sign-out over the v1 API by delegating to SecurityUtils, which writes onto a
 * fresh response message. Delete logs out and returns that message as is; Post first checks
 * whether the application is locked, then logs in with the posted credentials and returns a token
 * derived from the new session id.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Core.Utils;
using CymeVik.Web.UI.Security;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Common.Http;
using CymeVik.Web.UI.Utils;
using HttpUtils = CymeVik.Common.Http.HttpUtils;
using CymeVik.Business.Security;

namespace CymeVik.Web.Services.Controllers.Api
{
	[RouteBase("api/v1")]
	public class AuthorizationsV1Controller : ApiController
	{
		[CymeVikAuthorize(Secure = false, AuthorizeThread = true, Validate = false)]
		[Route("authorizations")]
		public HttpResponseMessage Delete()
		{
			HttpResponseMessage httpResponseMessage = new HttpResponseMessage();

            SecurityUtils.Logout(Request, httpResponseMessage);

			return httpResponseMessage;
		}

		[CymeVikAuthorize(Secure = false, AuthorizeThread = false, Validate = false)]
		[Route("authorizations")]
		public HttpResponseMessage Post(AuthorizationPostModel model)
		{
			// This check runs before Login, so if it throws for a locked application, no
			// credentials are checked and no session is created.
			SystemUtils.ThrowIfApplicationLocked();

			HttpResponseMessage httpResponseMessage = new HttpResponseMessage();

			LoginAttempt loginResult = SecurityUtils.Login(Request, httpResponseMessage, model.Username, model.Password, 
                model.AuthenticationCode, model.RememberDevice, model.ReferenceId, model.ProjectId);

			AuthorizationModel authorizationModel = new AuthorizationModel(WebApiUtils.GetAuthorizationToken(loginResult.Session.SessionId));

			httpResponseMessage.Content = HttpUtils.GetContent(Request, authorizationModel);

			return httpResponseMessage;
		}
	}
}

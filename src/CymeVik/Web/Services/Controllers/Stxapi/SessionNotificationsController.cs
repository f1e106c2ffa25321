namespace CymeVik.Web.Services.Controllers.Stxapi
{
	using System.Linq;
	using System.Web.Http;
	using CymeVik.Business.Services;
	using CymeVik.Business.Services.Locator;
	using CymeVik.Common.Core.Errors;
	using CymeVik.Data.Core;
	using CymeVik.Web.Services.Controllers.Stxapi.Models;
	using CymeVik.Web.Services.Core;
	using CymeVik.Web.Services.Core.Utils;
	using CymeVik.Web.UI.Utils;

	public class SessionNotificationsController : ApiController
	{
		[CymeVikAuthorize(Validate = false, Secure = false, AuthorizeThread = false)]
		[Route("sessions/notifications")]
		public SessionNotificationModel Get(int? remainingSeconds)
		{
			if (!remainingSeconds.HasValue)
				throw new WebApiException(ErrorDefinition.General.RequiredParameterMissing.ToError("remainingSeconds"));

			using (var context = new SqlContext())
			{
				var session = GetSessionAndValidateRemainingSeconds(context, remainingSeconds.Value);

				// If there is no session, return no notifications (e.g., a client calling session/notifications right after ending session)
				if (session == null)
					return new SessionNotificationModel(Enumerable.Empty<Business.Conversations.ConversationSummary>());

				// Throttle session updates so we don't make unnecessary DB calls everytime this API is called
				SessionUpdateThrottle.PerformThrottledUpdate(session.SessionId, () => ServiceLocator<ISessionServices>.Instance.UpdateExpiration(session.SessionId, remainingSeconds.Value, context));

				var summaries = ServiceLocator<IConversationServices>.Instance.GetConversationSummaries(session.UserId, context);
				return new SessionNotificationModel(summaries);
			}
		}

		private Business.Sessions.Session GetSessionAndValidateRemainingSeconds(SqlContext context, int remainingSeconds)
		{
			var sessionId = WebApiUtils.GetSessionId(Request);

			// If there is no session Id, return null (e.g., a client calling session/notifications right after ending session)
			if (!sessionId.HasValue)
				return null;

			var session = ServiceLocator<ISessionServices>.Instance.Get(sessionId.Value, context);
			var sessionTimeoutSeconds = session?.TimeoutMinutes * 60;
			if (remainingSeconds > sessionTimeoutSeconds)
				throw new WebApiException(ErrorDefinition.Legacy.RemainingSecondsTooLong.ToError(sessionTimeoutSeconds.Value));

			return session;
		}
	}
}

/*
 * Returns what changed in a conversation since a given time, for the user behind the request's
 * session. The authorization attribute turns off security, thread checks and validation, so the
 * controller checks access itself. It requires userId and since, resolves the session from the
 * request to a user id, and requires that id to equal userId. It then loads the new-message
 * activity, rejects a user who is not watching the conversation, and builds revision models from
 * that activity. When there are message users, it adds a summary revision with the unread count.
 */
using CymeVik.Business.Conversations;
using CymeVik.Business.Data.Dao.Conversations;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Utils;
using System;
using System.Collections.Generic;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi.Messaging
{
	public class ConversationRevisionsController : ApiController
	{
		#region Routes

		[CymeVikAuthorize(Secure = false, AuthorizeThread = false, Validate = false)]
		[Route("conversations/{conversationId:int}/revisions")]
		public IEnumerable<EntityRevisionModel> GetList(int conversationId, int? userId, DateTimeOffset? since = null)
		{
			// Since is checked first, so a request missing both parameters reports only "since".
			ThrowIfRequiredParameterIsNull(userId, since);

			using (SqlContext context = new SqlContext())
			{
				// This runs inside the context because the session lookup reads through it. After
				// the check above, GetValueOrDefault always has a real value.
				ThrowIfUserIdNotForCurrentUser(userId.GetValueOrDefault(), context);

				// The since offset is converted to server local time before it is passed to the
				// service.
				ConversationMessageActivity activity =
					ServiceLocator<IConversationServices>.Instance.GetNewMessageActivity(userId.GetValueOrDefault(), conversationId, since.HasValue ? since.Value.LocalDateTime : DateTime.MaxValue, context);

				// A user who is not watching is refused even after passing the session check.
				if (!activity.Watching)
					throw new NotAuthorizedException(this.GetFullName(), "Get", "logged in user must be part of conversation", UserPermission.Messages);

				List<EntityRevisionModel> models = ConversationControllerUtils.CreateRevisionModels(activity);

				// This returns null when there are no message users, so in that case the list
				// holds only the activity revisions.
				EntityRevisionModel summaryRevisionModel = GetRevisionModelForConversationSummary(conversationId, userId.GetValueOrDefault(), activity, context);

				if (summaryRevisionModel != null)
					models.Add(summaryRevisionModel);

				return models;
			}
		}

		/// <summary>
		/// This gives null when the request has no session id or when the session lookup yields
		/// null.
		/// </summary>
		private int? GetAuthenticatedUserId(SqlContext context)
		{
			int? sessionId = WebApiUtils.GetSessionId(Request);

			return sessionId.HasValue ? ServiceLocator<ISessionServices>.Instance.Get(sessionId.Value, context)?.UserId : null;
		}

		/// <summary>
		/// The summary is sent as a Create revision carrying the conversation id, its last message
		/// time (null if none) and this user's unread count.
		/// </summary>
		private static EntityRevisionModel GetRevisionModelForConversationSummary(int conversationId, int userId, ConversationMessageActivity activity, SqlContext context)
		{
			if (activity.MessageUsers == null || activity.MessageUsers.Count == 0)
				return null;

			int unreadMessageCount = ServiceLocator<IConversationServices>.Instance.GetUnreadMessageCount(userId, conversationId, context);

			Conversation conversation = ConversationDAO.Get(conversationId, context);

			ConversationSummaryModel conversationSummaryModel = new ConversationSummaryModel
			{
				Id = conversationId,
				LastMessageTime = conversation.LastMessageTime.HasValue ? (CymeVikDateTime)conversation.LastMessageTime.Value : null,
				UnreadMessageCount = unreadMessageCount
			};

			EntityRevisionModel model = new EntityRevisionModel
			{
				EntityType = EntityType.ConversationSummary,
				Entity = conversationSummaryModel,
				Type = ChangeAction.Create
			};

			return model;
		}

		private static void ThrowIfRequiredParameterIsNull(int? userId, DateTimeOffset? since)
		{
			if (since == null)
				throw new WebApiException(ErrorDefinition.General.RequiredParameterMissing.ToError("since"));

			if (userId == null)
				throw new WebApiException(ErrorDefinition.General.RequiredParameterMissing.ToError("userId"));
		}

		/// <summary>
		/// A session that cannot be resolved gives UnableToAuthenticate. A resolved user that
		/// differs from userId gives NotAuthorized.
		/// </summary>
		private void ThrowIfUserIdNotForCurrentUser(int userId, SqlContext context)
		{
			int? authUserId = GetAuthenticatedUserId(context);

			if (authUserId == null)
				throw new WebApiException(ErrorDefinition.General.UnableToAuthenticate.ToError());

			if (authUserId != userId)
				throw new NotAuthorizedException(this.GetFullName(), "Get", "Query string parameter 'userId' must match the authenticated user's ID", UserPermission.Messages);
		}

		#endregion Routes
	}
}

/*
 * Reads, lists, creates, replaces and closes conversations for the logged-in user. Get and Put
 * need the user to be a member of the conversation, GetList and Put compare ids with the
 * principal, and Patch allows only the conversation's creator. Post and Put first check the
 * customer, project and optional conversation ids as a composite key through the entity service.
 * Writes run in a SqlContext(true), and exceptions are passed to context.HandleException.
 */
using CymeVik.Business.Conversations;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Core.Utils;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi.Messaging
{
	public class ConversationsController : ApiController
	{
		#region Routes

		[CymeVikAuthorize(UserPermission.Messages)]
		[Route("conversations/{conversationId:int}")]
		public ConversationModel Get(int conversationId)
		{
			int currentUserId = CymeVikPrincipal.Current.UserId;

			Conversation conversation = ServiceLocator<IConversationServices>.Instance.GetConversation(currentUserId, conversationId, null);

			// All is true on an empty list, so a conversation with no users is also refused here.
			if (conversation.Users.All(u => u.UserId != currentUserId))
			{
				string compositeKey = CreateCompositeKeyString(conversation.CustomerId, conversation.ProjectId, conversationId, currentUserId);
				throw new WebApiException(ErrorDefinition.General.CompositeKeyValidationError.ToError(compositeKey, nameof(ConversationUser)));
			}

			return new ConversationModel(conversation);
		}

		[CymeVikAuthorize(UserPermission.Messages)]
		[Route("conversations")]
		public ETagResponseMessage<IEnumerable<ConversationModel>> GetList(int userId, int? skip = null, int? take = null)
		{
			if (userId != CymeVikPrincipal.Current.UserId)
				throw new NotAuthorizedException(this.GetFullName(), "Get", "userId must be for logged in user", UserPermission.Messages);

			// Both delegates capture the open context. One supplies the modification statistics
			// that decide expiry, the other supplies the page of conversations selected by skip
			// and take.
			using (SqlContext context = new SqlContext())
				return ETagResponseUtils.CreateEtagResponse(
					Request,
					() => ServiceLocator<IConversationServices>.Instance.GetConversationModifiedStatisticsForUser(userId, context),
					() => ServiceLocator<IConversationServices>.Instance.GetUserConversations(userId, skip, take, context),
					data => data.Select(p => new ConversationModel(p)));
		}

		[CymeVikAuthorize(UserPermission.Messages)]
		[Route("conversations/{conversationId:int}")]
		public ConversationModel Patch(int conversationId, ConversationPatchModel model)
		{
			// Get the logged in user 

			int sessionUserId = CymeVikPrincipal.Current.UserId;

			// Get the conversation

			using (SqlContext context = new SqlContext(true))
			{
				Conversation conversation = ServiceLocator<IConversationServices>.Instance.GetConversation(sessionUserId, conversationId, context);

				// Author only can modify certain attributes

				if (sessionUserId != conversation.CreateByUserId)
					throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "only creating user can close conversation", UserPermission.Messages);

				// Only closing is acted on. Close false returns the current state and writes
				// nothing.
				if (!model.Close)
					return new ConversationModel(conversation);

				try
				{
					ServiceLocator<IConversationServices>.Instance.SetCloseStatus(conversationId, sessionUserId, model.Close, context);
				}
				catch (Exception e)
				{
					context.HandleException(e);
				}

				// The conversation is read again after the write, so the response reflects the new
				// close status.
				return new ConversationModel(ServiceLocator<IConversationServices>.Instance.GetConversation(sessionUserId, conversationId, context));
			}
		}

		[CymeVikAuthorize(UserPermission.Messages)]
		[Route("conversations")]
		public async Task<ConversationModel> Post(ConversationPostModel model)
		{
			// authorization

			int currentUserId = CymeVikPrincipal.Current.UserId;

			// validation

			ValidateCompositeKey(model.CustomerId, model.ProjectId);

			// The body is converted before any context is opened; the current user is passed in as
			// the author.
			Conversation entityToCreate = model.ToBusinessObject(currentUserId);

			using (SqlContext context = new SqlContext(true))
			{
				// The post is validated against the database before anything is saved.
				MessagingControllerUtils.ValidatePost(this.GetFullName(), currentUserId, model, context);

				// save conversation

				try
				{
					// Order matters here: the first message is built after this save and takes
					// entityToCreate.ConversationId from it.
					ServiceLocator<IConversationServices>.Instance.SaveConversation(currentUserId, entityToCreate, null);

					// create message

					ConversationMessage first = await model.Message.ToBusinessObject(currentUserId, entityToCreate.ConversationId);

					// Attachments are saved after the message because each one is linked through
					// first.ConversationMessageId.
					ServiceLocator<IConversationServices>.Instance.SaveMessage(first, context);

					// save optional document attachments

					foreach (Guid documentId in model.Message.DocumentIds ?? Enumerable.Empty<Guid>())
						ConversationMessagesController.SaveDocument(model.CustomerId, first.ConversationMessageId, documentId, context);
				}
				catch (Exception e)
				{
					context.HandleException(e);
				}
			}

			return new ConversationModel(entityToCreate);
		}

		[CymeVikAuthorize(UserPermission.Messages)]
		[Route("conversations/{conversationId:int}")]
		public ConversationModel Put(int conversationId, ConversationModel model)
		{
			// validation

			ValidateCompositeKey(model.CustomerId, model.ProjectId, conversationId);

			// The business object takes its id from the route, not from the body.
			Conversation entityToCreate = model.ToBusinessObject(conversationId);

			int userId = CymeVikPrincipal.Current.UserId;

			using (SqlContext context = new SqlContext(true))
			{
				// Only a member may replace the conversation; the membership check runs before the
				// save, in the same context.
				ConversationControllerUtils.ValidateUserInConversation(userId, conversationId, context);

				try
				{
					ServiceLocator<IConversationServices>.Instance.SaveConversation(userId, entityToCreate, context);
				}
				catch (Exception e)
				{
					context.HandleException(e);
				}
			}

			return new ConversationModel(entityToCreate);
		}

		#endregion Routes
		#region Support methods

		/// <summary>
		/// Builds the text used in error messages. For example (5, 7, null, 9) gives "CustomerId:
		/// 5, ProjectId: 7, UserId: 9"; a null id leaves its part out.
		/// </summary>
		public static string CreateCompositeKeyString(int customerId, int projectId, int? conversationId, int? userId)
		{
			string compositeKey = $"CustomerId: {customerId}, ProjectId: {projectId}";

			if (conversationId != null)
				compositeKey += $", ConversationId: {conversationId}";

			if (userId != null)
				compositeKey += $", UserId: {userId}";

			return compositeKey;
		}

		/// <summary>
		/// IsCompositeKeyValid returns a string. Null or empty means valid; anything else is passed
		/// to the error as its second argument, beside a key text that omits the user. Post sends
		/// only customer and project ids, while Put adds the route conversation id.
		/// </summary>
		private static void ValidateCompositeKey(int customerId, int projectId, int? conversationId = null)
		{
			Dictionary<string, int?> compositeKeyValuesMap = new Dictionary<string, int?>
			{
				{ "CustomerId", customerId },
				{ "ProjectId", projectId }
			};

			if (conversationId != null)
				compositeKeyValuesMap.Add("ConversationId", conversationId.Value);

			string compositeKey = ServiceLocator<IEntityServices>.Instance.IsCompositeKeyValid(compositeKeyValuesMap, false, false);

			if (string.IsNullOrEmpty(compositeKey))
				return;

			string message = CreateCompositeKeyString(customerId, projectId, conversationId, null);

			throw new WebApiException(ErrorDefinition.General.CompositeKeyValidationError.ToError(message, compositeKey));
		}

		#endregion Support methods
	}
}

/*
 * Returns the per-message user records of one conversation to a caller who belongs to it, with
 * ETag caching. Membership and the records are both read through one SqlContext, which is closed
 * before either is used. A non-member gets a composite key error. For a member, the response is
 * keyed on the newest LastUpdateDate and the row count. If the client's copy has not expired, the
 * response goes back without data; otherwise it is filled with one model per record.
 */
using CymeVik.Business.Conversations;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi.Messaging
{
	public class ConversationMessageUsersController : ApiController
	{
		#region Routes

		[CymeVikAuthorize(UserPermission.Messages)]
		[Route("conversations/{conversationId:int}/messages/users")]
		public ETagResponseMessage<IEnumerable<ConversationMessageUserModel>> GetList(int conversationId)
		{
			int currentUserId = CymeVikPrincipal.Current.UserId;

			// extract conversation message users for the conversation 

			IList<ConversationMessageUser> entities;
			bool userInConversation;

			using (SqlContext context = new SqlContext())
			{
				userInConversation = ServiceLocator<IConversationServices>.Instance.IsUserInConversation(currentUserId, conversationId, context);
				entities = ServiceLocator<IConversationServices>.Instance.GetConversationMessageUsers(conversationId, context);
			}

			// Membership is read from the conversation's users, so a member of a conversation with
			// no messages yet gets an empty list.
			if (!userInConversation)
			{
				// The key text names the user and the conversation, so the error shows which pair
				// failed the check.
				string compositeKey = string.Format($"UserId: {currentUserId}, ConversationId: {conversationId}");
				throw new WebApiException(ErrorDefinition.General.CompositeKeyValidationError.ToError(compositeKey, nameof(ConversationMessageUser)));
			}

			// create response

			DateTime? lastModifiedDate = entities.Count > 0 ? entities.Max(e => e.LastUpdateDate) : DateTime.MinValue;

			// Both the date and the count feed the ETag, so adding a record or updating one makes
			// it expire. An empty list gives DateTime.MinValue and 0.
			ETagResponseMessage<IEnumerable<ConversationMessageUserModel>> etagResponse =
				new ETagResponseMessage<IEnumerable<ConversationMessageUserModel>>(Request, lastModifiedDate, entities.Count);

			if (!etagResponse.Expired)
			{
				// return 304

				return etagResponse;
			}

			// Select is deferred, so no model is built here; they are built when the sequence is
			// enumerated.
			IEnumerable<ConversationMessageUserModel> models =
				entities.Select(e => new ConversationMessageUserModel(e));

			etagResponse.SetData(models);

			return etagResponse;
		}

		#endregion Routes
	}
}

/*
 * Lets the logged-in user leave a conversation or mark it as read. Both actions refuse any route
 * userId other than the current principal's. Delete stops the user watching the conversation.
 * Patch acts only when the body asks for read and supplies the newest message date; it then checks
 * membership and sets the read status in the same context.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using System;
using System.Net.Http;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi.Messaging
{
	public class ConversationUsersController : ApiController
	{
		#region Routes

		[CymeVikAuthorize(UserPermission.Messages)]
		[Route("conversations/{conversationId:int}/users/{userId:int}/")]
		public void Delete(int userId, int conversationId)
		{
			// authorization

			if (userId != CymeVikPrincipal.Current.UserId)
				throw new NotAuthorizedException(this.GetFullName(), "Delete", "userId must be for logged in user", UserPermission.Messages);

			// A null context is passed, so the service call does not share a context with this
			// controller.
			ServiceLocator<IConversationServices>.Instance.StopWatching(userId, conversationId, null);
		}

		[CymeVikAuthorize(UserPermission.Messages)]
		[Route("conversations/{conversationId:int}/users/{userId:int}/")]
		public void Patch(int userId, int conversationId, ConversationUserPatchModel model)
		{
			// authorization

			if (userId != CymeVikPrincipal.Current.UserId)
				throw new NotAuthorizedException(this.GetFullName(), "Patch", "userId must be for logged in user", UserPermission.Messages);

			// When Read is false or no date is given, the request succeeds without changing
			// anything.
			if (model.Read && model.LatestMessageCreateDate != null)
			{
				using (SqlContext context = new SqlContext())
				{
					ConversationControllerUtils.ValidateUserInConversation(userId, conversationId, context);

					// no exception here; stale latestMessageCreateDate value is ignored 
					// (i.e., user might have scrolled to bottom before new messages are loaded)

					ServiceLocator<IConversationServices>.Instance.SetReadStatus(userId, conversationId, model.LatestMessageCreateDate.DateTime.LocalDateTime, context);
				}
			}
		}

		#endregion Routes
	}
}

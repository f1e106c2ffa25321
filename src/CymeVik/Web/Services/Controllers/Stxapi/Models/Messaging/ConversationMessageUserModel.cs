/*
 * Copies one user's read record for one message into a client model, keyed by conversation,
 * message and user ids.
 */
using CymeVik.Business.Conversations;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging
{
	/// <summary>
	/// One user's read state of one message.
	/// </summary>
	public class ConversationMessageUserModel
	{
		public int ConversationId { get; set; }

		public int ConversationMessageId { get; set; }

		public int UserId { get; set; }

		public CymeVikDateTime ReadDate { get; set; }

		public CymeVikDateTime LastUpdateDate { get; set; }

		public ConversationMessageUserModel()
		{
		}

		public ConversationMessageUserModel(ConversationMessageUser messageUser)
		{
			ConversationId = messageUser.ConversationId;
			ConversationMessageId = messageUser.ConversationMessageId;
			UserId = messageUser.UserId;
			// A source with no ReadDate value gives null here; LastUpdateDate below is copied
			// without that check.
			ReadDate = messageUser.ReadDate.HasValue ? (CymeVikDateTime)messageUser.ReadDate.Value : null;
			LastUpdateDate = messageUser.LastUpdateDate;
		}
	}
}

/*
 * Maps a conversation participant and its watching and read flags between the stored and the
 * client shapes.
 */
using CymeVik.Business.Conversations;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging
{
	/// <summary>
	/// A user taking part in a conversation.
	/// </summary>
	public class ConversationUserModel
	{
		public int ConversationId { get; set; }

		public int UserId { get; set; }

		public bool Watching { get; set; }

		public bool HasEverRead { get; set; }

		public ConversationUserModel()
		{
		}

		public ConversationUserModel(ConversationUser user)
		{
			ConversationId = user.ConversationId;
			UserId = user.UserId;
			Watching = user.Watching;
			HasEverRead = user.HasEverRead;
		}

		/// <summary>
		/// The conversation id comes from the argument, not from this model's ConversationId.
		/// ConversationPostModel passes 0 here, and ConversationModel passes the route id.
		/// </summary>
		public ConversationUser ToBusinessObject(int conversationId)
		{
			return new ConversationUser
			{
				ConversationId = conversationId,
				UserId = UserId,
				Watching = Watching,
				HasEverRead = HasEverRead
			};
		}
	}
}

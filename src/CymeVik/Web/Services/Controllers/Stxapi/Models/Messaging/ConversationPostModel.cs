using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Conversations;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging
{
	/// <summary>
	/// Body for starting a conversation: its two users and the first message.
	/// </summary>
	public class ConversationPostModel
	{
		public int CustomerId { get; set; }

		public int ProjectId { get; set; }

		public string Topic { get; set; }

		public IEnumerable<ConversationUserModel> Users { get; set; }

		public ConversationMessagePostModel Message { get; set; }

		/// <summary>
		/// The creating user is the caller.
		/// </summary>
		public Conversation ToBusinessObject(int createByUserId)
		{
			return new Conversation
			{
				CustomerId = CustomerId,
				ProjectId = ProjectId,
				Topic = Topic,
				CreateByUserId = createByUserId,
				Users = (Users ?? Enumerable.Empty<ConversationUserModel>()).Select(u => u.ToBusinessObject(0)).ToList()
			};
		}
	}
}

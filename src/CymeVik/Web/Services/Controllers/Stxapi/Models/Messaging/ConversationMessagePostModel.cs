using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CymeVik.Business.Conversations;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging
{
	/// <summary>
	/// Body for posting a message: its text and the ids of documents already uploaded for it.
	/// </summary>
	public class ConversationMessagePostModel
	{
		public string Text { get; set; }

		public IEnumerable<Guid> DocumentIds { get; set; }

		public Task<ConversationMessage> ToBusinessObject(int userId, int conversationId)
		{
			return Task.FromResult(new ConversationMessage
			{
				ConversationId = conversationId,
				UserId = userId,
				Type = ConversationMessageType.Message,
				Text = Text
			});
		}
	}
}

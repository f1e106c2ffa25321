using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Conversations;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// What a signed-in user is told while the session lasts: the conversations with unread
	/// messages.
	/// </summary>
	public class SessionNotificationModel
	{
		public int UnreadMessageCount { get; set; }

		public IEnumerable<ConversationSummaryModel> Conversations { get; set; }

		public SessionNotificationModel()
		{
		}

		public SessionNotificationModel(IEnumerable<ConversationSummary> summaries)
		{
			Conversations = summaries
				.Select(s => new ConversationSummaryModel { Id = s.ConversationId, UnreadMessageCount = s.UnreadMessageCount })
				.ToList();
			UnreadMessageCount = Conversations.Sum(c => c.UnreadMessageCount);
		}
	}
}

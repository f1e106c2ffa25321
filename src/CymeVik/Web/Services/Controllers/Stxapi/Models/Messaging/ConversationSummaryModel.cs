using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging
{
	/// <summary>
	/// A conversation's unread count and the time of its last message, for one user.
	/// </summary>
	public class ConversationSummaryModel
	{
		public int Id { get; set; }

		public CymeVikDateTime LastMessageTime { get; set; }

		public int UnreadMessageCount { get; set; }
	}
}

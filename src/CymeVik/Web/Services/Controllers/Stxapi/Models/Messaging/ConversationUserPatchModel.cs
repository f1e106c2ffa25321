using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging
{
	/// <summary>
	/// Body for marking a conversation read up to the latest message the user has seen.
	/// </summary>
	public class ConversationUserPatchModel
	{
		public bool Read { get; set; }

		public CymeVikDateTime LatestMessageCreateDate { get; set; }
	}
}

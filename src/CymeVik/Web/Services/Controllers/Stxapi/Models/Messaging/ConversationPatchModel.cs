namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Messaging
{
	/// <summary>
	/// Body for patching a conversation; closing it is the only change.
	/// </summary>
	public class ConversationPatchModel
	{
		public bool Close { get; set; }
	}
}

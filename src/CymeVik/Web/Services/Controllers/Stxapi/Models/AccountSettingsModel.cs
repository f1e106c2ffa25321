namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// A user's account settings. The controller returns it empty: no setting is kept here yet.
	/// </summary>
	public class AccountSettingsModel
	{
	}
}

namespace CymeVik.Web.UI.Core
{
	/// <summary>
	/// Marks a list control: ActivatableControlPanel binds the active one again on a partial
	/// postback.
	/// </summary>
	public interface IListUserControl
	{
	}
}

namespace CymeVik.Web.UI.Core.Pages
{
	/// <summary>
	/// Marks a page that may be posted from more than one browser window: BasePage skips its
	/// page id check for it.
	/// </summary>
	public interface IDoNotEnforcePageId
	{
	}
}

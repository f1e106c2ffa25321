/*
 * Popup variant of the entity update page that records no history, resets neither history nor
 * cache, and opts out of page-id checks.
 */
namespace CymeVik.Web.UI.Core.Pages
{
	public abstract class PopupUpdateEntityBasePage<T> : UpdateEntityBasePage<T>, IDoNotEnforcePageId
	{
		protected PopupUpdateEntityBasePage()
		{
			ResetPageHistory = false;
			AddToHistory = false;
			ResetCache = false;
		}
	}
}

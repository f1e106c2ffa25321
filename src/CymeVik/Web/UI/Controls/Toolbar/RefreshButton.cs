/*
 * Toolbar button with the Refresh resource key and a fixed ID.
 */
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Controls.Toolbar
{
	public class RefreshButton : ToolbarImageButton
	{
		public RefreshButton()
		{
			ResourceKey = "Refresh";
			ID = "RefreshButton";
		}
	}
}

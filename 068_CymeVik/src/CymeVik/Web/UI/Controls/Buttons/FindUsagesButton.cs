/*
 * A popup button that opens the find-usages window at 700 by 400 using the user's default image
 * resolution, with its text cleared after base binding.
 */
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.Controls.Buttons
{
	public class FindUsagesButton : OpenPopupButton
	{
		public override void DataBind()
		{
			ResourceKey = "FindUsages";
			Target = "FindUsages";
			PopupHeight = 400;
			PopupWidth = 700;
			Resolution = ContextManager.Current.SessionManager.UserPreference.PageResolution.DefaultImageResolution;
			
			base.DataBind();

			Text = "";
		}
	}
}

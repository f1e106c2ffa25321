using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Navigation;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls.Toolbar
{
	public class ToolbarImageButton : SecureImageLink
	{
		public ToolbarImageButton()
		{
			ResourceType = ResourceType.ToolbarButton;
			Resolution = ImageResolution.R16;
		}

		/// <summary>
		/// This setter switches ResourceType temporarily. A null creator clears the link, and
		/// otherwise the creator's Id fills an empty key and its URL is used.
		/// </summary>
		public override UrlCreator UrlCreator
		{
			set
			{
				if (value == null)
				{
					ResourceType = ResourceType.Entity;
					ResourceKey = "";						// << We're not allowed to have a null ResourceKey, because it causes errors
					NavigateUrl = "";
				}
				else
				{
					ResourceType = ResourceType.Page;
					if (string.IsNullOrEmpty(ResourceKey))
					{
						ResourceKey = value.Id;
					}
					NavigateUrl = value.Create();
				}

				// Clean-up the ResourceKeys so we don't see:  
				// ToolbarButton.Areas.Project.Browse.Short or ToolbarButton.app.Project.Browse.Short 
				// or ToolbarButton.WebForms.TimeCalcUpgradeWeizard.Start.Short 
				// ... these things can leak in via a mistake of misuse on the UI developers part
				// it's not critical, but ... you don't want end users seeing this stuff so try
				// to clean it up if we can.
				ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "Areas.", "");
				// Only a leading prefix is stripped, so "Areas.Project.Browse" becomes
				// "Project.Browse".
				ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "app.", "");
				ResourceKey = StringUtils.ReplaceAtBeginning(ResourceKey, "WebForms.", "");

				// we have to set this at the end since above we reset it to Entity and Page
				ResourceType = ResourceType.ToolbarButton;
			}
		}
	}
}

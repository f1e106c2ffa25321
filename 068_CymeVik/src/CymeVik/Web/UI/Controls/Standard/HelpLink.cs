/*
 * Renders a link to the help resource for ResourceKey, with a help icon drawn before the base link
 * content. OnPreRender resolves the help URL and sets the link to open in a named window, and
 * RenderContents draws the icon and tooltip at ImageResolution, which starts as x16.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls.Buttons;

namespace CymeVik.Web.UI.Controls.Standard
{
	public class HelpLink : Buttons.LinkButton
	{
		public ImageResolution ImageResolution { get; set; }
		public HelpLink()
		{
			ImageResolution = ImageResolution.x16;
		}

		protected override void OnPreRender(EventArgs e)
		{
			// The URL is resolved here rather than in the constructor, so a ResourceKey set after
			// construction still takes effect.
			NavigateUrl = ApplicationContext.ResourceProvider.GetUrl(ResourceType.Help, ResourceKey);
			Attributes["target"] = "stxHelp";
			base.OnPreRender(e);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			var img = new System.Web.UI.WebControls.Image();
			img.ImageUrl = ApplicationContext.ResourceProvider.GetImage(ResourceType.Image, "Help", ImageResolution);
			img.ToolTip = ApplicationContext.ResourceProvider.GetToolTip(ResourceType.Help, ResourceKey, ImageResolution);
			img.Attributes["border"] = "0";
			img.RenderControl(writer);
			base.RenderContents(writer);
		}
	}
}

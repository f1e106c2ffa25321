/*
 * Link that opens a help resource in a named window and draws a help icon before its own content.
 * In PreRender the URL comes from the help resource for ResourceKey; at render time the icon and
 * its tooltip come from the same key at ImageResolution, which the constructor defaults to R16.
 */
using CymeVik.Common.Core.Constants;
using CymeVik.Web.UI.Controls.Buttons;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Controls.Standard
{
    public class HelpLink : CymeVik.Web.UI.Controls.Buttons.LinkButton
    {
        public ImageResolution ImageResolution { get; set; }

        public HelpLink()
		{
			ImageResolution = ImageResolution.R16;
		}

		protected override void OnPreRender(EventArgs e)
		{
			NavigateUrl = ResourceContext.ResourceProvider.GetUrl(ResourceType.Help, ResourceKey);
			// The target is set here so it is rendered on the anchor begin tag.
			Attributes["target"] = "stxHelp";
			base.OnPreRender(e);
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			System.Web.UI.WebControls.Image image = new System.Web.UI.WebControls.Image();
			image.ImageUrl = ResourceContext.ResourceProvider.GetImage(ResourceType.Images, "Help", ImageResolution);
			image.ToolTip = ResourceContext.ResourceProvider.GetToolTip(ResourceType.Help, ResourceKey, ImageResolution);
			image.Attributes["border"] = "0";
			image.RenderControl(writer);

			base.RenderContents(writer);
		}
	}
}

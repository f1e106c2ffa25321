/*
 * Image that resolves its URL, tooltip and size from the resource provider at render time by
 * ResourceType and ResourceKey, falling back to a placeholder URL and an invalid-resource tooltip
 * when no URL is found.
 */
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using System.Web;

namespace CymeVik.Web.UI.Controls.Standard
{
    public class Image : System.Web.UI.WebControls.Image
    {
        public Image()
		{
			ResourceType = ResourceType.Images;
		}

		public string EntityResourceKey { get; set; }
		public ImageResolution Resolution { get; set; }
        public string ResourceKey { get; set; }
        public ResourceType ResourceType { get; set; }

		protected override void Render(System.Web.UI.HtmlTextWriter writer)
		{
			// The default is written back to the property, so later reads see R16.
			if (Resolution == ImageResolution.NotSet)
			{
				Resolution = ImageResolution.R16;
			}

			// Only the Images type goes through GetImage; every other type is fetched as an icon.
			if (ResourceType == ResourceType.Images)
			{
				ImageUrl = ResourceContext.ResourceProvider.GetImage(ResourceType, ResourceKey, Resolution);
			}
			else
			{
				ImageUrl = ResourceContext.ResourceProvider.GetIcon(ResourceType, ResourceKey, Resolution);
			}

			if (string.IsNullOrEmpty(ImageUrl))
			{
				// Setting ImageURL to anything legit results in a 404 from automation testing.
				// Giving it no URL results in the browser-rendered default image when WAILING-ERRROR
				// in way.
				ImageUrl = ResourceType + "." + ResourceKey;
				ToolTip = ResourceConstants.CreateInvalidResourceMessage(ResourceType, ResourceKey, ".ToolTip");
			}
			else
			{
				ToolTip = ResourceContext.ResourceProvider.GetToolTip(ResourceType, ResourceKey);
			}

			// The tooltip is used as a format string: with EntityResourceKey set, {0} becomes the
			// entity's text, and this also applies to the invalid-resource tooltip.
			if (!string.IsNullOrEmpty(ToolTip) && !string.IsNullOrEmpty(EntityResourceKey))
			{
				string entityName = ResourceContext.ResourceProvider.GetText(ResourceType.Entity, EntityResourceKey);
				ToolTip = string.Format(ToolTip, entityName);
			}

			// Height and width take the enum's numeric value; Custom leaves any size set on the
			// control.
			if (Resolution != ImageResolution.Custom)
			{
				Height = (int)Resolution;
				Width = (int)Resolution;
			}

			base.Render(writer);
		}
	}
}

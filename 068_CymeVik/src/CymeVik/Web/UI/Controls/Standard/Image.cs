/*
 * An image whose URL, tooltip and square size come from resources when it renders. Render fills a
 * missing resolution from the user's preference and picks an image or icon lookup by ResourceType.
 * When nothing is found it substitutes a placeholder, and it can insert an entity name into the
 * tooltip.
 */
using System.Web.UI;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;


namespace CymeVik.Web.UI.Controls.Standard
{
    public class Image : System.Web.UI.WebControls.Image
    {
        public Image()
        {
            ResourceType = ResourceType.Image;
        }

        public string EntityResourceKey { get; set; }
        public ImageResolution Resolution { get; set; }
        public string ResourceKey { get; set; }
        public ResourceType ResourceType { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            // A resolution left at None means the user's default, and the chosen value stays in
            // the property afterwards.
            if (Resolution == ImageResolution.None)
                Resolution = ContextManager.Current.SessionManager.UserPreference
                    .PageResolution.DefaultImageResolution;

            if (ResourceType == ResourceType.Image)
                ImageUrl = ApplicationContext.ResourceProvider.GetImage(ResourceType,
                                                                        ResourceKey, Resolution);
            else
                ImageUrl = ApplicationContext.ResourceProvider.GetIcon(ResourceType,
                                                                        ResourceKey, Resolution);

            if (string.IsNullOrEmpty(ImageUrl))
            {
                // The placeholder is built from the enum name and the key, e.g. ResourceType.Image
                // with key Save gives Image.Save, so the missing resource can be seen on the page.
                ImageUrl = ResourceType + "." + ResourceKey;
                ToolTip = ResourceConstants.CreateInvalidResourceMessage(ResourceType, ResourceKey, 
                    ".ToolTip");
            }
            else
            {
                ToolTip = ApplicationContext.ResourceProvider.GetToolTip(ResourceType, ResourceKey);
            }
            // The tooltip serves as the format string here, so the entity name is only
            // inserted when the format text holds a placeholder.
            if (!string.IsNullOrEmpty(ToolTip) && !string.IsNullOrEmpty(EntityResourceKey))
            {
                var entityName = ApplicationContext.ResourceProvider
                                    .GetText(ResourceType.Entity, EntityResourceKey);
                ToolTip = string.Format(ToolTip, entityName);
            }

            // The enum's numeric value is used as the size of both sides, so the image is always
            // square.
            Height = (int)Resolution;
            Width = (int)Resolution;

            base.Render(writer);
        }
    }
}

/*
 * An image-only link whose picture and tooltip are looked up from resources when it is data-bound.
 * DataBind fills ImageUrl and ToolTip from ResourceKey and ResourceType, and Render blanks Text so
 * only the image is drawn.
 */
using System.Web.UI;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class ImageButton : SecureImageLink
    {
        public ImageButton()
        {
            ResourceType = ResourceType.Entity;
        }

        public string Entity { get; set; }

        public UrlCreator UrlCreator
        {
            // Write-only: Create runs when the value is assigned, so NavigateUrl keeps the URL
            // built at that moment.
            set { NavigateUrl = value.Create(); }
        }

        public override void DataBind()
        {
            base.DataBind();
            // The resolution is reset from the user's preference on every bind, replacing any
            // value set before DataBind.
            Resolution = ContextManager.Current.SessionManager.UserPreference.PageResolution
                                                                  .DefaultImageResolution;
            ImageUrl = ApplicationContext.ResourceProvider.GetImage(ResourceType, ResourceKey, 
                                                                    Resolution);
            ToolTip = ApplicationContext.ResourceProvider.GetToolTip(ResourceType,
                                                                     ResourceKey, Entity);
        }

        protected override void Render(HtmlTextWriter writer)
        {
            Text = "";
            base.Render(writer);
        }
    }
}

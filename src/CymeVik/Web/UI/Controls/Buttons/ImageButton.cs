/*
 * A secure image link that shows a resource image rather than an icon. Its tooltip is built from
 * the resource together with Entity, and its NavigateUrl comes from a UrlCreator. Text is emptied
 * at render, so only the image shows.
 */
namespace CymeVik.Web.UI.Controls.Buttons {
    using Common.Core.Applications;
    using Navigation;
    using System.Web.UI;

    public class ImageButton : SecureImageLink {
        public ImageButton() {
            ResourceType = ResourceType.Entity;
        }

        public override UrlCreator UrlCreator {
            set {
                // Assigning null reaches value.Create() and throws.
                NavigateUrl = value.Create();
            }
        }

        public override void DataBind() {
            base.DataBind();
            ImageUrl = ResourceContext.ResourceProvider.GetImage(ResourceType, ResourceKey, Resolution);
            ToolTip = ResourceContext.ResourceProvider.GetToolTip(ResourceType, ResourceKey, Entity);
        }

        protected override void Render(HtmlTextWriter writer) {
            Text = "";
            base.Render(writer);
        }
    }
}

/*
 * A secure image link that shows only an entity icon. After base binding, ImageUrl is replaced
 * with the icon for ResourceType, ResourceKey and Resolution, and Text is emptied at render.
 */
namespace CymeVik.Web.UI.Controls.Buttons {
    using Common.Core.Applications;
    using System.Web.UI;

    public class IconButton : SecureImageLink {
        public IconButton() {
            ResourceType = ResourceType.Entity;
        }

        public override void DataBind() {
            base.DataBind();
            ImageUrl = ResourceContext.ResourceProvider.GetIcon(ResourceType, ResourceKey, Resolution);
        }

        protected override void Render(HtmlTextWriter writer) {
            Text = "";
            base.Render(writer);
        }
    }
}

/*
 * An icon-only link button for copying an entity, using the "Copy" entity resource at R16 and
 * displayed inline. Its tooltip resource is used as a format string that receives EntityToCopy at
 * render time.
 */
namespace CymeVik.Web.UI.Controls.Buttons {
    using Common.Core.Applications;
    using System.Web.UI;

    public class CopyButton : ImageLinkButton {
        public string EntityToCopy { get; set; }

        public CopyButton() {
            ResourceType = ResourceType.Entity;
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer) {
            writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "inline");
            base.AddAttributesToRender(writer);
        }

        public override void DataBind() {
            // Set on every DataBind, before base binding reads them, so values given in markup are
            // overwritten.
            Resolution = ImageResolution.R16;
            ResourceKey = "Copy";
            base.DataBind();
        }

        protected override void Render(HtmlTextWriter writer) {
            Text = "";
            // A tooltip such as "Copy {0}" with EntityToCopy "Order" renders as "Copy Order".
            ToolTip = string.Format(ToolTip, EntityToCopy);
            base.Render(writer);
        }
    }
}

namespace CymeVik.Web.UI.Controls.Buttons {
    using Common.Core.Applications;
    using Navigation;
    using System.Web.UI;

    /// <summary>
    /// Secure image link at 32 pixels whose tooltip names the entity given by EntityResourceKey.
    /// </summary>
    public class NewButton : SecureImageLink {
        public NewButton() {
            Resolution = ImageResolution.R32;
            ResourceKey = "New";
        }

        public override UrlCreator UrlCreator {
            set {
                NavigateUrl = value.Create();
            }
        }

        public override void RenderControl(HtmlTextWriter writer) {
            // A single space keeps the link from showing the invalid-resource text when no text is
            // found.
            Text = " ";
            string entity = ResourceContext.ResourceProvider.GetText(ResourceType.Entity, EntityResourceKey);
            // Set at render, so it replaces any tooltip from binding.
            ToolTip = ResourceContext.ResourceProvider.GetToolTip(ResourceType, ResourceKey, entity);
            base.RenderControl(writer);
        }
    }
}

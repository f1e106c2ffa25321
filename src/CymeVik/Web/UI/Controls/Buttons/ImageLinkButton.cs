/*
 * A link button that draws an image before its text and resolves that image from resources each
 * time it renders. Render picks the key, preferring DisabledResourceKey over ResourceKey, then
 * walks a chain of image lookups. It then draws either a normal link or, when a disabled message
 * exists, a non-clickable span with class Disabled that holds the image and text. When no image is
 * found and ShowErrorOnEmptyImage is on, a placeholder image is used and the tooltip becomes an
 * invalid-resource message.
 */
namespace CymeVik.Web.UI.Controls.Buttons {
    using System.Web;
    using Common.Core.Applications;
    using Common.Core.Constants;
    using Common.Core.Utils;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class ImageLinkButton : LinkButton {
        private ImageResolution _resolution = ImageResolution.R16;
        private bool _showErrorOnEmptyImage = true;
        /// <summary>
        /// Set only by GetImageUrl and never cleared, so it stays true for the rest of the
        /// instance's life.
        /// </summary>
        private bool _isError;

        public virtual ImageResolution Resolution {
            get { return _resolution; }
            set { _resolution = value; }
        }

        public string DisabledResourceKey { get; set; }

        public string DisabledResourceMessage { get; set; }

        public string EntityResourceKey { get; set; }

        public string ImageUrl { get; set; }

        public bool ShowErrorOnEmptyImage {
            get { return _showErrorOnEmptyImage; }
            set { _showErrorOnEmptyImage = value; }
        }

        protected override void Render(HtmlTextWriter writer) {
            string imagePathResourceKey = GetImagePathResourceKey();
            string disabledMessage = GetDisabledMessage();
            // Must run before the _isError check, because GetImageUrl is what sets the flag.
            ImageUrl = GetImageUrl(imagePathResourceKey);
            if (_isError) {
                ToolTip = ResourceConstants.CreateInvalidResourceMessage(ResourceType, imagePathResourceKey, ".Icon");
            }

            // The disabled path writes the span by hand, so there is no href or click. Text is
            // written unencoded, so markup in it, such as the underline from access keys, is
            // rendered as HTML.
            if (!string.IsNullOrEmpty(disabledMessage)) {
                var image = new Image();
                image.ToolTip = disabledMessage;
                image.ImageUrl = ImageUrl;
                writer.WriteBeginTag("span");
                writer.WriteAttribute("title", disabledMessage);
                writer.WriteAttribute("class", "Disabled");
                writer.Write('>');
                image.RenderControl(writer);
                writer.Write(Text);
                writer.WriteEndTag("span");
            } else {
                base.Render(writer);
            }
        }

        protected override void RenderContents(HtmlTextWriter writer) {
            // Reached on the enabled path through base.Render; the img tag goes before the link
            // text, and an empty ImageUrl adds no image.
            if (!string.IsNullOrEmpty(ImageUrl)) {
                string img = HtmlUtils.Image(ImageUrl, ToolTip, "");
                writer.Write(img);
            }
            base.RenderContents(writer);
        }

        private string GetDisabledMessage() {
            string message = DisabledResourceMessage;
            // An explicit message takes priority over the DisabledResourceKey lookup.
            if (!string.IsNullOrEmpty(message)) {
                return message;
            }
            if (!string.IsNullOrEmpty(DisabledResourceKey)) {
                message = ResourceContext.ResourceProvider.GetToolTip(ResourceType, DisabledResourceKey);
                if (string.IsNullOrEmpty(message)) {
                    // A missing tooltip resource still yields a non-empty marker, so a set
                    // DisabledResourceKey always renders the button as disabled.
                    message = ResourceConstants.CreateInvalidResourceMessage(ResourceType, DisabledResourceKey, ".ToolTip");
                }
            }
            // Returns null or empty when neither disabled property is set, and Render takes that
            // as enabled.
            return message;
        }

        private string GetImagePathResourceKey() {
            string resourceKey = DisabledResourceKey;
            if (string.IsNullOrEmpty(resourceKey)) {
                resourceKey = ResourceKey;
            }
            return resourceKey;
        }

        protected string GetImageUrl(string resourceKey) {
            // Lookup order: an icon for the button's own ResourceType and key, then an Images
            // resource with the same key, then an Images resource named ResourceKey plus
            // "Disabled". The last step uses ResourceKey, not the parameter; for example,
            // ResourceKey "Save" tries "SaveDisabled".
            string image = ResourceContext.ResourceProvider.GetIcon(ResourceType, resourceKey, Resolution);
            if (string.IsNullOrEmpty(image)) {
                image = ResourceContext.ResourceProvider.GetImage(ResourceType.Images, resourceKey, Resolution);
            }

            if (string.IsNullOrEmpty(image)) {
                image = ResourceContext.ResourceProvider.GetImage(ResourceType.Images, ResourceKey + "Disabled", Resolution);
            }

            // With ShowErrorOnEmptyImage off, an empty result stays empty and no image is drawn.
            if (string.IsNullOrEmpty(image) && ShowErrorOnEmptyImage) {
                _isError = true;
                image = VirtualPathUtility.ToAbsolute(UrlUtils.GetImagePath("invalidImage.gif"));

            }
            return image;
        }
    }
}

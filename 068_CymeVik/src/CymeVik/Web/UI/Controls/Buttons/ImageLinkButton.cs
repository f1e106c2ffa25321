/*
 * Link button that shows an image before its text, or renders as a disabled, non-clickable span
 * with an explanatory tooltip. At render time it chooses a resource key, resolves a disabled
 * message and an image URL. It then either writes the disabled span itself or hands over to the
 * base LinkButton, whose RenderContents override here writes the image ahead of the text. Missing
 * resources are replaced by a placeholder image and an invalid-resource tooltip, so gaps show up
 * on the page instead of as a blank.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class ImageLinkButton : LinkButton
    {
        #region Fields (3) 
        /// <summary>
        /// Default size for every icon and image lookup unless Resolution is overridden or set.
        /// </summary>
        private ImageResolution _resolution = ImageResolution.Small16x16;
        private bool _showErrorOnEmptyImage = true;
        /// <summary>
        /// Set by GetImageUrl when it falls back to the placeholder image; Render reads it right
        /// after that call.
        /// </summary>
        private bool _isError;
        #endregion Fields 

        #region Properties (7) 

        [System.Obsolete("We need to delete this property and use DisabledResourceKey")]
        public string DisabledResourceId { get; set; }

        public string DisabledResourceKey { get; set; }

        public string DisabledResourceMessage { get; set; }

        public string EntityResourceKey { get; set; }

        public string ImageUrl { get; set; }

        /// <summary>
        /// IconButton overrides this to record that a size was chosen explicitly.
        /// </summary>
        public virtual ImageResolution Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }

        /// <summary>
        /// When false, a missing image leaves ImageUrl empty and no image is written, instead of
        /// the placeholder.
        /// </summary>
        public bool ShowErrorOnEmptyImage
        {
            get { return _showErrorOnEmptyImage; }
            set { _showErrorOnEmptyImage = value; }
        }

        #endregion Properties 

        #region Methods (5) 

        // Protected Methods (2) 

        protected override void Render(HtmlTextWriter writer)
        {
            // Order matters: GetImageUrl sets _isError, which is checked next.
            string imageResourceKey = GetImagePathResourceKey();
            string disabledMessage = GetDisabledMessage();
            ImageUrl = GetImageUrl(imageResourceKey);

            if (_isError)
            {
                // Replaces any tooltip with a message naming the icon key that has no resource.
                ToolTip = ResourceConstants.CreateInvalidResourceMessage(ResourceType, imageResourceKey, ".Icon");
            }

            // A non-empty disabled message means the control is written as a span with no href or
            // postback. base.Render is skipped entirely, so even an enabled control becomes inert.
            if (!string.IsNullOrEmpty(disabledMessage))
            {
                Image image = new Image();
                image.ToolTip = disabledMessage;
                image.ImageUrl = ImageUrl;

                writer.WriteBeginTag("span");
                writer.WriteAttribute("title", disabledMessage);
                writer.WriteAttribute("class", "Disabled");
                writer.Write(HtmlTextWriter.TagRightChar);
                image.RenderControl(writer);
                // Text is written as is, so any <u> markup added for the access key is kept.
                writer.Write(Text);
                writer.WriteEndTag("span");

                return;
            }

            // When Enabled is false, LinkButton.Render writes a label with text only, so
            // RenderContents and the image are not reached.
            base.Render(writer);
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            // Runs inside the anchor before the text; an empty ImageUrl writes no image.
            if (!string.IsNullOrEmpty(ImageUrl))
            {
                string renderedImage = HtmlUtils.Image(ImageUrl, ToolTip, "");
                writer.Write(renderedImage);
            }

            base.RenderContents(writer);
        }

        // Private Methods (3) 

        private string GetDisabledMessage()
        {
            // Precedence is a literal DisabledResourceMessage, then a tooltip looked up by
            // DisabledResourceKey, then a security error message by DisabledResourceId. A key with
            // no resource gets the invalid-resource text, so setting either key always yields a
            // non-empty message and a disabled rendering.
            string message = DisabledResourceMessage;
            if (!string.IsNullOrEmpty(message))
            {
                return message;
            }
            if (!string.IsNullOrEmpty(DisabledResourceKey))
            {
                message = ApplicationContext.ResourceProvider.GetToolTip(ResourceType, DisabledResourceKey);
                if (string.IsNullOrEmpty(message))
                {
                    message = ResourceConstants.CreateInvalidResourceMessage(ResourceType, DisabledResourceKey, ".ToolTip");
                }
            }
            else if (!string.IsNullOrEmpty(DisabledResourceId))
            {
                message = ApplicationContext.ResourceProvider.GetErrorMessage(ResourceType.Security, DisabledResourceId);
                if (string.IsNullOrEmpty(message))
                {
                    message = ResourceConstants.CreateInvalidResourceMessage(ResourceType.Security, DisabledResourceId, "");
                }
            }
            // Null or empty only when none of the three properties is set.
            return message;
        }

        private string GetImagePathResourceKey()
        {
            // Precedence is DisabledResourceId, then DisabledResourceKey, then ResourceKey, so a
            // disabled control looks for its image under the disabled key. Example:
            // DisabledResourceKey "NoEdit" with ResourceKey "Edit" looks up "NoEdit".
            string imageResourceKey = DisabledResourceId;
            if (string.IsNullOrEmpty(imageResourceKey))
            {
                imageResourceKey = DisabledResourceKey;
            }
            if (string.IsNullOrEmpty(imageResourceKey))
            {
                imageResourceKey = ResourceKey;
            }
            return imageResourceKey;
        }

        protected string GetImageUrl(string resourceKey)
        {
            // Fallback chain: an icon of the control's ResourceType, then a Button image under the
            // same key, then a Button image under ResourceKey plus "Disabled", then the
            // placeholder.
            string imageUrl = ApplicationContext.ResourceProvider.GetIcon(ResourceType, resourceKey, Resolution);
            if (string.IsNullOrEmpty(imageUrl))
            {
                imageUrl = ApplicationContext.ResourceProvider.GetImage(ResourceType.Button, resourceKey, Resolution);
            }
            if (string.IsNullOrEmpty(imageUrl))
            {
                imageUrl = ApplicationContext.ResourceProvider.GetImage(ResourceType.Button, ResourceKey + "Disabled", Resolution);
            }
            if (string.IsNullOrEmpty(imageUrl) && ShowErrorOnEmptyImage)
            {
                _isError = true;
                // The app-relative placeholder path is converted to an absolute virtual path so it
                // resolves from any page.
                imageUrl = System.Web.VirtualPathUtility.ToAbsolute(UrlUtils.GetImagePath("invalidImage.gif"));
            }
            return imageUrl;
        }

        #endregion Methods 
    }
}

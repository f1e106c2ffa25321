/*
 * A label that fetches its text and tooltip from resources when no Text was set. It can prepare
 * the text for HTML and shortens long text, moving the full text into the tooltip.
 */
using System.Web.UI;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.Controls.Standard
{
    public class Label : System.Web.UI.WebControls.Label
    {
        /// <summary>
        /// -1 turns truncation off; only values above zero shorten the text.
        /// </summary>
        private int _maxDisplayLength = -1;
        private bool _prepareStringForHtml = true;

        public Label()
        {
            ResourceType = ResourceType.Text;
        }

        public int MaxDisplayLength
        {
            get { return _maxDisplayLength; }
            set { _maxDisplayLength = value; }
        }

        public bool PrepareStringForHtml
        {
            get { return _prepareStringForHtml; }
            set { _prepareStringForHtml = value; }
        }

        public string ResourceKey { get; set; }
        public ResourceType ResourceType { get; set; }

        protected override void Render(HtmlTextWriter writer)
        {
            if (string.IsNullOrEmpty(Text))
            {
				this.Text = ApplicationContext.ResourceProvider.GetText(ResourceType, ResourceKey);
				if (string.IsNullOrEmpty(this.Text))
					this.Text = ResourceConstants.CreateInvalidResourceMessage(ResourceType, ResourceKey, ".Text");

				this.ToolTip = ApplicationContext.ResourceProvider.GetToolTip(ResourceType, ResourceKey);
            }

            // Runs before the length check, so the limit applies to the prepared text and the
            // tooltip receives the prepared version.
            if (PrepareStringForHtml)
            {
                Text = JavaScriptUtils.PrepareStringForHtml(Text);
            }

            if (MaxDisplayLength > 0 && Text.Length > MaxDisplayLength)
            {
                // Replaces any resource tooltip. E.g. with MaxDisplayLength 10, a 25-character
                // text goes whole into the tooltip and shortened into Text.
                ToolTip = Text; 
                Text = StringUtils.GetShortString(MaxDisplayLength, Text);
            }

            base.Render(writer);
        }
    }
}

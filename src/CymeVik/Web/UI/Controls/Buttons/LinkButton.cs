/*
 * The base link button for this control family. On DataBind it fills any empty Text, ToolTip and
 * Confirmation from resources, moves long text into the tooltip, and turns the first ampersand
 * into an access key. At render, a disabled button is drawn as a Label with class
 * LinkButtonDisabled. An enabled one gets the confirm() prompt, plus an href when NavigateUrl is
 * set.
 */
namespace CymeVik.Web.UI.Controls.Buttons {
    using Common.Core.Applications;
    using Common.Core.Constants;
    using Common.Core.Utils;
    using Controls.Standard;
    using System.Web.UI;

    public class LinkButton : System.Web.UI.WebControls.LinkButton {
        private bool _allowAccessKey = true;
        /// <summary>
        /// -1 means no limit; any value of zero or below turns truncation off.
        /// </summary>
        private int _maxDisplayLength = -1;

        public LinkButton() {
            // With view state off, properties set in code are not kept across postbacks unless
            // view state is enabled again. This includes ItemData, even though it is stored in
            // ViewState.
            EnableViewState = false;
        }

        public bool AllowAccessKey {
            get { return _allowAccessKey; }
            set { _allowAccessKey = value; }
        }

        public object ItemData {
            get { return ViewState["ItemData"]; }
            set { ViewState["ItemData"] = value; }
        }

        public int MaxDisplayLength {
            get { return _maxDisplayLength; }
            set { _maxDisplayLength = value; }
        }

        public string Confirmation { get; set; }

        public string NavigateUrl { get; set; }

        public virtual string ResourceKey { get; set; }

        public ResourceType ResourceType { get; set; }

        protected override void AddAttributesToRender(HtmlTextWriter writer) {
            if (!string.IsNullOrEmpty(Confirmation)) {
                if (!string.IsNullOrEmpty(OnClientClick)) {
                    // Same wrapping as the standard button: a cancelled confirm returns false
                    // before the existing handler runs.
                    var onClientClick = string.Format("if (!confirm('{0}')) return false; else {{{1}}}", JavaScriptUtils.EscapeQuotes(Confirmation), OnClientClick);
                    OnClientClick = onClientClick;
                } else {
                    OnClientClick = string.Format("return confirm('{0}')", JavaScriptUtils.EscapeQuotes(Confirmation));
                }
            }
            if (!string.IsNullOrEmpty(NavigateUrl)) {
                // Added before the base attributes are written.
                writer.AddAttribute(HtmlTextWriterAttribute.Href, NavigateUrl);
            }
            base.AddAttributesToRender(writer);
        }

        public override void DataBind() {
            base.DataBind();
            // Only an empty Text is filled; a missing resource becomes a visible marker.
            if (string.IsNullOrEmpty(Text)) {
                Text = ResourceContext.ResourceProvider.GetText(ResourceType, ResourceKey);
                if (string.IsNullOrEmpty(Text)) {
                    Text = ResourceConstants.CreateInvalidResourceMessage(ResourceType, ResourceKey, ".Text");
                }
            }
            if (string.IsNullOrEmpty(ToolTip)) {
                ToolTip = ResourceContext.ResourceProvider.GetToolTip(ResourceType, ResourceKey);
            }
            if (string.IsNullOrEmpty(Confirmation)) {
                Confirmation = ResourceContext.ResourceProvider.GetConfirmation(ResourceType, ResourceKey);
            }
            // Example: with MaxDisplayLength 10 and a 25-character Text, the full text replaces
            // the tooltip and the shortened form becomes the caption.
            if (MaxDisplayLength > 0 && Text.Length > MaxDisplayLength) {
                ToolTip = Text;
                Text = StringUtils.GetShortString(MaxDisplayLength, Text);
            }

            // Runs last, on the possibly shortened text, so an ampersand cut off by truncation
            // never becomes an access key.
            HandleAccessKey();
        }

        protected override void Render(HtmlTextWriter writer) {
            // A disabled button becomes a plain label, so its URL, postback and confirmation are
            // dropped.
            if (!Enabled) {
                var label = new Label {
                    CssClass = "LinkButtonDisabled",
                    ToolTip = ToolTip,
                    Text = Text
                };
                label.RenderControl(writer);
            } else {
                base.Render(writer);
            }
        }

        private void HandleAccessKey() {
            if (!AllowAccessKey) {
                // Clears any access key and leaves ampersands in Text untouched.
                AccessKey = "";
                return;
            }

            // Only the first ampersand counts, and only when a character follows it. Example:
            // "Sa&ve" gives key "v" and text "Sa<u>v</u>e"; later ampersands are kept as text.
            var i = Text.IndexOf('&');
            if (i >= 0 && i < Text.Length - 1) {
                string[] textParts = Text.Split(new[] { '&' }, 2);
                AccessKey = textParts[1][0].ToString();
                Text = textParts[0];
                Text = Text + "<u>";
                Text = Text + AccessKey;
                Text = Text + "</u>";
                Text = Text + textParts[1].Substring(1);
            }
        }
    }
}

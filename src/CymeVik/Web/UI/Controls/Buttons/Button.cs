/*
 * A web-forms button whose caption and confirmation prompt come from the resource provider, keyed
 * by ResourceType and ResourceKey. Text is filled when child controls are created, and
 * Confirmation is filled on DataBind. At render time, a non-empty Confirmation becomes a
 * client-side confirm() placed in front of any existing OnClientClick.
 */
namespace CymeVik.Web.UI.Controls.Buttons {
    using System.Web.UI;
    using Common.Core.Applications;
    using Common.Core.Constants;
    using Common.Core.Utils;

    public class Button : System.Web.UI.WebControls.Button {
        public virtual string ResourceKey { get; set; }

        public ResourceType ResourceType { get; set; }

        public Button() {
            // Label is the default resource type unless markup or code sets another.
            ResourceType = ResourceType.Label;
        }

        public string Confirmation { get; set; }

        protected override void CreateChildControls() {
            base.CreateChildControls();
            if (string.IsNullOrEmpty(Text)) {
                Text = ResourceContext.ResourceProvider.GetText(ResourceType, ResourceKey);
                if (string.IsNullOrEmpty(Text)) {
                    // A missing resource becomes a visible invalid-resource marker instead of an
                    // empty caption.
                    Text = ResourceConstants.CreateInvalidResourceMessage(ResourceType, ResourceKey, ".Text");
                }
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer) {
            if (!string.IsNullOrEmpty(Confirmation)) {
                if (!string.IsNullOrEmpty(OnClientClick)) {
                    // Example: Confirmation "Sure?" with OnClientClick "save()" gives "if
                    // (!confirm('Sure?')) return false; else {save()}". The doubled braces in the
                    // format string are literal braces.
                    var onClientClick = string.Format("if (!confirm('{0}')) return false; else {{{1}}}", JavaScriptUtils.EscapeQuotes(Confirmation), OnClientClick);
                    OnClientClick = onClientClick;
                } else {
                    // With no other handler, the click returns the confirm answer, so Cancel stops
                    // the postback.
                    OnClientClick = string.Format("return confirm('{0}')", JavaScriptUtils.EscapeQuotes(Confirmation));
                }
            }
            base.AddAttributesToRender(writer);
        }

        public override void DataBind() {
            base.DataBind();
            if (string.IsNullOrEmpty(Confirmation)) {
                // A confirmation set explicitly is kept; only an empty one is looked up.
                Confirmation = ResourceContext.ResourceProvider.GetConfirmation(ResourceType, ResourceKey);
            }
        }
    }
}

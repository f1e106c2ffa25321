/*
 * Base link button for the button family. DataBind fills an empty Text, ToolTip and Confirmation
 * from resources keyed by ResourceType and ResourceKey. It also moves long text into the tooltip
 * and turns a character marked with '&' into the access key. AddAttributesToRender turns
 * Confirmation into a client-side confirm() guard and writes NavigateUrl as href, and Render
 * writes a plain label when the control is disabled.
 */
using System;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Utils;
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class LinkButton : System.Web.UI.WebControls.LinkButton
    {
        public LinkButton()
        {
            EnableViewState = false;
        }

        #region Fields (2) 

        private bool _allowAccessKey = true;

        /// <summary>
        /// -1 means no limit; DataBind truncates only when the value is positive.
        /// </summary>
        private int _maxDisplayLength = -1;
        #endregion 

        #region Properties (7) 

        public bool AllowAccessKey
        {
            get { return _allowAccessKey; }
            set { _allowAccessKey = value; }
        }

        public object ItemData
        {
            get { return ViewState["ItemData"]; }
            set { ViewState["ItemData"] = value; }
        }

        public string Confirmation { get; set; }

        public int MaxDisplayLength
        {
            get { return _maxDisplayLength; }
            set { _maxDisplayLength = value; }
        }

        public string NavigateUrl { get; set; }

        public virtual string ResourceKey { get; set; }

        public ResourceType ResourceType { get; set; }

        #endregion 

        #region Methods (4) 

        // Protected Methods (3) 

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            // Example: Confirmation "Delete?" with OnClientClick "doIt();" becomes if
            // (!confirm('Delete?')) return false; else {doIt();}. Without OnClientClick it becomes
            // return confirm('Delete?'). Quotes in the text are escaped so the JavaScript string
            // literal stays intact.
            if (!String.IsNullOrEmpty(Confirmation))
            {
                if (!String.IsNullOrEmpty(OnClientClick))
                {
                    string js = String.Format("if (!confirm('{0}')) return false; else {{{1}}}",
                        JavaScriptUtils.EscapeQuotes(Confirmation), OnClientClick);
                    OnClientClick = js;
                }
                else
                {
                    OnClientClick = String.Format("return confirm('{0}')", JavaScriptUtils.EscapeQuotes(Confirmation));
                }
            }

            if (!String.IsNullOrEmpty(NavigateUrl))
            {
                writer.AddAttribute(HtmlTextWriterAttribute.Href, NavigateUrl);
            }

            base.AddAttributesToRender(writer);
        }

        public override void DataBind()
        {
            // Base binding runs first, so data-bound expressions can set Text, ToolTip or
            // Confirmation before the resource defaults fill the gaps.
            base.DataBind();

            // Resources setup
            if (String.IsNullOrEmpty(Text))
            {
                Text = ApplicationContext.ResourceProvider.GetText(ResourceType, ResourceKey);
                if (String.IsNullOrEmpty(Text))
                {
                    // Keeps a visible marker for a missing text resource instead of an empty link.
                    Text = ResourceConstants.CreateInvalidResourceMessage(ResourceType, ResourceKey, ".Text");
                }
            }
            if (String.IsNullOrEmpty(ToolTip))
            {
                ToolTip = ApplicationContext.ResourceProvider.GetToolTip(ResourceType, ResourceKey);
            }
            if (String.IsNullOrEmpty(Confirmation))
            {
                Confirmation = ApplicationContext.ResourceProvider.GetConfirmation(ResourceType, ResourceKey);
            }

            // Example: with MaxDisplayLength 10 and a 25-character text, the full text replaces
            // the tooltip and Text is shortened by StringUtils.GetShortString.
            if (MaxDisplayLength > 0 && Text.Length > MaxDisplayLength)
            {
                ToolTip = Text;
                Text = CymeVik.Common.Core.Utils.StringUtils.GetShortString(MaxDisplayLength, Text);
            }

            // Runs last so the access-key marker is taken from the final, possibly shortened,
            // text.
            HandleAccessKey();
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // A disabled button renders as a label with the LinkButtonDisabled class, keeping text
            // and tooltip but no link or postback.
            if (!Enabled)
            {
                Label l = new Label();
                l.CssClass = "LinkButtonDisabled";
                l.ToolTip = ToolTip;
                l.Text = Text;
                l.RenderControl(writer);
                return;
            }

            base.Render(writer);
        }

        // Private Methods (1) 

        private void HandleAccessKey()
        {
            // With access keys off, any AccessKey set elsewhere is cleared and '&' stays in the
            // text.
            if (!AllowAccessKey)
            {
                AccessKey = "";
                return;
            }

            // Only the first '&' counts, and only when a character follows it. Example: "&Save"
            // gives AccessKey "S" and text "<u>S</u>ave"; "A&B&C" gives "B" and "A<u>B</u>&C";
            // "Save&" is left unchanged.
            int i = Text.IndexOf("&");
            if (i >= 0 && i < Text.Length - 1)
            {
                string[] split = Text.Split("&".ToCharArray(), 2);
                AccessKey = split[1][0].ToString();
                Text = split[0];
                Text += "<u>";
                Text += AccessKey;
                Text += "</u>";
                Text += split[1].Substring(1);
            }
        }

        #endregion 
    }
}

/*
 * Makes a secure image link open its URL in a popup by turning NavigateUrl into a javascript: URL
 * at render time. The popup uses Target, PopupHeight and PopupWidth.
 */
using System.Web.UI;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class OpenPopupButton : SecureImageLink
    {
        #region Properties
        public int PopupHeight { get; set; }

        public int PopupWidth { get; set; }

        public string Target { get; set; }
        #endregion Properties

        #region Methods
        protected override void Render(HtmlTextWriter writer)
        {
            // The script is built around whatever NavigateUrl holds at render time, so the address
            // must be set before Render.
            NavigateUrl = "javascript: " + JavaScriptUtils.GetOpenPopupScript(NavigateUrl, Target, PopupHeight, PopupWidth);

            base.Render(writer);
        }
        #endregion Methods
    }
}

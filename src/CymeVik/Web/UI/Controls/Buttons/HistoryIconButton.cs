/*
 * Renders an icon button with "PopupWindow" appended to its CSS class and a "variableHistory" link
 * target, and restores the original class after rendering.
 */
using System.Web.UI;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class HistoryIconButton : IconButton
    {
        protected override void Render(HtmlTextWriter writer)
        {
            string cssClass = this.CssClass;

            this.CssClass = this.CssClass + "PopupWindow";
            this.Attributes["target"] = "variableHistory";

            base.Render(writer);

            // Restoring the class keeps the suffix from piling up if the control renders again.
            this.CssClass = cssClass;
        }
    }
}

/*
 * Renders an icon button that opens in the window named variableHistory, adding a popup CSS class
 * only while rendering.
 */
using System.Web;
using System.Web.UI;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Controls.Buttons
{
    public class HistoryIconButton : IconButton
    {
        protected override void Render(HtmlTextWriter writer)
        {
            string saveCssClass = CssClass;
            CssClass += "PopupWindow";
            Attributes["target"] = "variableHistory";

            base.Render(writer);
            // Restoring the saved class keeps the appended text from piling up over repeated
            // renders.
            CssClass = saveCssClass;
        }
    }
}

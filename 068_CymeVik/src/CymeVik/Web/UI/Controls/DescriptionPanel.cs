/*
 * Renders the panel with " DescriptionPanel" appended to its CssClass for this render only, then
 * restores the caller's original class.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Constants;

namespace CymeVik.Web.UI.Controls
{
    public class DescriptionPanel : Panel
    {
        protected override void Render(HtmlTextWriter writer)
        {
            string current = CssClass;
            CssClass += " DescriptionPanel";

            base.Render(writer);
            CssClass = current;
        }
    }

}

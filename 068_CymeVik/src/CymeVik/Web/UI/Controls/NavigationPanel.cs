/*
 * Panel that adds the NavigationPanel CSS class only while rendering, then restores CssClass so
 * repeated renders do not stack it.
 */
using System.Web.UI.WebControls;
using System.Web.UI;

namespace CymeVik.Web.UI.Controls
{
    public class NavigationPanel : Panel
    {
        protected override void Render(HtmlTextWriter writer)
        {
            string cssClass = CssClass;
            CssClass += " NavigationPanel";
            base.Render (writer);
            CssClass = cssClass;
        }
    }
}

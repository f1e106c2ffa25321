using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls
{
    /// <summary>
    ///   A panel that wraps panels
    /// </summary>
    public class NavigationPanel : Panel
    {
        /// <summary>
        ///   Just adds NavigationPanel as the CSS class.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            // The class is restored after rendering, so repeated renders don't keep appending "
            // NavigationPanel".
            var originalCssClass = CssClass;
            CssClass += " NavigationPanel";

            base.Render(writer);

            CssClass = originalCssClass;
        }
    }
}

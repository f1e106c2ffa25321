using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.Controls
{
    public class DescriptionPanel : Panel
    {
        /// <summary>
        /// The class is added only for the duration of rendering and then restored, so CssClass in
        /// view state keeps its original value.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            //store the original css of the description panel
            //in the oldCssClass variable
            string oldCssClass = CssClass;

            //Add "DescriptionPanel" to the CssClass
            //to modify it's position and size
            CssClass += " DescriptionPanel";

            //Render the panel
            base.Render(writer);

            //Reset the CssClass to the Original class
            //so that style isn't carried over by the 
            //"DescriptionPanel" class that we added
            CssClass = oldCssClass;
        }
    }
}

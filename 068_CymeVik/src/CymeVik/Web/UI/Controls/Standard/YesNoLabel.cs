/*
 * A write-only label that shows a resource yes or no text for true or false, and empty text for
 * null.
 */
using CymeVik.Web.UI.Resources;

namespace CymeVik.Web.UI.Controls.Standard
{
    public class YesNoLabel : System.Web.UI.WebControls.Label
    {
        public bool? Value
        {
            set
            {
                if (value == null)
                    Text = "";
                else
                {
                    Text = ResourceListUtils.GetYesNoString(value.Value);
                }
            }
        }
    }
}

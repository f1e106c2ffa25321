/*
 * Label with a write-only nullable Value: true or false shows the yes/no string from
 * ResourceListUtils, and null clears the text.
 */
using System.Web.UI.WebControls;
using CymeVik.Web.UI.Resources;

namespace CymeVik.Web.UI.Controls.Standard
{
    public class YesNoLabel : System.Web.UI.WebControls.Label
    {
        public bool? Value
        {
            set
            {
                if (value.HasValue)
                {
                    Text = ResourceListUtils.GetYesNoString(value.Value);
                }
                else
                {
                    Text = "";
                }
            }
        }
    }
}

/*
 * Table row for one variable; its write-only VariableId sets both the control ID and a variableId
 * attribute, and as a naming container it scopes its children's ids.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
    public class VariableTableRow : TableRow, INamingContainer
    {
        public int VariableId
        {
            set
            {
                ID = value.ToString();
                Attributes["variableId"] = value.ToString();
            }
        }
    }
}

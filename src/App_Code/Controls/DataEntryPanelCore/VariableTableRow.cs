/*
 * Table row keyed by a variable id, which it uses as both its control ID and a variableId HTML
 * attribute; as a naming container it also scopes the IDs of its child controls.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace App_Code.Controls.DataEntryPanelCore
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

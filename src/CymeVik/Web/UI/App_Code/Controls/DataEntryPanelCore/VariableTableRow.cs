/*
 * Table row whose VariableId setter copies the id into its ID and into a variableId attribute.
 */
using System.Web.UI.WebControls;

namespace CymeVik.Web.UI.App_Code.Controls.DataEntryPanelCore
{
	public class VariableTableRow : TableRow, System.Web.UI.INamingContainer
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

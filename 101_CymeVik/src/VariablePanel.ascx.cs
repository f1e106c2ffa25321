/*
 * User control whose GetCode builds text for a hundred variable groups with empty variable lists.
 */
using System;
using System.Text;

public partial class Tests_VariablePanel : System.Web.UI.UserControl
{
    private const string VariableGroup = "'variableGroupId': {0}, 'name': '{1}', 'variables': \r\n\t[\r\n\t\t{2}\r\n\t]";

    protected string GetCode()
    {
        StringBuilder sb = new StringBuilder();

        for (int vg = 0; vg < 100; vg++)
        {
            // For vg = 3 this yields 'variableGroupId': 3, 'name': 'VG3', followed by an empty
            // variables list.
            sb.AppendFormat(VariableGroup, vg, "VG" + vg, "");
        }

        return sb.ToString();
    }

    private void Page_Load(object sender, EventArgs e)
    {
        this.DataBind();
    }
}

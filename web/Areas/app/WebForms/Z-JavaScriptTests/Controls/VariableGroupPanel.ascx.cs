/*
 * User control whose server-side code has only an empty load handler.
 */
using System;

public partial class Z_JavaScriptTests_Controls_VariableGroupPanel : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}

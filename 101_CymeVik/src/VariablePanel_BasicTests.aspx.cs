/*
 * Hosts a script test page; its code-behind does nothing on load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class _content_js_tests_VariablePanel_BasicTests : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}

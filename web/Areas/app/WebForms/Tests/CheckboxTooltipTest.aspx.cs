/*
 * Page code-behind with an empty load handler, so it adds no server-side logic.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Tests_CheckboxTooltipTest : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}

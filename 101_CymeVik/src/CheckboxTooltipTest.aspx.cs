/*
 * Page whose code-behind holds only an empty load handler and adds no server-side behaviour.
 */
using System;

public partial class Tests_CheckboxTooltipTest : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}

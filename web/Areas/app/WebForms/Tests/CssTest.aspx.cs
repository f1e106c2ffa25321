/*
 * Test page whose code-behind adds no behavior; Page_Load is empty.
 */
using System;

public partial class Tests_CssTest : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}

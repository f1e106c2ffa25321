/*
 * Test page with an empty Page_Load and no server-side handlers.
 */
using System;


public partial class Tests_TestLinkButton : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}

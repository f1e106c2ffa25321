/*
 * Test page that data-binds its whole control tree on every request.
 */
using System;

public partial class Tests_TabControl : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        this.DataBind();
    }
}

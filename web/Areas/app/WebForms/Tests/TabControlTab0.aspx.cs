/*
 * Test page that data-binds itself on every request.
 */
using System;


public partial class Tests_TabControlTab0 : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataBind();
    }
}

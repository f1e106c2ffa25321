/*
 * Page that data-binds on every request, both on first load and on postbacks.
 */
using System;
using System.Web;

public partial class Tests_JavascriptScratchTests : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataBind();
    }
}

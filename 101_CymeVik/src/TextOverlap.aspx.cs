/*
 * Test page whose code-behind adds no behavior; Page_Load is empty.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

public partial class Tests_TextOverlap : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}

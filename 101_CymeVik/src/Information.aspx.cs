/*
 * Code-behind that data-binds the whole page on each load.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

public partial class Browser_Information : Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataBind();
    }
}

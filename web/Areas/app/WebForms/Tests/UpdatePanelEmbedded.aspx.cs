/*
 * Test page that binds on every request; Submit_Click calls Update on the Embedded panel and then
 * data-binds it again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Tests_UpdatePanelEmbedded : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        DataBind();
    }

    protected void Submit_Click(object sender, EventArgs e)
    {
        Embedded.Update();
        Embedded.DataBind();
    }
}

/*
 * Test page that binds everything on each load. Submit refreshes and rebinds the Embedded update
 * panel.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

public partial class Tests_UpdatePanelEmbedded : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        this.DataBind();
    }

    protected void Submit_Click(object sender, EventArgs e)
    {
        Embedded.Update();
        Embedded.DataBind();
    }
}

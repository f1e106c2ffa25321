using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

public partial class SystemSetup_ServerConfiguration: System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Every load, postbacks included, evaluates all data-binding expressions on the page and
        // its controls.
        this.DataBind();
    }
}

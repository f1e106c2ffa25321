/*
 * Page that data-binds itself on every load, postbacks included, so the binding expressions in its
 * markup are evaluated on each request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public class SystemSetup_ServerConfiguration: System.Web.UI.Page
{
    #region Event Handlers

    protected void Page_Load(object sender, EventArgs e)
    {
        this.DataBind();
    }

    #endregion

    protected HtmlForm form1;
}

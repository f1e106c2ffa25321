/*
 * Code-behind whose load handler data-binds the page and all its child controls on every request,
 * postbacks included.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

public partial class Browser_Information : System.Web.UI.Page {
    protected void Page_Load(object sender, EventArgs e) {
        this.DataBind();
    }
}

/*
 * Page code-behind whose load handler data-binds the whole page on every request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class _Default : System.Web.UI.Page 
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // No IsPostBack check, so binding expressions are re-evaluated on postbacks too.
        DataBind();
    }
}

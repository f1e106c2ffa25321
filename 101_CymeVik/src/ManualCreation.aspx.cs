/*
 * Evaluates the page's data-binding expressions on each load; there is no other server-side logic
 * here.
 */
using System;
using CymeVik.Common.Core;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

public partial class _content_sql_ManualCreation : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        this.DataBind();
    }
}

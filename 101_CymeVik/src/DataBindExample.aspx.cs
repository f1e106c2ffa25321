/*
 * Page that data-binds only on first load, when Name returns "John"; on postbacks Name returns
 * "leslie", but Page_Load runs no binding then.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Tests_DataBindExample : System.Web.UI.Page
{
    protected string Name
    {
        get
        {
            if (IsPostBack)
                return "leslie";

            return "John";
        }
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            DataBind();
        }
    }
}

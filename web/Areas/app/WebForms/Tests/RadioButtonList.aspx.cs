/*
 * Test page that fills List with the items "1" to "5" on the first request and then binds the
 * page; postbacks skip both steps.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Tests_RadioButtonList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            List.Items.Add("1");
            List.Items.Add("2");
            List.Items.Add("3");
            List.Items.Add("4");
            List.Items.Add("5");

            this.DataBind();
        }
    }

    /// <summary>
    /// Only calls the base renderer, so the page output is unchanged.
    /// </summary>
    protected override void Render(HtmlTextWriter writer)
    {
        base.Render(writer);
    }
}

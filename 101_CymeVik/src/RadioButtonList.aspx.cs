/*
 * Page that adds the items "1" to "5" to the list and binds only on first load, so postbacks do
 * not add the items again. The Render override only calls the base renderer.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using CymeVik.Common.Core.Enums;
using CymeVik.Web.UI.Variables;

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

            DataBind();
        }
    }

    protected override void Render(HtmlTextWriter writer)
    {
        base.Render(writer);
    }
}

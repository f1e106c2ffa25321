/*
 * Page where each event handler writes its own name straight into the response, so the written
 * order shows the order in which the submit click and the two text-change events ran.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Tests_EventOrderTest : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected void SubmitButton_OnClick(object sender, EventArgs e)
    {
        Response.Write("SubmitButton_OnClick");
    }

    protected void TextBox_TextChanged(object sender, EventArgs e)
    {
        Response.Write("TextBox_TextChanged");
    }

    protected void TextBox2_TextChanged(object sender, EventArgs e)
    {
        Response.Write("TextBox2_TextChanged");
    }
}

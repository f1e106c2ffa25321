/*
 * Test page whose link button's server handler writes a message into the response, so the output
 * shows when the server-side click actually runs.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Tests_LinkButtonOnClientClick : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }

    protected void LinkButton_Click(object sender, EventArgs e)
    {
        Response.Write("Server-side click handler fired.");
    }
}

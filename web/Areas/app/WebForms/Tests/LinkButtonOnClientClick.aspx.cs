/*
 * Test page whose LinkButton_Click writes a fixed message to the response when the server-side
 * handler runs.
 */
using System;


public partial class Tests_LinkButtonOnClientClick : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void LinkButton_Click( Object sender, EventArgs e )
    {
        Response.Write( "Server-side click handler fired.");
    }

}

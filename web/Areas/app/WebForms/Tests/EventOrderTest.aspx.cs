/*
 * Test page whose change and click handlers each write their own name to the response, so the
 * output shows the order in which they fire on a postback.
 */
using System;


public partial class Tests_EventOrderTest : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void SubmitButton_OnClick( Object sender, EventArgs e )
    {
        Response.Write( "SubmitButton_OnClick" );
    }

    protected void TextBox_TextChanged( Object sender, EventArgs e )
    {
        Response.Write( "TextBox_TextChanged" );
    }

    protected void TextBox2_TextChanged(object sender, EventArgs e)
    {
        Response.Write("TextBox2_TextChanged");
    }

}

/*
 * Test page whose Blah_Click appends the server's current short time to Panel, so each click shows
 * when that postback ran.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Tests_ButtonTest : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void Blah_Click( object sender, EventArgs e )
    {
        Panel.Controls.Add( new LiteralControl( DateTime.Now.ToShortTimeString() ) );
    }
}

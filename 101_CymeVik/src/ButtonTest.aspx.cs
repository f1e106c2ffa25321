/*
 * Test page where each click of the button appends the current short time to a panel, so repeated
 * clicks add more timestamps.
 */
using System;

using CymeVik.Common.Core;
using CymeVik.Web.UI;
using CymeVik.Web.UI.Controls.Input;
using CymeVik.Web.UI.Core;

public partial class Tests_ButtonTest : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected void Blah_Click(object sender, EventArgs e)
    {
        Panel.Controls.Add(new System.Web.UI.LiteralControl(DateTime.Now.ToShortTimeString()));
    }
}

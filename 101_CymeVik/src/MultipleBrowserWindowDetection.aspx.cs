/*
 * Code-behind whose load handler is empty, so no server-side logic runs on load.
 */
using System;
using System.Web.UI;

public partial class Browser_MultipleBrowserWindowDetection : Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}

/*
 * Test page whose code-behind adds no server-side behavior, since Page_Load has an empty body.
 */
using System;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation;
using CymeVik.Web.UI.Navigation.Pages;

public partial class Tests_TestSessionManager : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}

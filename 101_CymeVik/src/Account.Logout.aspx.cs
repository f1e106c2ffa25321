/*
 * Ends the current session, then redirects the browser to the login page.
 */
using System;
using System.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Navigation.Pages;

public partial class Account_Logout : Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        SecurityUtils.PerformLogout();
        PageLinks.Account.Login.UrlCreator().Redirect();
    }
}

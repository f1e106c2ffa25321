/*
 * The button sets a cookie allowing the unsupported browser, then redirects to login. The cookie
 * persists only when the warning checkbox is unchecked.
 */
using System;
using System.Web;
using System.Web.UI;
using CymeVik.Web.UI.Navigation.Pages;

public partial class Browser_NotSupported : Page
{
    protected void NavigateButton_Click(object sender, EventArgs e)
    {
        var cookie = new HttpCookie("AllowUnsupportedBrowser2", "true");
        // Without Expires it stays a session cookie and is dropped when the browser closes.
        if (!WarnAboutBrowserCheckbox.Checked)
        {
            cookie.Expires = DateTime.MaxValue;
        }
        // Removes any same-named cookie already in the response before adding the new one.
        if (Response.Cookies["AllowUnsupportedBrowser2"] != null)
        {
            Response.Cookies.Remove("AllowUnsupportedBrowser2");
        }
        Response.Cookies.Add(cookie);
        PageLinks.Account.Login.UrlCreator().Redirect();
    }
}

/*
 * Records that the visitor accepts an unsupported browser by setting cookie
 * AllowUnsupportedBrowser2 to "true", then redirects to the account login page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Linq;

public partial class Browser_NotSupported : System.Web.UI.Page {
    protected void NavigateButton_Click(object sender, EventArgs e) {
        HttpCookie ck = new HttpCookie("AllowUnsupportedBrowser2", "true");
        // Left unset, Expires keeps it a session cookie; an unchecked box makes it effectively
        // permanent.
        if (!WarnAboutBrowserCheckbox.Checked) { 
            ck.Expires = DateTime.MaxValue;
        }
        if (Response.Cookies["AllowUnsupportedBrowser2"] != null) {
            Response.Cookies.Remove("AllowUnsupportedBrowser2");
        }
        Response.Cookies.Add(ck);
        CymeVik.Web.UI.Navigation.Pages.PageLinks.Account.Login.UrlCreator().Redirect();
    }
}

using System;
using System.Web;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Resources;
using CymeVik.Web.UI.Utils;

public partial class Account_Login : BasePage, IDoNotEnforcePageId
{
    protected TextBox Username;
    protected PasswordTextBox Password;
    protected System.Web.UI.WebControls.Button LoginButton;
    protected LinkButton ForgotPasswordLink;

    public Account_Login()
    {
        ShowApplicationMenu = false;
        ShowSystemMenu = false;
        ShowTestMode = false;
        AllowAutoComplete = true;
    }

    protected bool IsApplicationLockedAndRemoteConnection
    {
        get
        {
            if (HttpUtils.IsLocalhost())
            {
                return false;
            }
            return IsApplicationLocked;
        }
    }

    protected bool IsApplicationLocked
    {
        get
        {
            bool? isApplicationLocked = (bool?)HttpContext.Current.Application["IsApplicationLocked"];
            return isApplicationLocked != null && isApplicationLocked.Value;
        }
    }

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        return CollectionUtils.CreateCaseInsensitiveHashtable();
    }

    protected void LoginButton_Click(object sender, EventArgs e)
    {
        string username = Username.Text;
        string password = Password.Text;
        LoginResult loginResult = SecurityManager.GetLoginInformation(username, password);
        string errorResourceKey = ErrorMessageResourceUtils.GetResourceKey(loginResult.LoginError);
        if (errorResourceKey != null)
        {
            Page.Validators.Add(new FailedValidation(errorResourceKey));
            return;
        }
        if (loginResult.IsPasswordExpired)
        {
            PageLinks.Account.ChangePassword.UrlCreator(loginResult.UserId).Redirect();
        }
        else
        {
            CymeVik.Web.UI.Core.SecurityUtils.PerformLogin(loginResult);
        }
    }

    private void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            CymeVik.Web.UI.Core.SecurityUtils.PerformLogout();
        }
        BrowserUtils.HandleBrowserIncompatability();

        // Add a cookie to test whether JavaScript is disabled.
        var JavaScriptDetectionCookie = Request.Cookies["JavaScriptEnabled"];
        if(JavaScriptDetectionCookie == null)
        {
            JavaScriptDetectionCookie = new HttpCookie("JavaScriptEnabled", "true");
            Response.Cookies.Add(JavaScriptDetectionCookie);
        }
    }
}

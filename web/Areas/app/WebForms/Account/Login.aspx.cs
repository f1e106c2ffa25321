/*
 * Login page. The button handler signs in through the authentication service with the client
 * address and routes the result three ways: a password-must-change error redirects to
 * change-password, other failures become validation messages, and success starts the session.
 * First loads log out any current session. Every load checks the browser and adds a JavaScript
 * detection cookie when the request lacks one. The application lock flag comes from application
 * state, and requests from localhost never count as locked.
 */
using System;
using System.Linq;
using System.Web;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Errors;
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
            // A missing entry in application state counts as unlocked.
            return isApplicationLocked != null && isApplicationLocked.Value;
        }
    }

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        // Starts from an empty case-insensitive table instead of the global parameters used by the
        // other account pages.
        return CollectionUtils.CreateCaseInsensitiveHashtable();
    }

    protected void LoginButton_Click(object sender, EventArgs e)
    {
        if (!Page.IsValid)
        {
            return;
        }
        string username = Username.Text;
        string password = Password.Text;
        LoginAttempt loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.Login(username, password, Request.ServerVariables["REMOTE_ADDR"], Guid.Empty, null, false);
        // Checked before Success, so a password-change requirement redirects even when the attempt
        // failed. Null Errors count as no such error.
        if (loginAttempt.Errors?.Any(error => error.ErrorDefinition == ErrorDefinition.Legacy.PasswordNeedsToChange) ?? false)
        {
            PageLinks.Account.ChangePassword.UrlCreator(loginAttempt.UserId.Value).Redirect();
        }
        else if (!loginAttempt.Success)
        {
            // Each error from the failed attempt becomes one validation message on the page.
            Page.Validators.Add(new FailedValidation(loginAttempt.Errors.Select(error => error.ToValidationMessage()).ToList()));
        }
        else
        {
            CymeVik.Web.UI.Core.SecurityUtils.PerformLogin((loginAttempt.SubjectLoginResult ?? loginAttempt.LoginResult).UserType, loginAttempt.Session);
        }
    }

    private void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // Logout runs only on first load, so a postback from the login button keeps the state
            // it started with.
            CymeVik.Web.UI.Core.SecurityUtils.PerformLogout(true);
        }
        BrowserUtils.HandleBrowserIncompatability();

        // Add a cookie to test whether JavaScript is disabled.
        var JavaScriptDetectionCookie = Request.Cookies["JavaScriptEnabled"];
        // The cookie is added only when the request arrived without it.
        if(JavaScriptDetectionCookie == null)
        {
            JavaScriptDetectionCookie = new HttpCookie("JavaScriptEnabled", "true");
            Response.Cookies.Add(JavaScriptDetectionCookie);
        }
    }
}

/*
 * Change-password page reached from a link that carries a user id and an expiry time. Each load
 * logs out first and hides the form when the link has expired. On submit, the user's setup data is
 * loaded, the new password is hashed and saved, and the same credentials are used for a fresh
 * login. On success, the session is started through SecurityUtils. The login result and customer
 * are fetched once per request; the customer is the login's selected customer, or its primary one
 * when none is selected.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Customers;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using User = CymeVik.Business.UserNS.User;

public partial class Account_ChangePassword : BasePage
{
    private LoginResult _loginResult;
    private CustomerValue _customer;
    protected HtmlTable ChangePasswordTable;
    protected PasswordTextBox Password;
    protected PasswordTextBox ConfirmPassword;
    protected System.Web.UI.WebControls.Button ChangePasswordButton;
    protected LinkButton ReturnToLoginPageLink;

    public Account_ChangePassword()
    {
        ShowApplicationMenu = false;
        ShowSystemMenu = false;
    }

    protected LoginResult LoginResult
    {
        get
        {
            if (_loginResult == null)
            {
                // Looked up for the EntityId page parameter at the current time, then kept for the
                // rest of the request.
                _loginResult = ServiceLocator<IAuthenticationServices>.Instance.GetLoginResult(null, UserIdBeingManaged, DateTime.Now, null);
            }
            return _loginResult;
        }
    }


    protected CustomerValue Customer
    {
        get
        {
            if (_customer == null)
            {
                // Falls back to the primary customer when the login has no selected customer.
                _customer = CustomerCache.GetValue(LoginResult.UserLogin.SelectedCustomerId ?? LoginResult.UserLogin.PrimaryCustomerId);
            }
            return _customer;
        }
    }

    protected int UserIdBeingManaged
    {
        get
        {
            return PageParameters.Get<int>("EntityId");
        }
    }

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    protected void ChangePassword_Click(object sender, EventArgs e)
    {
        User user = UserManager.SelectSetupData(LoginResult.UserId, null, LoginResult.UserId);
        // Nothing is saved unless every validator on the page passed.
        if (Page.IsValid)
        {
            string password = Password.Text;
            user.SetAndHashPassword(password);
            UserManager.UpdateData(user);
            // Logging in with the new password confirms it was stored and creates the session. A
            // failed attempt only rebinds the page.
            LoginAttempt loginAttempt = ServiceLocator<IAuthenticationServices>.Instance.Login(LoginResult.UserLogin.Username, password, Request.ServerVariables["REMOTE_ADDR"], Guid.Empty, null, false);
            if (loginAttempt.Success)
            {
                // The subject login result's user type is used when present, otherwise the
                // attempt's own login result.
                CymeVik.Web.UI.Core.SecurityUtils.PerformLogin((loginAttempt.SubjectLoginResult ?? loginAttempt.LoginResult).UserType, loginAttempt.Session);
            }
            ReDataBind();
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        SecurityUtils.PerformLogout(true);
        // The expiry arrives as a culture-neutral date string. For example, a link that expired
        // yesterday fails the check below, so only the return-to-login link stays visible.
        DateTime url_expiration = DateUtils.ParseNeutralDateTime(PageParameters.Get("ExpirationDateTime"));
        if (url_expiration < DateTime.Now)
        {
            Page.Validators.Add(new FailedValidation("ChangePasswordLinkExpired"));
            ChangePasswordTable.Visible = false;
            ReturnToLoginPageLink.Visible = true;
        }
    }
}

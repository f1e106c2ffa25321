using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Customers;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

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
                _loginResult = SecurityManager.GetLoginInformation(UserIdBeingManaged);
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
                _customer = CustomerCache.GetValue(LoginResult.CustomerId);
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
        if (Page.IsValid)
        {
            string password = Password.Text;
            user.SetAndHashPassword(password);
            UserManager.UpdateData(user);
            CymeVik.Web.UI.Core.SecurityUtils.PerformLogin(LoginResult);
            ReDataBind();
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        SecurityUtils.PerformLogout();
        DateTime url_expiration = DateUtils.ParseNeutralDateTime(PageParameters.Get("ExpirationDateTime"));
        if (url_expiration < DateTime.Now)
        {
            Page.Validators.Add(new FailedValidation("ChangePasswordLinkExpired"));
            ChangePasswordTable.Visible = false;
            ReturnToLoginPageLink.Visible = true;
        }
    }
}

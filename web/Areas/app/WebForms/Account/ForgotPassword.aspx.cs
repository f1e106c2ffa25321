/*
 * Forgot-password page where the user enters a username, which is looked up through the
 * authentication service. An unknown username, or an account with no email address, adds a failed
 * validation. Otherwise the forgot-password email is sent, the success row is shown and the login
 * panel is hidden.
 */
using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Utils;

public partial class Account_ForgotPassword : BasePage
{
    protected HtmlGenericControl LoginPanelInnerDiv;
    protected HtmlTable ForgotPasswordTable;
    protected TextBox Username;
    protected System.Web.UI.WebControls.Button ResetPasswordButton;
    protected HtmlTableRow RequestPasswordSuccessfulRow;
    protected LinkButton ReturnToLoginPageLink;

    public Account_ForgotPassword()
    {
        ShowApplicationMenu = false;
        ShowSystemMenu = false;
    }

    protected override System.Collections.IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    protected void ResetPassword_Click(object sender, EventArgs e)
    {
        LoginAttempt loginInfo = ServiceLocator<IAuthenticationServices>.Instance.GetLoginAttempt(Username.Text, null, null);
        // With no matching login, the form stays visible next to the error.
        if (loginInfo.UserLogin == null)
        {
            Page.Validators.Add(new FailedValidation("InvalidUsername")); return;
        }

        // The form is hidden before the email check, so an account without an email address shows
        // only the error.
        ForgotPasswordTable.Visible = false;
        RequestPasswordSuccessfulRow.Visible = false;
        // SEND EMAIL
        if (string.IsNullOrEmpty(loginInfo.UserLogin.EmailAddress))
        {
            Page.Validators.Add(new FailedValidation("EmailAddressNotSet"));
            return;
        }
        
        // The email service is given the typed username rather than the looked-up login.
        ServiceLocator<IEmailServices>.Instance.SendForgotPasswordEmail(null, null, Username.Text);
        RequestPasswordSuccessfulRow.Visible = true;
        LoginPanelInnerDiv.Visible = false;
    }
}

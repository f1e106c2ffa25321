using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using CymeVik.Business.Security;
using CymeVik.Business.UserNS;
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
        LoginResult loginInfo = SecurityManager.GetLoginInformation(Username.Text, "");
        if (loginInfo.LoginError == LoginError.InvalidUsername)
        {
            Page.Validators.Add(new FailedValidation("InvalidUsername")); return;
        }

        ForgotPasswordTable.Visible = false;
        RequestPasswordSuccessfulRow.Visible = false;
        // SEND EMAIL
        int userid = loginInfo.UserId;
        User user = UserManager.SelectSetupData(userid, null, userid);
        if (user.IsEmailInvalidValid)
        {
            Page.Validators.Add(new FailedValidation("EmailAddressNotSet"));
            return;
        }
        
        EmailTemplates.SendPasswordResetEmail(user);
        RequestPasswordSuccessfulRow.Visible = true;
        LoginPanelInnerDiv.Visible = false;
    }
}

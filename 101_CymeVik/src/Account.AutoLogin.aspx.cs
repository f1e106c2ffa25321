/*
 * Handles an auto-login link. It first ends any current session, then reads a command, a user id,
 * an optional expiry and a password-change flag from the request parameters. A change-password
 * command redirects straight to the change-password page with a link that expires at
 * DateTime.MaxValue. For any other command, an expired link adds a failed validation and stops. A
 * link that has not expired either redirects to the change-password page or logs the user in with
 * the login information looked up for that id.
 */
using System;
using System.Web.UI;
using CymeVik.Business.Customers;
using CymeVik.Business.Security;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;
using CymeVik.Web.UI.Navigation.Pages;

public partial class Account_AutoLogin : Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        SecurityUtils.PerformLogout();
        ParameterCollection requestParameters = ContextManager.Current.RequestParameters;
        AutoLoginCommand command = requestParameters.Get<AutoLoginCommand>("ST_Command");
        int userId = requestParameters.Get<int>("ST_UserId");
        if (command == AutoLoginCommand.ChangePassword)
        {
            PageLinks.Account.ChangePassword.AutoLoginUrlCreator(userId, DateTime.MaxValue).Redirect();
        }
        else
        {
            DateTime? expirationDateTime = requestParameters.Get<DateTime?>("ST_Expires");
            // Expiry is checked only when ST_Expires is present, so a link without it is never
            // treated as expired. For example, an expiry one minute in the past fails here, and
            // the message carries that date.
            if (expirationDateTime.HasValue && expirationDateTime < DateTime.Now)
            {
                Page.Validators.Add(new FailedValidation(new CymeVik.Common.Core.Validation.ValidationMessage("AutoLoginUrlExpired", expirationDateTime.ToString())));
                return;
            }
            LoginResult loginResult = SecurityManager.GetLoginInformation(userId);
            // The flag is read under the name of the DoesPasswordNeedToBeChanged enum member, not
            // under an ST_ prefixed key like the other parameters.
            bool doesPasswordNeedToBeChanged = requestParameters.Get<bool>(AutoLoginCommand.DoesPasswordNeedToBeChanged.ToString());
            if (doesPasswordNeedToBeChanged)
            {
                PageLinks.Account.ChangePassword.UrlCreator(loginResult.UserId).Redirect();
            }
            else
            {
                SecurityUtils.PerformLogin(loginResult);
            }
        }
    }
}

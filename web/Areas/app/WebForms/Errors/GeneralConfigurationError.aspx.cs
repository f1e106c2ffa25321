/*
 * A login page for the configuration error screen that checks Windows administrator credentials.
 * On the first GET it removes any earlier Windows admin authorization. A successful login marks
 * the session as super user and redirects to the configuration URL; a failed one shows a
 * validation message.
 */
using System;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;

public class Errors_GeneralConfigurationError : System.Web.UI.Page
{

    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Username;
    protected CymeVik.Web.UI.Controls.Input.Generic.TextBox Password;
    protected System.Web.UI.WebControls.Button LoginButton;
    protected void LoginButton_Click(object sender, EventArgs e)
    {
        // A null error means the login succeeded.
        CymeVikError error = SecurityUtils.PerformWindowsAdminLogin(Username.Text, Password.Text);
        if(error != null)
        {
            Validators.Add(FailedValidation.CreateExplicit(ConvertError(error)));
        }
        else
        {
            Session["IsSuperUser"] = true;
            Response.Redirect(ApplicationContext.ConfigurationStatus.GetConfigUrl());            
        }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        if(!IsPostBack)
        {
            // unauthorize the windows admin in this section
            SecurityUtils.DeAuthorizeWindowsAdmin();
        }
    }

    /// <summary>
    /// Three known Windows login errors map to fixed English text, and WindowsLoginFailed also
    /// shows the ErrorCode parameter. Any other error falls back to its ToString.
    /// </summary>
    private static string ConvertError(CymeVikError error)
    {
        if(error.ErrorDefinition == ErrorDefinition.SystemConfiguration.InvalidWindowsCredentials)
        {
            return "Invalid Windows credentials. ";
        }
        if(error.ErrorDefinition == ErrorDefinition.SystemConfiguration.UserNotWindowsAdmin)
        {
            return "User must be in the local administrator group.";
        }
        if(error.ErrorDefinition == ErrorDefinition.SystemConfiguration.WindowsLoginFailed)
        {
            return String.Format("LogonUser failed with error code : {0}", error.Parameters[ErrorParameterKey.ErrorCode]);
        }
        return error.ToString();
    }
}

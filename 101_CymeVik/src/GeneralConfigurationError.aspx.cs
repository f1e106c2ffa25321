/*
 * Offers a super-user login when the application configuration is in error. The first load drops
 * any super-user authorization. A login attempt either shows the returned error as a failed
 * validation or redirects to the configuration URL.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.App_Code.Utils;
using CymeVik.Web.UI.Controls.Input.Generic;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;

public partial class Errors_GeneralConfigurationError : Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            SecurityUtils.DeAuthorizeSuperUser();
        }
    }

    protected void LoginButton_Click(object sender, EventArgs e)
    {
        var error = SecurityUtils.PerformSuperUserLogin(Username.Text, Password.Text);

        // A non-empty string from the login call means failure; null or empty means success.
        if (!string.IsNullOrEmpty(error))
        {
            Validators.Add(FailedValidation.CreateExplicit(error));
        }
        else
        {
            Response.Redirect(ApplicationContext.ConfigurationStatus.GetConfigUrl());
        }
    }
}

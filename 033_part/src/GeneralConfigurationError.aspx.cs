/*
 * Clears the remote-configuration session flag on first load. The login button impersonates the
 * entered account, and a non-empty message from that attempt is shown as a failed validation.
 * Otherwise, if the account is a local administrator, the page sets the flag and redirects to the
 * configuration wizard.
 */
using System;
using System.Web;
using System.Web.UI;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Controls.Input.Validator;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;

public partial class Errors_GeneralConfigurationError : Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
            Session.Remove("AlllowRemoteConfiguration");
    }

    protected void LoginButton_Click(object sender, EventArgs e)
    {
        var impersonate = new CymeVik.Common.Core.ImpersonationHelper(Username.Text, Password.Text);

        var local = impersonate.Impersonate();
        // A non-empty string signals failure, so the admin check is skipped.
        if (!string.IsNullOrEmpty(local))
        {
            Validators.Add(FailedValidation.CreateExplicit(local));
            return;
        }
        try
        {
            if (impersonate.IsLocalAdministrator())
            {
                Session["AlllowRemoteConfiguration"] = true;
                CymeVik.Web.UI.Navigation.Pages.PageLinks.SystemConfiguration.Wizard.UrlCreator().Redirect();
            }
        }
        finally
        {
            // Undoes impersonation even when the admin check or redirect throws.
            impersonate.Unimpersonate();
        }

    }
}

/*
 * Offers administrative database and web.config tools. The delete handler builds a SqlExecutor on
 * the configured connection string, applies any credentials typed into the form, and drops the
 * database. It then restarts the application and rebinds whether or not the drop succeeded, and it
 * shows a failure as a page validation error. Three buttons switch the web service mode to HTTP,
 * HTTPS or both.
 */
using System;
using System.Security.Principal;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Db;
using CymeVik.Web.UI.Controls.Validators;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Utils;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;

public class SystemConfiguration_ControlsSystemTools : BaseUserControl
{
    #region Fields

    private SqlServerConnectionStringManager _connectionStringManager;

    protected System.Web.UI.WebControls.LinkButton DeleteDatabaseButton;

    protected TextBox Username;

    protected TextBox Password;

    protected System.Web.UI.WebControls.RadioButtonList AccountType;

    #endregion

    #region Properties    

    public string DatabaseLogin
    {
        get
        {
            // A null UserId falls back to the Windows identity the current process runs under.
            return (ConnectionStringManager.UserId == null) ? WindowsIdentity.GetCurrent().Name : ConnectionStringManager.UserId;
        }
    }

    protected SqlServerConnectionStringManager ConnectionStringManager
    {
        get
        {
            // The connection string is parsed once, on first read, and reused for the life of this
            // control instance.
            if (_connectionStringManager == null)            
                _connectionStringManager = new SqlServerConnectionStringManager(ApplicationContext.CymeVikSettings.DbConnectionString);
            return _connectionStringManager;
        }
    }

    #endregion

    #region EventHandlers    

    protected void DeleteDatabaseButton_Click(object sender, EventArgs e)
    {
        SqlLoginContext sqlContext = GetSqlAuthorizationContext();
        SqlExecutor executor = new SqlExecutor(ApplicationContext.CymeVikSettings.DbConnectionString);
        try
        {
            // A null context, which an empty password produces, is passed on unchanged.
            executor.SetSecurity(sqlContext);
            executor.DropDatabase();            
        }
        catch (Exception ex)
        {
            // The exception message becomes a failed validator, so the page's validation summary
            // shows it.
            Page.Validators.Add(FailedValidation.CreateExplicit(ex.Message));
        }
        finally
        {
            // Runs after both success and failure, undoing SetSecurity.
            executor.UnsetSecurity();
        }
        // Reached after both a successful drop and a caught failure.
        SystemUtils.RestartApplication();
        ReDataBind();
    }

    private SqlLoginContext GetSqlAuthorizationContext()
    {
        if (String.IsNullOrEmpty(Password.Text)) return null;
        return new SqlLoginContext(Username.Text, Password.Text, AccountType.SelectedValue == "Windows");
    }

    

    protected void ConfigureHttp_Click(object sender, EventArgs e)
    {
        WebConfigUtils.SetServiceType(WebApplicationSecurityMode.Http);
    }

    protected void ConfigureHttps_Click(object sender, EventArgs e)
    {
        WebConfigUtils.SetServiceType(WebApplicationSecurityMode.Https);
    }

    protected void ConfigureBoth_Click(object sender, EventArgs e)
    {
        WebConfigUtils.SetServiceType(WebApplicationSecurityMode.Both);
    }

    #endregion
}

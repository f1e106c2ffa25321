using System;
using System.Collections;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Utils;

public partial class SystemConfiguration_Wizard : UpdateEntityBasePage<ICymeVikSettings>
{
    #region Construction

    /// <summary>
    /// Setup wizard page; it hides the system and application menus, presumably because setup runs
    /// before normal navigation applies.
    /// </summary>
    public SystemConfiguration_Wizard()
    {
        ShowSystemMenu = false;
        ShowApplicationMenu = false;
    }
    #endregion

    #region Data Binding Implementation

    /// <summary>
    /// Order matters: settings are saved first so job registration and the status refresh read the
    /// new values.
    /// </summary>
    public override Boolean OnSave()
    {

        ApplicationContext.CymeVikSettings.Save();

        SystemUtils.RegisterScheduledJobs();

        ApplicationContext.ConfigurationStatus.Refresh();

        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    protected override ICymeVikSettings GetEntity()
    {
        return ApplicationContext.CymeVikSettings;
    }
    #endregion

    protected ICymeVikSettings Configuration_GetData()
    {
        return ApplicationContext.CymeVikSettings;
    }    

    /// <summary>
    /// Refreshes the status without saving, then rebinds so the page shows the new status.
    /// </summary>
    protected void RefreshButton_Click(Object sender, EventArgs e)
    {
        ApplicationContext.ConfigurationStatus.Refresh();

        ReDataBind();
    }

    /// <summary>
    /// After a restart the current session is logged out, so the user signs in again.
    /// </summary>
    protected void RestartApplicationButton_Click(Object sender, EventArgs e)
    {
        ApplicationContext.RestartApplication();

        CymeVik.Web.UI.Navigation.Pages.PageLinks.Account.Logout.UrlCreator().Redirect();
    }

    protected void ReturnToLoginPage_Click(Object sender, EventArgs e)
    {
        CymeVik.Web.UI.Navigation.Pages.PageLinks.Account.Login.UrlCreator().Redirect();
    }
}

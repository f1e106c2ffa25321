/*
 * Presents the application-wide settings as a setup wizard page with the system and application
 * menus turned off. GetEntity and Configuration_GetData both read the settings from
 * ApplicationContext. OnSave saves them and then refreshes the configuration status. The button
 * handlers refresh the status and rebind, restart the application and send the user to logout, or
 * go straight to login.
 */
using System;
using System.Collections;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Utils;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;
using CymeVikSettings = CymeVik.Business.Config.CymeVikSettings;

public partial class SystemConfiguration_Wizard : UpdateEntityBasePage<CymeVikSettings>
{
    #region Construction

    public SystemConfiguration_Wizard()
    {
        ShowSystemMenu = false;
        ShowApplicationMenu = false;
    }
    #endregion

    #region Data Binding Implementation

    /// <summary>
    /// Order matters: settings are saved first so the status refresh reads the new values (the
    /// scheduler rebuilds its jobs itself when the settings change).
    /// </summary>
    public override Boolean OnSave()
    {

        ApplicationContext.CymeVikSettings.Save();

        ApplicationContext.ConfigurationStatus.Refresh();

        return true;
    }

    protected override IDictionary GetDataCacheParameters()
    {
        return ContextManager.Current.GetGlobalParameters();
    }

    protected override CymeVikSettings GetEntity()
    {
        return ApplicationContext.CymeVikSettings;
    }
    #endregion

    /// <summary>
    /// Reads the same ApplicationContext property as GetEntity, so this binding and the page entity
    /// draw on one settings source.
    /// </summary>
    protected CymeVikSettings Configuration_GetData()
    {
        return ApplicationContext.CymeVikSettings;
    }    

    protected void RefreshButton_Click(Object sender, EventArgs e)
    {
        // Refreshing first lets ReDataBind show the recomputed status rather than the previous
        // one.
        ApplicationContext.ConfigurationStatus.Refresh();

        ReDataBind();
    }

    protected void RestartApplicationButton_Click(Object sender, EventArgs e)
    {
        SystemUtils.RestartApplication();

        CymeVik.Web.UI.Navigation.Pages.PageLinks.Account.Logout.UrlCreator().Redirect();
    }

    protected void ReturnToLoginPage_Click(Object sender, EventArgs e)
    {
        CymeVik.Web.UI.Navigation.Pages.PageLinks.Account.Login.UrlCreator().Redirect();
    }
}

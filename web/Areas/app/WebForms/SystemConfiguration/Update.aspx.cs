using System;
using System.Collections;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Utils;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;
using CymeVikSettings = CymeVik.Business.Config.CymeVikSettings;

public partial class SystemConfiguration_Update : UpdateEntityBasePage<CymeVikSettings>
{
    #region Data Binding Implementation

    /// <summary>
    /// Same save order as the wizard: save settings, then refresh the configuration status
    /// (the scheduler rebuilds its jobs itself when the settings change).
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

    /// <summary>
    /// Edits the shared system-wide settings object, not a per-user copy.
    /// </summary>
    protected override CymeVikSettings GetEntity()
    {
        return ApplicationContext.CymeVikSettings;
    }
    #endregion   
}

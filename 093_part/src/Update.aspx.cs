using System;
using System.Collections;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Utils;

public partial class SystemConfiguration_Update : UpdateEntityBasePage<ICymeVikSettings>
{
    #region Data Binding Implementation

    /// <summary>
    /// Same save order as the wizard: save settings, register scheduled jobs, then refresh the
    /// configuration status.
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

    /// <summary>
    /// Edits the shared system-wide settings object, not a per-user copy.
    /// </summary>
    protected override ICymeVikSettings GetEntity()
    {
        return ApplicationContext.CymeVikSettings;
    }
    #endregion   
}

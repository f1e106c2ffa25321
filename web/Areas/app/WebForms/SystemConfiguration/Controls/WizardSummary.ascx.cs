/*
 * Gives the wizard summary markup read-only views of the shared application context's
 * configuration status, database configuration status and log folder existence, re-read on every
 * access.
 */
using System.IO;
using System.Web.UI;
using System.Web.UI.WebControls;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core.UserControls;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;

public class SystemConfiguration_Controls_WizardSummary : BaseUserControl
{
    #region Properties

    protected IConfigurationStatus ConfigurationStatus                  { get { return ApplicationContext.ConfigurationStatus; } }
    /// <summary>
    /// Reached through the overall configuration status, so that status must be non-null here.
    /// </summary>
    protected IDatabaseConfigurationStatus DatabaseConfigurationStatus  { get { return ApplicationContext.ConfigurationStatus.DatabaseConfigurationStatus; } }
    /// <summary>
    /// Reports whether the configured log folder exists on this server, for the summary display.
    /// </summary>
    protected bool DoesLogDirectoryExist                                { get { var logDirectory = ApplicationContext.CymeVikDbSettings.PhysicalLogDirectory; return (Directory.Exists(logDirectory)); } }

    #endregion

    #region Controls

    /// <summary>
    /// ASP.NET assigns this field from the markup control whose ID matches its name.
    /// </summary>
    protected Panel ProgressPanel;

    #endregion
}

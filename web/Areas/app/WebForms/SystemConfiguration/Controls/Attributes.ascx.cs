/*
 * Binds the database-held application settings to a system configuration form and writes edited
 * values back. Read-only properties expose the business assembly version, httpRuntime limits read
 * from the root web.config, and the scheduler's next job time for display. Save copies each input
 * control into the settings entity held by the base class and leaves persisting it to the caller.
 * The run-notifications handler asks the scheduler singleton to start the user notification job,
 * then reloads the current page.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.Web.Configuration;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core.UserControls;
using SystemUtils = CymeVik.Web.UI.Utils.SystemUtils;
using Label = CymeVik.Web.UI.Controls.Standard.Label;
using TextBox = CymeVik.Web.UI.Controls.Input.Generic.TextBox;


public class SystemConfiguration_Controls_Attributes : UpdateEntityUserControl<ICymeVikDbSettings>
{
    #region Properties
    public static string ApplicationVersion
    {
        get
        {
            // Takes the version from the assembly that defines VariableGroup, so it reports that
            // assembly's version and not the web project's.
            Assembly assembly = Assembly.GetAssembly(typeof(VariableGroup));
            return assembly.GetName().Version.ToString();
        }
    }

    public TimeSpan ExecutionTimeout
    {
        get
        {
            // Reads the configuration afresh on every access through HttpRuntimeConfigSection; the
            // cast holds because the httpRuntime section is an HttpRuntimeSection.
            return ((HttpRuntimeSection)HttpRuntimeConfigSection).ExecutionTimeout;
        }
    }

    public int MaxRequestLength
    {
        get
        {
            // The value is in kilobytes, as HttpRuntimeSection defines it.
            return ((HttpRuntimeSection)HttpRuntimeConfigSection).MaxRequestLength;
        }
    }

    public DateTime NotificationNextRun
    {
        get { return CymeVik.Business.Batch.CymeVikScheduler.Instance.NextJobRunTime; }
    }

    public bool ReadOnly { get; set; }

    /// <summary>
    /// Defaults to true, so the header shows unless markup or code turns it off.
    /// </summary>
    public bool ShowHeader { get { return _showHeader; } set { _showHeader = value; } } private bool _showHeader = true;

    #endregion

    #region Private

    private ConfigurationSection HttpRuntimeConfigSection
    {
        get
        {            
            // "~" opens the web.config of the application root; every read of this property loads
            // the file again.
            Configuration configuration = WebConfigurationManager.OpenWebConfiguration("~");            
            ConfigurationSectionGroup systemWebSectionGroup = configuration.SectionGroups["system.web"];
            ConfigurationSection httpRuntimeSection = systemWebSectionGroup.Sections["httpRuntime"];                 
            return httpRuntimeSection;            
        }
    }
    #endregion

    #region Public Methods

    public override void Save()
    {
        ICymeVikDbSettings config = base.Entity;
        // Text fields are converted with TypeConvert, so empty or non-numeric input is handled
        // however that helper handles it.
        config.TimeoutMinutes = TypeConvert.ChangeType<int>(SessionTimeoutMinutes.Text);
        config.LogDirectory = LogDirectory.Text;
        config.LongQueryTimeoutSeconds = TypeConvert.ChangeType<int>(LongQueryTimeoutSeconds.Text);
                

        config.SmtpConfig.Server = SmtpServer.Text;
        config.SmtpConfig.Domain = SmtpServerDomain.Text;
        config.SmtpConfig.Username = SmtpServerUsername.Text;
        config.SmtpConfig.Password = SmtpServerPassword.Text;
        // An empty port box leaves the stored port unchanged; any other text goes through
        // int.Parse, which throws on input such as "25a".
        if (!String.IsNullOrEmpty(SmtpServerPort.Text))
            config.SmtpConfig.Port = int.Parse(SmtpServerPort.Text);

        config.ExternalServerAddress = ExternalUrl.Text;

        config.ResetPasswordFromEmailAddress = ResetPasswordFromEmailAddress.Text;
        config.ResetPasswordValidHours = TypeConvert.ChangeType<int>(ResetPasswordValidHours.Text);
        
        config.SendErrorsToGalriNex = SendErrorsToGalriNex.Checked;

        config.UserNotificationsEnabled = UserNotificationsEnabled.Checked;
        // Interval and start time are passed on as raw strings, and the settings entity does any
        // parsing.
        config.UserNotificationIntervalString = UserNotificationInterval.Text;
        config.UserNotificationStartTimeString = UserNotificationStartTime.Text;        
    }
    #endregion

    #region EventHandlers

    protected void RunNotificationsButton_Click(object sender,
                                                EventArgs e)
    {
        // The job starts only when it is not already running, so repeated clicks do not stack
        // runs.
        CymeVik.Business.Batch.CymeVikScheduler.Instance.StartJobIfNotExecuting(CymeVik.Business.Batch.JobType.UserNotifications);
        // Going back to the current page rebuilds the display, including the next run time.
        SessionManager.PageHistory.ToCurrentPage();
    }
    #endregion   

    #region Controls

    protected CymeVik.Web.UI.Controls.Input.Generic.ValidationSummary ValidationSummary;

    protected Label Label6;

    protected Label Label1;

    protected TextBox SessionTimeoutMinutes;

    protected Label Label2;

    protected System.Web.UI.HtmlControls.HtmlTableCell Td1;

    protected System.Web.UI.HtmlControls.HtmlTableCell Td2;

    protected TextBox LogDirectory;

    protected Label Label3;

    protected System.Web.UI.HtmlControls.HtmlTableCell Td3;

    protected System.Web.UI.HtmlControls.HtmlTableCell Td4;

    protected TextBox ExternalUrl;

    protected Label Label4;

    protected System.Web.UI.HtmlControls.HtmlTableCell Td5;

    protected System.Web.UI.HtmlControls.HtmlTableCell Td6;

    protected TextBox ResetPasswordFromEmailAddress;

    protected TextBox ResetPasswordValidHours;

    protected Label Label5;

    protected System.Web.UI.HtmlControls.HtmlTableCell Td7;

    protected CymeVik.Web.UI.Controls.Standard.YesNoLabel YesNoLabel1;

    protected System.Web.UI.HtmlControls.HtmlTableCell Td8;

    protected System.Web.UI.WebControls.CheckBox SendErrorsToGalriNex;

    protected Label Label7;

    protected TextBox SmtpServer;

    protected TextBox SmtpServerDomain;

    protected TextBox SmtpServerUsername;

    protected TextBox SmtpServerPassword;

    protected TextBox SmtpServerPort;

    protected Label Label8;

    protected TextBox LongQueryTimeoutSeconds;

    protected Label Label10;

    protected System.Web.UI.WebControls.LinkButton LinkButton1;

    protected System.Web.UI.WebControls.CheckBox UserNotificationsEnabled;

    protected TextBox UserNotificationStartTime;

    protected Label Label11;

    protected TextBox UserNotificationInterval;

    protected Label Label9;

    protected Label Label12;

    protected Label Label13;

    protected System.Web.UI.WebControls.Panel Panel1;

    #endregion
}

using System;
using System.Reflection;
using System.Security.Principal;
using System.Web.Configuration;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Db;
using CymeVik.Web.UI.Controls.Standard;
using CymeVik.Web.UI.Core.UserControls;
using Label = CymeVik.Web.UI.Controls.Standard.Label;
using ConnectionStringSettings = System.Configuration.ConnectionStringSettings;
using Table = CymeVik.Web.UI.Controls.Layout.Table;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Controls.Validators;
using System.Configuration;

/// <summary>
/// User control for displaying attributes of the CymeVik system.
/// </summary>
public partial class SystemConfiguration_Controls_Attributes: UpdateEntityUserControl <ICymeVikSettings> {
	/// <summary>
	/// Gets the version of the application
	/// </summary>
	public static string ApplicationVersion {
		get {
			// The version is read from the assembly that defines VariableGroup, not from the web
			// assembly, so both must be versioned together.
			Assembly a = Assembly.GetAssembly (typeof (CymeVik.Business.Variables.VariableGroup));
			return a.GetName().Version.ToString();			
		}
	}

	/// <summary>
	/// Gets the executionTimeout in the web.config
	/// </summary>
	public TimeSpan ExecutionTimeout {
		// The web.config is opened again on each read; the cast assumes the httpRuntime section
		// exposes executionTimeout as a TimeSpan.
		get { return (TimeSpan)HttpRuntimeConfigSection.ElementInformation.Properties["executionTimeout"].Value; }
	}

	/// <summary>
	/// Gets the maxRequestLength in the web.config
	/// </summary>
	public int MaxRequestLength {
		// maxRequestLength comes back as an int in kilobytes as defined by httpRuntime; the cast
		// fails if the property is absent or of another type.
		get { return (int)HttpRuntimeConfigSection.ElementInformation.Properties["maxRequestLength"].Value; }
	}

	private ConfigurationSection HttpRuntimeConfigSection {
		get {
			// "~" opens the configuration of the application root, so the values reflect the root
			// web.config rather than any subfolder.
			Configuration webConfig = WebConfigurationManager.OpenWebConfiguration ("~");
			ConfigurationSectionGroup systemWeb = webConfig.SectionGroups ["system.web"];
			return systemWeb.Sections ["httpRuntime"];
		}
	}

	/// <summary>
	/// Defaults to true so the header shows unless a page turns it off.
	/// </summary>
	private bool _showHeader = true;

	/// <summary>
	/// Gets or sets whether the ReadOnly property is set on controls in the attributes control.
	/// </summary>
	public bool ReadOnly { get; set; }

	/// <summary>
	/// Gets or sets whether to show the header.
	/// </summary>
	public bool ShowHeader { 
		get { return _showHeader; } 
		set { _showHeader = value; }
	}

	/// <summary>
	/// Copies the values entered in the controls into the settings.
	/// </summary>
	public override void Save () {
		// Copies into the shared settings object only; persisting them is left to the caller.
		ICymeVikSettings settings = Entity;

		settings.DbConnectionString = DbConnectionString.Text;
		// ChangeType converts the text to int; how it treats empty or non-numeric text depends on
		// that helper.
		settings.TimeoutMinutes = SessionTimeoutMinutes.Text.ChangeType <int> ();
		settings.LogDirectory = LogDirectory.Text;
		settings.LongQueryTimeoutSeconds = LongQueryTimeoutSeconds.Text.ChangeType <int> ();
		settings.SmtpConfig.Server = SmtpServer.Text;
		settings.SmtpConfig.Domain = SmtpServerDomain.Text;
		settings.SmtpConfig.Username = SmtpServerUsername.Text;
		settings.SmtpConfig.Password = SmtpServerPassword.Text;
		// An empty port keeps the port already stored; non-numeric text makes int.Parse throw.
		if (!String.IsNullOrEmpty (SmtpServerPort.Text))
			settings.SmtpConfig.Port = int.Parse (SmtpServerPort.Text);
		settings.ExternalServerAddress = ExternalUrl.Text;
		settings.ResetPasswordFromEmailAddress = ResetPasswordFromEmailAddress.Text;
		settings.SendErrorsToGalriNex = SendErrorsToGalriNex.Checked;
		settings.UserNotificationsEnabled = UserNotificationsEnabled.Checked;
		settings.UserNotificationIntervalString = UserNotificationInterval.Text;
		settings.UserNotificationStartTimeString = UserNotificationStartTime.Text;
	}
}

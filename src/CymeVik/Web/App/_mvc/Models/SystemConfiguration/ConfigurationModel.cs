/*
 * Edits system configuration as a form: one constructor copies values from CymeVikDbSettings into
 * the properties, Update writes the posted values back into a settings object, and Validate adds
 * form errors before saving. Validation checks the host names, optionally tests SMTP settings
 * through ISystemServices, and checks the remote document directory.
 */
namespace CymeVik.Web.App._mvc.Models.SystemConfiguration
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.ComponentModel.DataAnnotations;
	using global::System.IO;
	using Common.Core.Constants;
	using Common.Core.Utils;
	using Web.UI.Core.Mvc.Extensions;
	using Web.UI.Core.Mvc.Model;
	using Business.Config;
	using Business.Services;
	using Business.Services.Locator;

	public class ConfigurationModel : FormModelBase
	{
		public string ApplicationHelpUrl { get; set; }
		[Required] public string HostName { get; set; }
		/// <summary>
		/// Form-only flag; Update stores it in SmtpConfig and derives AreSettingsValid from it.
		/// </summary>
		public bool IgnoreInvalidSmtpSettings { get; set; }
		public int NewMessageNotificationMinutes { get; set; }
		[Required] public string PortalHostName { get; set; }
		public string RemoteDocumentPath { get; set; }
		public int RewardPointsPerDollar { get; set; }
		public bool SendErrorsToGalriNex { get; set; }
		/// <summary>
		/// Form-only flag that, together with an empty SmtpServer, decides whether Validate runs
		/// the SMTP test.
		/// </summary>
		public bool ShouldValidateSmtpSettings { get; set; }
		public string SmtpDomain { get; set; }
		public bool SmtpEnableSsl { get; set; }
		public string SmtpPassword { get; set; }
		public int SmtpPort { get; set; }
		[Required] public string SmtpServer { get; set; }
		public string SmtpUsername { get; set; }
		[Required] public string SystemAdministratorEmailAddress { get; set; }
		public string TangoApiKey { get; set; }
		public string TangoApiUrl { get; set; }
		public string TangoPlatform { get; set; }
		public string TangoTestApiKey { get; set; }
		public string TangoTestApiUrl { get; set; }
		public string TangoTestGroupId { get; set; }
		public string TangoTestPlatform { get; set; }
		public bool UserNotificationsEnabled { get; set; }

		public ConfigurationModel() { }

		/// <summary>
		/// Fills the form from stored settings, including the SMTP values held in
		/// settings.SmtpConfig.
		/// </summary>
		public ConfigurationModel(CymeVikDbSettings settings)
		{
			HostName = settings.HostName;
			NewMessageNotificationMinutes = settings.NewMessageNotificationMinutes;
			PortalHostName = settings.PortalHostName;
			RemoteDocumentPath = settings.RemoteDocumentPath;
			RewardPointsPerDollar = settings.RewardPointsPerDollar;
			SendErrorsToGalriNex = settings.SendErrorsToGalriNex;
			SmtpDomain = settings.SmtpConfig.Domain;
			SmtpPassword = settings.SmtpConfig.Password;
			SmtpPort = settings.SmtpConfig.Port;
			SmtpServer = settings.SmtpConfig.Server;
			SmtpUsername = settings.SmtpConfig.Username;
			SmtpEnableSsl = settings.SmtpConfig.EnableSsl;
			SystemAdministratorEmailAddress = settings.SystemAdministratorEmailAddress;
			TangoApiUrl = settings.TangoApiUrl;
			TangoTestApiUrl = settings.TangoTestApiUrl;
			UserNotificationsEnabled = settings.UserNotificationsEnabled;
		}

		/// <summary>
		/// Writes form values into the given settings; the caller saves the settings afterwards.
		/// </summary>
		public void Update(CymeVikDbSettings settings)
		{
			settings.HostName = HostName;
			settings.NewMessageNotificationMinutes = NewMessageNotificationMinutes;
			settings.PortalHostName = PortalHostName;
			settings.RemoteDocumentPath = RemoteDocumentPath;
			settings.RewardPointsPerDollar = RewardPointsPerDollar;
			settings.SystemAdministratorEmailAddress = SystemAdministratorEmailAddress;
			settings.SendErrorsToGalriNex = SendErrorsToGalriNex;
			settings.SmtpConfig.IgnoreInvalidSmtpSettings = IgnoreInvalidSmtpSettings;
			// Choosing to ignore invalid SMTP settings marks them as not valid; otherwise they are
			// marked valid.
			settings.SmtpConfig.AreSettingsValid = !IgnoreInvalidSmtpSettings;
			settings.SmtpConfig.Domain = SmtpDomain;
			settings.SmtpConfig.Password = SmtpPassword;
			settings.SmtpConfig.Port = SmtpPort;
			settings.SmtpConfig.Server = SmtpServer;
			settings.SmtpConfig.Username = SmtpUsername;
			settings.SmtpConfig.EnableSsl = SmtpEnableSsl;
			settings.SystemAdministratorEmailAddress = SystemAdministratorEmailAddress;
			settings.TangoApiUrl = TangoApiUrl;
			settings.TangoTestApiUrl = TangoTestApiUrl;
			settings.UserNotificationsEnabled = UserNotificationsEnabled;
		}

		/// <summary>
		/// Collects errors keyed by property name, so each error is attached to its form field.
		/// </summary>
		protected override IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
		{
			var helper = new ReflectionHelper<ConfigurationModel>();
			List<ValidationResult> errors = new List<ValidationResult>();

			if (HostName.Contains("://"))
			{
				errors.AddErrorMessage(helper.PropertyName(t => t.HostName), ErrorCode.InvalidHostName, HostName);
			}
			
			if (PortalHostName.Contains("://"))
			{
				errors.AddErrorMessage(helper.PropertyName(t => t.PortalHostName), ErrorCode.InvalidHostName, PortalHostName);
			}

			if (!IgnoreInvalidSmtpSettings)
			{
				// The test runs only when not ignoring SMTP problems and either the validate flag
				// is set or the server is empty.
				if (ShouldValidateSmtpSettings || String.IsNullOrEmpty(SmtpServer))
				{
					// TestSmtpSettings returns an error message, and a non-empty result is
					// reported against SmtpServer.
					var error = ServiceLocator<ISystemServices>.Instance.TestSmtpSettings(SmtpServer, SmtpDomain, SmtpUsername, SmtpPassword, SmtpPort, SmtpEnableSsl);

					if (!String.IsNullOrEmpty(error))
					{
						errors.AddErrorMessage(helper.PropertyName(t => t.SmtpServer), ErrorCode.InvalidSmtpConfiguration, error);
					}
				}
			}

			// An empty path skips both checks; otherwise a missing directory is reported before
			// writability is tested, so at most one path error is added.
			if (!String.IsNullOrEmpty(RemoteDocumentPath))
			{
				if (!Directory.Exists(RemoteDocumentPath))
				{
					errors.AddErrorMessage(helper.PropertyName(t => t.RemoteDocumentPath), ErrorCode.RemoteDocumentsDirectoryDoesNotExist, RemoteDocumentPath);
				}
				else if (!FileUtils.IsDirectoryWritable(RemoteDocumentPath))
				{
					errors.AddErrorMessage(helper.PropertyName(t => t.RemoteDocumentPath), ErrorCode.RemoteDocumentsDirectoryNotWritable, RemoteDocumentPath);
				}
			}

			return errors;
		}
	}
}

using System;
using System.ComponentModel.DataAnnotations;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using Convert = System.Convert;


namespace CymeVik.Business.Config {
	/// <summary>
	/// Database-backed settings. The path and help URL getters fall back to defaults when nothing
	/// is set.
	/// </summary>
	public class CymeVikDbSettings : NotifyPropertyChangeBase<CymeVikDbSettings> {

		public SmtpConfig SmtpConfig { get; set; } = new SmtpConfig();

		private string _applicationHelpUrl;

		public string ApplicationHelpUrl {
			// An empty value counts as unset here, so the placeholder help URL is returned for
			// both null and "".
			get => string.IsNullOrEmpty(_applicationHelpUrl) ? "http://help.example/wiki" : _applicationHelpUrl;
			set => ChangeProperty(PropertyName((CymeVikDbSettings c) => c.ApplicationHelpUrl), ref _applicationHelpUrl, value);
		}

		public string DbVersion { get; set; }

		/// <summary>
		/// Recomputed on every read from the registered file settings and throws until
		/// RegisterCymeVikSettings has run. AllowHttp switches it from https to http.
		/// </summary>
		public string ExternalServerUrl => ApplicationContext.CymeVikSettings.AllowHttp ? UrlUtils.CreateHostUrl(UrlScheme.Http, HostName) : UrlUtils.CreateHostUrl(UrlScheme.Https, HostName);

		private string _hostName;
		public string HostName  {
			get => _hostName;
			set => ChangeProperty(PropertyName((CymeVikDbSettings c) => c.HostName), ref _hostName, value);
		}

		private DateTime _lastBatchNotRunningCheckTime;

		public DateTime LastBatchNotRunningCheckTime {
			get => _lastBatchNotRunningCheckTime;
			set => ChangeProperty(PropertyName((CymeVikDbSettings c) => c.LastBatchNotRunningCheckTime), ref _lastBatchNotRunningCheckTime, value);
		}

		private int _newMessageNotificationMinutes;

		public int NewMessageNotificationMinutes {
			get => _newMessageNotificationMinutes;
			set => ChangeProperty(PropertyName((CymeVikDbSettings c) => c.NewMessageNotificationMinutes), ref _newMessageNotificationMinutes, value);
		}
				
		private string _physicalContentDirectory;

		/// <summary>
		/// Gets the fully qualified path on the file system that points to the path where content files reside.
		/// </summary>
		public string PhysicalContentDirectory {
			// Only a null value falls back to the mapped site path; an empty string is returned as
			// set. These path setters raise no change notification.
			get => _physicalContentDirectory ?? FileUtils.MapPath("~/_content");
			set => _physicalContentDirectory = value;
		}

		private string _physicalLogDirectory;
		/// <summary>
		/// Gets the fully qualified path on the file system that points to be path where log files reside.
		/// </summary>
		public string PhysicalLogDirectory {
			get => _physicalLogDirectory ?? FileUtils.MapPath("~/App_Data/Logs");
			set => _physicalLogDirectory = value;
		}

		private string _physicalTempDirectory;

		/// <summary>
		/// Gets the fully qualified path on the file system that points to the path where temporary files reside.
		/// </summary>
		public string PhysicalTempDirectory {
			get => _physicalTempDirectory ?? FileUtils.MapPath("~/App_Data/Temp");
			set => _physicalTempDirectory = value;
		}

		private string _portalHostName;

		/// <summary>
		/// Gets or sets the hostname (fully-qualified domain name) part of the portal URL.
		/// </summary>
		public string PortalHostName {
			get => _portalHostName;
			set => ChangeProperty(PropertyName((CymeVikDbSettings c) => c.PortalHostName), ref _portalHostName, value);
		}

		private string _remoteDocumentPath;

		/// <summary>
		/// Gets or sets the URL of the remote document path.
		/// </summary>
		public string RemoteDocumentPath {
			get => _remoteDocumentPath;
			set => ChangeProperty(PropertyName((CymeVikDbSettings c) => c.RemoteDocumentPath), ref _remoteDocumentPath, value);
		}

		private int _rewardPointsPerDollar;

		public int RewardPointsPerDollar {
			get => _rewardPointsPerDollar;
			set => ChangeProperty(PropertyName((CymeVikDbSettings c) => c.RewardPointsPerDollar), ref _rewardPointsPerDollar, value);
		}

		private bool _sendErrorsToGalriNex;

		public bool SendErrorsToGalriNex {
			get => _sendErrorsToGalriNex;
			set => ChangeProperty(PropertyName((CymeVikDbSettings c) => c.SendErrorsToGalriNex), ref _sendErrorsToGalriNex, value);
		}

		private string _systemAdministratorEmailAddress;
		public string SystemAdministratorEmailAddress {
			get => _systemAdministratorEmailAddress;
			set => ChangeProperty(PropertyName((CymeVikDbSettings c) => c.SystemAdministratorEmailAddress), ref _systemAdministratorEmailAddress, value);
		}

		private string _tangoApiUrl;
		public string TangoApiUrl {
			get => _tangoApiUrl;
			set => ChangeProperty(PropertyName((CymeVikDbSettings c) => c.TangoApiUrl), ref _tangoApiUrl, value);
		}

		private string _tangoTestApiUrl;
		public string TangoTestApiUrl {
			get => _tangoTestApiUrl;
			set => ChangeProperty(PropertyName((CymeVikDbSettings c) => c.TangoTestApiUrl), ref _tangoTestApiUrl, value);
		}

		private bool _userNotificationsEnabled;

		public bool UserNotificationsEnabled {
			get => _userNotificationsEnabled;
			set => ChangeProperty(PropertyName((CymeVikDbSettings c) => c.UserNotificationsEnabled), ref _userNotificationsEnabled, value);
		}

		/// <summary>
		/// LastBatchNotRunningCheckTime, DbVersion, ApplicationHelpUrl and the three physical paths
		/// are left out, so the copy takes their defaults. SmtpConfig gets a new object so editing
		/// the copy leaves the original alone.
		/// </summary>
		public CymeVikDbSettings CreateCopy() => new CymeVikDbSettings {
			HostName                     = HostName,
			NewMessageNotificationMinutes = NewMessageNotificationMinutes,
			PortalHostName               = PortalHostName,
			RemoteDocumentPath           = RemoteDocumentPath,
			RewardPointsPerDollar        = RewardPointsPerDollar,
			SendErrorsToGalriNex      = SendErrorsToGalriNex,
			SmtpConfig                  = new SmtpConfig(SmtpConfig.Server, SmtpConfig.Domain, SmtpConfig.Username, SmtpConfig.Password, SmtpConfig.Port, SmtpConfig.AreSettingsValid) {
				EnableSsl               = SmtpConfig.EnableSsl,
				IgnoreInvalidSmtpSettings = SmtpConfig.IgnoreInvalidSmtpSettings
			},
			SystemAdministratorEmailAddress = SystemAdministratorEmailAddress,
			TangoApiUrl                     = TangoApiUrl,
			TangoTestApiUrl                 = TangoTestApiUrl,
			UserNotificationsEnabled        = UserNotificationsEnabled
		};

	}

}

/*
 * Holds the file-based application settings on top of XmlBasedSettings. LoadSettings fills every
 * property from the settings file and supplies a built-in default for each key. SaveSettings
 * writes back only the connection string. All settable properties go through ChangeProperty.
 * DatabaseName is parsed from DbConnectionString on first read and cached until that string is
 * reassigned. Once registered through ApplicationContext.RegisterCymeVikSettings, AllowHttp is
 * read by CymeVikDbSettings.ExternalServerUrl on every access.
 */
using System.Data.SqlClient;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Constants;
using CymeVik.Common.Core.Encryption;

namespace CymeVik.Business.Config {

	public class CymeVikSettings : XmlBasedSettings<CymeVikSettings> {

		public CymeVikSettings() {
		}

		/// <summary>
		/// Passes the settings file path to the base class; the parameterless constructor passes
		/// nothing.
		/// </summary>
		public CymeVikSettings( string settingsFile ) : base(settingsFile) {
		}



		private bool _allowCulturePreference;

		public bool AllowCulturePreference {
			get => _allowCulturePreference;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.AllowCulturePreference), ref _allowCulturePreference, value);
		}

		private bool _allowHttp;

		/// <summary>
		/// Read on every access to CymeVikDbSettings.ExternalServerUrl, so changing it switches
		/// later URLs between https (false) and http (true) without rebuilding anything.
		/// </summary>
		public bool AllowHttp {
			get => _allowHttp;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.AllowHttp), ref _allowHttp, value);
		}

		private int _apiRequestsPerMinuteAllowed;

		public int ApiRequestsPerMinuteAllowed {
			get => _apiRequestsPerMinuteAllowed;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.ApiRequestsPerMinuteAllowed), ref _apiRequestsPerMinuteAllowed, value);
		}

		private int _captchaMinPassScore;

		public int CaptchaMinPassScore {
			get => _captchaMinPassScore;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.CaptchaMinPassScore), ref _captchaMinPassScore, value);
		}

		private string _captchaPrivateKey;

		public string CaptchaPrivateKey {
			get => _captchaPrivateKey;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.CaptchaPrivateKey), ref _captchaPrivateKey, value);
		}

		private string _captchaVerifyUrl;

		public string CaptchaVerifyUrl {
			get => _captchaVerifyUrl;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.CaptchaVerifyUrl), ref _captchaVerifyUrl, value);
		}

		/// <summary>
		/// Cache of the parsed connection string behind DatabaseName; null means it has not been
		/// built since DbConnectionString was last assigned.
		/// </summary>
		private SqlConnectionStringBuilder _connectionStringManager;

		/// <summary>
		/// Derived from DbConnectionString, not stored; e.g. the default connection string gives
		/// "CymeVik".
		/// </summary>
		public string DatabaseName {
			get {
				// Built on first read, so a malformed DbConnectionString throws ArgumentException
				// here rather than when it is assigned.
				if ( _connectionStringManager == null )
					_connectionStringManager = new SqlConnectionStringBuilder(DbConnectionString);

				// Returns the connection string's initial catalog, or an empty string when the
				// connection string names none.
				return _connectionStringManager.InitialCatalog;
			}
		}

		private string _dbConnectionString;

		public string DbConnectionString {
			get => _dbConnectionString;
			set {
				ChangeProperty(PropertyName((CymeVikSettings c) => c.DbConnectionString), ref _dbConnectionString, value);

				// When this changes the new values are not in the _connectionStringManager so CS will re-init it.
				_connectionStringManager = null;
				}
		}

		private bool _rawImportGrantAllRoles;

		public bool RawImportGrantAllRoles {
			get => _rawImportGrantAllRoles;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.RawImportGrantAllRoles), ref _rawImportGrantAllRoles, value);
		}

		private bool _reloadSession;

		public bool ReloadSession {
			get => _reloadSession;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.ReloadSession), ref _reloadSession, value);
		}


		private bool _encryptParameters;

		public bool EncryptParameters {
			get => _encryptParameters;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.EncryptParameters), ref _encryptParameters, value);
		}

		private bool _encryptRawExport;

		public bool EncryptRawExport {
			get => _encryptRawExport;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.EncryptRawExport), ref _encryptRawExport, value);
		}

		private string _errorEmailAddress;

		public string ErrorEmailAddress {
			get => _errorEmailAddress;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.ErrorEmailAddress), ref _errorEmailAddress, value);
		}

		private int _emailerIntervalSeconds;

		public int EmailerIntervalSeconds {
			get => _emailerIntervalSeconds;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.EmailerIntervalSeconds), ref _emailerIntervalSeconds, value);
		}

		private int _orphanedSessionTimeoutMinutes;

		public int OrphanedSessionTimeoutMinutes {
			get => _orphanedSessionTimeoutMinutes;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.OrphanedSessionTimeoutMinutes), ref _orphanedSessionTimeoutMinutes, value);
		}

		private int _rewardCardAssumeFailureMinutes;

		public int RewardCardAssumeFailureMinutes {
			get => _rewardCardAssumeFailureMinutes;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.RewardCardAssumeFailureMinutes), ref _rewardCardAssumeFailureMinutes, value);
		}

		private int _urlPingSeconds;

		public int UrlPingSeconds {
			get => _urlPingSeconds;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.UrlPingSeconds), ref _urlPingSeconds, value);
		}

		private bool _ignoreInvalidSmtpServer;

		public bool IgnoreInvalidSmtpServer {
			get => _ignoreInvalidSmtpServer;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.IgnoreInvalidSmtpServer), ref _ignoreInvalidSmtpServer, value);
		}



		private bool _schedulerActive;

		/// <summary>
		/// Gets or sets a value indicating whether the CymeVik scheduler is executing background batch processes.
		/// </summary>
		public bool SchedulerActive {
			get => _schedulerActive;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.SchedulerActive), ref _schedulerActive, value);
		}

		private int _smtpMonitorIntervalSeconds;
		/// <summary>
		/// Number of seconds between runs of the SMTP status monitor.
		/// </summary>
		public int SmtpMonitorIntervalSeconds {
			get => _smtpMonitorIntervalSeconds;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.SmtpMonitorIntervalSeconds), ref _smtpMonitorIntervalSeconds, value);
		}

		private int _smtpConfigurationTestTimeoutSeconds;
		/// <summary>
		/// Number of seconds to wait for an SMTP server response when testing an SMTP server configuration.
		/// </summary>
		public int SmtpConfigurationTestTimeoutSeconds {
			get => _smtpConfigurationTestTimeoutSeconds;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.SmtpConfigurationTestTimeoutSeconds), ref _smtpConfigurationTestTimeoutSeconds, value);
		}

		private int _smtpConfigurationWarningSeconds;
		/// <summary>
		/// Number of seconds after which to warn about the SMTP server configuration.
		/// </summary>
		public int SmtpConfigurationWarningSeconds {
			get => _smtpConfigurationWarningSeconds;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.SmtpConfigurationWarningSeconds), ref _smtpConfigurationWarningSeconds, value);
		}

		private int _subjectNotificationsIntervalSeconds;
		/// <summary>
		/// Number of seconds related to the Subject Notifications scheduler.
		/// </summary>
		public int SubjectNotificationsIntervalSeconds {
			get => _subjectNotificationsIntervalSeconds;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.SubjectNotificationsIntervalSeconds), ref _subjectNotificationsIntervalSeconds, value);
		}

		private int _urlConfigurationWarningSeconds;
		/// <summary>
		/// Number of seconds related to the URL Ping scheduler warnings.
		/// </summary>
		public int UrlConfigurationWarningSeconds {
			get => _urlConfigurationWarningSeconds;
			set => ChangeProperty(PropertyName((CymeVikSettings c) => c.UrlConfigurationWarningSeconds), ref _urlConfigurationWarningSeconds, value);
		}


		/// <summary>
		/// With EncryptParameters on, the field name and value go to
		/// EncryptionUtils.EncryptModelParameter. With it off, the value's ToString text is
		/// returned unchanged, so value must be non-null on that path.
		/// </summary>
		public string EncryptModelParameter(string fieldName, object value) => EncryptParameters ? EncryptionUtils.EncryptModelParameter(fieldName, value, null) : value.ToString();

		/// <summary>
		/// Writes only DbConnectionString; changes to any other property in this class are not
		/// persisted by this method.
		/// </summary>
		public override void SaveSettings() {
			SetSetting("DbConnectionString", DbConnectionString);
		}

		/// <summary>
		/// Each value is assigned through its property setter, so ChangeProperty runs for every
		/// key, and the DbConnectionString assignment also drops the cached builder. Where
		/// GetSetting takes a second argument, it supplies the default for that key.
		/// </summary>
		protected override void LoadSettings() {
			AllowCulturePreference                = GetSetting(CymeVikSetting.AllowCulturePreference).ChangeType(false);
			AllowHttp                             = GetSetting(CymeVikSetting.AllowHttp).ChangeType(false);
			ApiRequestsPerMinuteAllowed           = GetSetting(CymeVikSetting.ApiRequestsPerMinuteAllowed, 60);
			// The default points at the local default SQL Server instance with Windows integrated
			// security, a 4096-byte packet size and the CymeVik catalog.
			DbConnectionString                    = GetSetting("DbConnectionString", "data source=(local);integrated security=sspi;persist security info=True;packet size=4096;initial catalog=CymeVik");
			CaptchaMinPassScore                   = GetSetting(CymeVikSetting.CaptchaMinPassScore, 5);
			CaptchaPrivateKey                     = GetSetting(CymeVikSetting.CaptchaPrivateKey, "YOUR_CAPTCHA_PRIVATE_KEY");
			CaptchaVerifyUrl                      = GetSetting(CymeVikSetting.CaptchaVerifyUrl, "https://www.google.com/recaptcha/api/siteverify");
			// Defaults to 300 seconds, which is 5 minutes, the same as UrlPingSeconds.
			EmailerIntervalSeconds                = GetSetting(CymeVikSetting.EmailerIntervalSeconds, 300);
			// Both encryption flags default to true, so EncryptModelParameter encrypts unless the
			// file turns EncryptParameters off.
			EncryptParameters                     = GetBooleanSetting(CymeVikSetting.EncryptParameters, true);
			EncryptRawExport                      = GetBooleanSetting(CymeVikSetting.EncryptRawExport, true);
			// Unlike the other keys this one has no default: an absent key leaves
			// ErrorEmailAddress null rather than empty.
			ErrorEmailAddress                     = DoesSettingExist(CymeVikSetting.ErrorEmailAddress) ? GetSetting(CymeVikSetting.ErrorEmailAddress) : null;
			// IgnoreInvalidSmtpServer, RawImportGrantAllRoles and ReloadSession default to false,
			// so each stays off unless the file sets it.
			IgnoreInvalidSmtpServer               = GetSetting(CymeVikSetting.IgnoreInvalidSmtpServer, false);
			RawImportGrantAllRoles                = GetSetting(CymeVikSetting.RawImportGrantAllRoles, false);
			ReloadSession                         = GetSetting(CymeVikSetting.ReloadSession, false);
			// Defaults to 20 minutes.
			RewardCardAssumeFailureMinutes        = GetSetting(CymeVikSetting.RewardCardAssumeFailureMinutes, 20);
			// The scheduler defaults to active when the key is missing.
			SchedulerActive                       = GetSetting(CymeVikSetting.SchedulerActive, true);
			// The timeout defaults to 5 seconds; OrphanedSessionTimeoutMinutes below also defaults
			// to 5, but counts minutes.
			SmtpConfigurationTestTimeoutSeconds   = GetSetting(CymeVikSetting.SmtpConfigurationTestTimeoutSeconds, 5);
			OrphanedSessionTimeoutMinutes         = GetSetting(CymeVikSetting.OrphanedSessionTimeoutMinutes, 5);
			// 14400 seconds is 4 hours; the subject notification interval and the URL warning
			// threshold below use the same default.
			SmtpConfigurationWarningSeconds       = GetSetting(CymeVikSetting.SmtpConfigurationWarningSeconds, 14400);
			// 10800 seconds is 3 hours between SMTP monitor runs by default.
			SmtpMonitorIntervalSeconds            = GetSetting(CymeVikSetting.SmtpMonitorIntervalSeconds, 10800);
			SubjectNotificationsIntervalSeconds   = GetSetting(CymeVikSetting.SubjectNotificationsIntervalSeconds, 14400);
			UrlConfigurationWarningSeconds        = GetSetting(CymeVikSetting.UrlConfigurationWarningSeconds, 14400);
			// URL pings default to every 5 minutes (300 seconds).
			UrlPingSeconds                        = GetSetting(CymeVikSetting.UrlPingSeconds, 300);
		}
	}

}

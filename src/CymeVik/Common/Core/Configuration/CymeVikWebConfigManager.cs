/*
 * Exposes typed application settings that the base WebConfigManager reads from and writes to the
 * web configuration. Each property caches its raw value in a private field on first read. Strings
 * use null and integers use int.MinValue as the not-yet-read marker. Setters update that field and
 * then write the setting back, except that three flag setters skip the write when
 * IsWebConfigFileNull is true. Flags are stored as T or F. Some count as true unless the value is
 * F, and others only when it is exactly T.
 */
using CymeVik.Common.Core.Utils;
using System.Data.SqlTypes;

namespace CymeVik.Common.Core.Configuration
{
	public sealed class CymeVikWebConfigManager : WebConfigManager
	{
		private string _dbConnectionString;
		public string DbConnectionString
		{
			get
			{
				// A null read is not cached, because null is also the not-yet-read marker, so the
				// setting is read again on the next get.
				if (_dbConnectionString == null)
				{
					_dbConnectionString = GetApplicationSettingString("DbConnectionString");
				}
				return _dbConnectionString;
			}
			set 
			{
				_dbConnectionString = value;
				SetApplicationSetting ("DbConnectionString", value);
			}
		}

		/// <summary>
		/// Not cached. Every get and set re-reads DbConnectionString from the file; a set here also
		/// updates the cached _dbConnectionString.
		/// </summary>
		public string DatabaseName
		{
			get
			{
				string connectionString = GetApplicationSettingString("DbConnectionString");
				SqlServerConnectionStringManager manager = new SqlServerConnectionStringManager(connectionString);
				return manager.InitialCatalog;
			}
			set
			{
				string connectionString = GetApplicationSettingString("DbConnectionString");
				SqlServerConnectionStringManager manager = new SqlServerConnectionStringManager(connectionString);
				manager.InitialCatalog = value;
				_dbConnectionString = manager.ConnectionString;
				SetApplicationSetting("DbConnectionString", manager.ConnectionString);
			}
		}

		private string _encryptParameters;
		public bool EncryptParameters
		{
			get
			{
				if (_encryptParameters == null)
				{
					_encryptParameters = GetApplicationSettingString("EncryptParameters");
				}
				// Anything other than F, including null, counts as true, so encryption is on
				// unless it is switched off.
				return (_encryptParameters != "F");
			}
			set 
			{
				// Without a config file the value lives only in this instance's cache.
				if (IsWebConfigFileNull)
				{
					_encryptParameters = (value ? "T" : "F");
					return;
				}

				string encryptParameters = value ? "T" : "F";
				_encryptParameters = encryptParameters;
				SetApplicationSetting ("EncryptParameters", encryptParameters);
			}
		}

		private string _errorLogFileName;
		public string LogDirectory
		{
			get
			{
				if (_errorLogFileName == null)
				{
					string logFile = GetApplicationSettingString("LogDirectory");
					// When the setting reads null, this falls back to
					// DevelopmentEnvironment.ErrorLogFile. The fallback is cached as well, so the
					// setting is not read again.
					_errorLogFileName = logFile ?? DevelopmentEnvironment.ErrorLogFile;
				}
				return _errorLogFileName;
			}
			set
			{
				_errorLogFileName = value;
				SetApplicationSetting("LogDirectory", value);
			}
		}

		private int _longQueryCommandTimeout = int.MinValue;
		public int LongQueryCommandTimeout
		{
			get
			{
				if(_longQueryCommandTimeout == int.MinValue)
				{
					string setting = GetApplicationSettingString("LongQueryCommandTimeout");
					// int.Parse throws when the setting is null or not a number. There is no
					// default here, unlike ResetPasswordValidHours.
					_longQueryCommandTimeout = int.Parse(setting);
				}
				return _longQueryCommandTimeout;
			}
			set
			{
				_longQueryCommandTimeout = value;
				SetApplicationSetting("LongQueryCommandTimeout", value.ToString() );
			}
		}

		private string _isPasswordResetRequestAllowed;
		public bool IsPasswordResetRequestAllowed
		{
			get
			{
				// When StringUtils.IsEmpty reports SmtpServer empty, the result is false before
				// this flag is even read, so resets also depend on the mail server setting.
				if (StringUtils.IsEmpty(SmtpServer))
				{
					return false;
				}
				if (_isPasswordResetRequestAllowed == null)
				{
					_isPasswordResetRequestAllowed = GetApplicationSettingString("IsPasswordResetAllowed");
				}
				return _isPasswordResetRequestAllowed == "T";
			}
			set
			{
				if (IsWebConfigFileNull)
				{
					_isPasswordResetRequestAllowed = (value ? "T" : "F");
					return;
				}

				string isPasswordResetAllowed = value ? "T" : "F";
				_isPasswordResetRequestAllowed = isPasswordResetAllowed;
				SetApplicationSetting("IsPasswordResetAllowed", isPasswordResetAllowed);
			}
		}

		private string _isSecurityOn;
		public bool IsSecurityOn
		{
			get
			{
				if (_isSecurityOn == null)
				{
					_isSecurityOn = GetApplicationSettingString("IsSecurityOn");
				}
				// Security stays on unless the value is exactly F.
				return _isSecurityOn != "F";
			}
			set 
			{
				if (IsWebConfigFileNull)
				{
					_isSecurityOn = (value ? "T" : "F");
					return;
				}

				string isSecurityOn = value ? "T" : "F";
				_isSecurityOn = isSecurityOn;
				SetApplicationSetting ("IsSecurityOn", isSecurityOn);
			}
		}

		private string _loginUrl;
		public string LoginUrl
		{
			get
			{
				if (_loginUrl == null)
				{
					string path = GetApplicationSettingString("LoginUrl");
					_loginUrl = path;
				}
				return _loginUrl;
			}
			set
			{
				_loginUrl = value;
				SetApplicationSetting ("LoginUrl", value);
			}
		}

		private int _pageTimeOut = int.MinValue;
		public int PageTimeOut
		{
			get
			{
				if (_pageTimeOut == int.MinValue)
				{
					string setting = GetApplicationSettingString("PageTimeout");
					// Parsed like LongQueryCommandTimeout, so a null or non-numeric value throws
					// on first read.
					_pageTimeOut = int.Parse(setting);
				}
				return _pageTimeOut;
			}
			set 
			{
				_pageTimeOut = value;
				SetApplicationSetting("PageTimeout", value.ToString() );
				// Forms authentication gets twice the page timeout plus one, and session state
				// gets one more than the page timeout. Example: 20 gives 41 and 21.
				FormsAuthenticationTimeOut = (SqlInt32) (  (value * 2) + 1 );
				SessionStateTimeOut = (SqlInt32) (value + 1 );
			}
		}

		private string _reportDbConnectionString;
		public string ReportDbConnectionString
		{
			get
			{
				if (_reportDbConnectionString == null)
				{
					_reportDbConnectionString = GetApplicationSettingString("ReportDbConnectionString");
				}
				return _reportDbConnectionString;
			}
			set
			{
				_reportDbConnectionString = value;
				SetApplicationSetting ("ReportDbConnectionString", value);
			}
		}

		private string _reportFolder;
		public string ReportFolder
		{
			get
			{
				if (_reportFolder == null)
				{
					_reportFolder = GetApplicationSettingString("ReportFolder");
				}
				return _reportFolder;
			}
			set
			{
				_reportFolder = value;
				SetApplicationSetting("ReportFolder", value);
			}
		}

		private string _reportingServicesDomain;
		public string ReportingServicesDomain
		{
			get
			{
				if (_reportingServicesDomain == null)
				{
					_reportingServicesDomain = GetApplicationSettingString("ReportingServicesDomain");
				}
				return _reportingServicesDomain;
			}
			set
			{
				_reportingServicesDomain = value;
				SetApplicationSetting("ReportingServicesDomain", value);
			}
		}

		private string _reportingServicesPassword;
		public string ReportingServicesPassword
		{
			get
			{
				if (_reportingServicesPassword == null)
				{
					_reportingServicesPassword = GetApplicationSettingString("ReportingServicesPassword");
				}
				return _reportingServicesPassword;
			}
			set
			{
				_reportingServicesPassword = value;
				SetApplicationSetting("ReportingServicesPassword", value);
			}
		}

		private string _reportingServicesUrl;
		public string ReportingServicesUrl
		{
			get
			{
				if (_reportingServicesUrl == null)
				{
					_reportingServicesUrl = GetApplicationSettingString("ReportingServicesUrl");
				}
				return _reportingServicesUrl;
			}
			set
			{
				_reportingServicesUrl = value;
				SetApplicationSetting("ReportingServicesUrl", value);
			}
		}

		private string _reportingServicesUsername;
		public string ReportingServicesUsername
		{
			get
			{
				if (_reportingServicesUsername == null)
				{
					_reportingServicesUsername = GetApplicationSettingString("ReportingServicesUsername");
				}
				return _reportingServicesUsername;
			}
			set
			{
				_reportingServicesUsername = value;
				SetApplicationSetting("ReportingServicesUsername", value);
			}
		}

		private string _reportsRootPath;
		public string ReportsRootPath
		{
			get
			{
				if (_reportsRootPath == null)
				{
					_reportsRootPath = GetApplicationSettingString("ReportsRootPath");
				}
				return _reportsRootPath;
			}
			set
			{
				_reportsRootPath = value;
				SetApplicationSetting("ReportsRootPath", value);
			}
		}

		private int _resetPasswordValidHours = int.MinValue;
		public int ResetPasswordValidHours
		{
			get
			{
				if(_resetPasswordValidHours == int.MinValue)
				{
					string hours = GetApplicationSettingString("ResetPasswordValidHours");
					try
					{
						_resetPasswordValidHours = int.Parse(hours);
					}
					catch
					{
						// A null or non-numeric value falls back to 2 hours, and that fallback is
						// cached.
						_resetPasswordValidHours = 2;
					}
				}
				return _resetPasswordValidHours;
			}
			set
			{
				_resetPasswordValidHours = value;
				SetApplicationSetting("ResetPasswordValidHours", value.ToString() );
			}
		}
 
		private string _sendErrorsToGalriNex;
		public bool SendErrorsToGalriNex
		{
			get
			{
				if (_sendErrorsToGalriNex == null)
				{
					_sendErrorsToGalriNex = GetApplicationSettingString("SendErrorsToGalriNex");
				}
				return _sendErrorsToGalriNex == "T";
			}
			set 
			{
				// This setter has no IsWebConfigFileNull check, so it always calls
				// SetApplicationSetting.
				_sendErrorsToGalriNex = value ? "T" : "F";
				SetApplicationSetting ("SendErrorsToGalriNex", _sendErrorsToGalriNex);
			}
		}

		private string _smtpServer;
		public string SmtpServer
		{
			get
			{
				if (_smtpServer == null)
				{
					_smtpServer = GetApplicationSettingString("SmtpServer");
				}
				return _smtpServer;
			}
			set
			{
				_smtpServer = value;
				SetApplicationSetting ("SmtpServer", value);
			}
		}

		private string _cymeVikApplication;
		/// <summary>
		/// Read-only. It is true only when the setting is exactly T.
		/// </summary>
		public bool CymeVikApplication
		{
			get
			{
				if (_cymeVikApplication == null)
				{
					_cymeVikApplication = GetApplicationSettingString("CymeVikApplication");
				}
				return _cymeVikApplication == "T";
			}
		}

		private string _useDebugErrorPage;
		public bool UseDebugErrorPage
		{
			get
			{
				if (_useDebugErrorPage == null)
				{
					_useDebugErrorPage = GetApplicationSettingString("UseDebugErrorPage");
				}
				return _useDebugErrorPage == "T";
			}
			set
			{
				string use = value ? "T" : "F";
				_useDebugErrorPage = use;
				SetApplicationSetting ("UseDebugErrorPage", use);
			}
		}

		private string _userNotificationFromEmailAddress;
		public string UserNotificationFromEmailAddress
		{
			get
			{
				if (_userNotificationFromEmailAddress == null)
				{
					string path = GetApplicationSettingString("UserNotificationFromEmailAddress");
					_userNotificationFromEmailAddress = path;
				}
				return _userNotificationFromEmailAddress;
			}
			set
			{
				_userNotificationFromEmailAddress = value;
				SetApplicationSetting ("UserNotificationFromEmailAddress", value);
			}
		}

		public CymeVikWebConfigManager() {}

		public void  RemoveIsSecurityOnNode()
		{
			// Passes null as the IsSecurityOn value. The cached _isSecurityOn is left unchanged,
			// so IsSecurityOn on this instance still returns the earlier value.
			SetApplicationSetting("IsSecurityOn", null);
		}
	}
}

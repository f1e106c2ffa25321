/*
 * Holds the configuration key names, one string per setting. Several keys differ from the
 * settings-interface properties with similar names, so take each key from here rather than
 * deriving it from a property name.
 */
namespace CymeVik.Common.Core.Constants
{
	public static class ConstantsConfigurationProperty
	{
		public const string ADMINISTRATIVE_SERVICES_URL = "AdministrativeServicesUrl";
		public const string DB_CONNECTION_STRING = "DbConnectionString";
		public const string ENCRYPT_PARAMETERS = "EncryptParameters";
		public const string LOG_DIRECTORY = "LogDirectory";
		/// <summary>
		/// The key leaves out "Request": its value is "IsPasswordResetAllowed".
		/// </summary>
		public const string IS_PASSWORD_RESET_REQUEST_ALLOWED = "IsPasswordResetAllowed";
		public const string IS_SECURITY_ON = "IsSecurityOn";
		public const string LOGIN_URL = "LoginUrl";
		/// <summary>
		/// The key "LongQueryCommandTimeout" differs from the settings property
		/// LongQueryTimeoutSeconds in ICymeVikDbSettings.
		/// </summary>
		public const string LONG_QUERY_COMMAND_TIMEOUT = "LongQueryCommandTimeout";
		public const string RESET_PASSWORD_VALID_HOURS = "ResetPasswordValidHours";
		public const string SMTP_SERVER = "SmtpServer";
		public const string SEND_ERRORS_TO_GALRINEX = "SendErrorsToGalriNex";
		public const string CYMEVIK_APPLICATION = "CymeVikApplication";
		public const string PAGE_TIMEOUT = "PageTimeout";
		public const string USE_DEBUG_ERROR_PAGE = "UseDebugErrorPage";
		/// <summary>
		/// Neither settings interface declares a property with this name or with the
		/// restart-interval name below.
		/// </summary>
		public const string USER_NOTIFICATION_FROM_EMAIL_ADDRESS = "UserNotificationFromEmailAddress";
		public const string USER_NOTIFICATION_RESTART_INTERVAL = "UserNotificationRestartInterval";
		public const string USER_NOTIFICATION_START_TIME = "UserNotificationStartTime";
	}
}

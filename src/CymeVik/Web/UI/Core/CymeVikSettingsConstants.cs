/*
 * Holds the string keys used to look up application settings, so every caller spells them the same
 * way. Several key strings carry a "Dev." prefix that their constant names omit; for example,
 * IsSecurityOn maps to "Dev.IsSecurityOn". Lookups should therefore go through these constants,
 * not the bare names.
 */
namespace CymeVik.Web.UI.Core
{
    public static class CymeVikSettingsConstants
    {
        public const string AllowCulturePreference = "Dev.AllowCulturePreference";
        /// <summary>
        /// The key text here is "DbConnectionString", not the constant's own name.
        /// </summary>
        public const string ConnectionString = "DbConnectionString";
        public const string DevelopmentPassword = "Dev.DevelopmentPassword";
        public const string DevelopmentUser = "Dev.DevelopmentUser";
        public const string EncryptParameters = "Dev.EncryptParameters";
        public const string ExternalServerAddress = "ExternalServerAddress";
        public const string IsSecurityOn = "Dev.IsSecurityOn";
        public const string LogDirectory = "LogDirectory";
        public const string LongQueryTimeoutSeconds = "LongQueryTimeoutSeconds";
        public const string MailDomain = "Mail.Domain";
        public const string MailPassword = "Mail.Password";
        public const string MailPort = "Mail.Port";
        /// <summary>
        /// This key has two dots, "Mail.Settings.Valid", unlike the other single-dot mail keys.
        /// </summary>
        public const string MailSettingsValid = "Mail.Settings.Valid";
        public const string MailSmtpServer = "Mail.SmtpServer";
        public const string MailUsername = "Mail.Username";
        /// <summary>
        /// This key also carries the "Dev." prefix; the unit appears only in the name, and parsing
        /// is left to the reader.
        /// </summary>
        public const string RenewSessionIntervalMinutes = "Dev.RenewSessionIntervalMinutes";
        public const string ResetPasswordValidHours = "ResetPasswordValidHours";
        public const string SendErrorsToGalriNex = "SendErrorsToGalriNex";
        public const string ResetPasswordFromEmailAddress = "ResetPasswordFromEmailAddress";
        public const string TempDirectory = "TempDirectory";
        public const string TimeoutMinutes = "TimeoutMinutes";
        public const string UserNotificationEnabled = "UserNotification.Enabled";
        public const string UserNotificationFromEmailAddress = "UserNotification.FromEmailAddress";
        public const string UserNotificationInterval = "UserNotification.Interval";
        public const string UserNotificationStartTime = "UserNotification.StartTime";
    }
}

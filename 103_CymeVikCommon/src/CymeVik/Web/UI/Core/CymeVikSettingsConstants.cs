/*
 * Named string keys for settings, held as compile-time constants. Most keys fall into dotted
 * groups ("Dev.", "Mail.", "UserNotification.") and the rest stand bare, and a key's text often
 * differs from its member name. Const values are copied into each calling assembly at build time,
 * so a changed key reaches other assemblies only after they are rebuilt.
 */
namespace CymeVik.Web.UI.Core
{
    public static class CymeVikSettingsConstants
    {
        /// <summary>
        /// Members in the "Dev." group drop that prefix from their names; AllowCulturePreference
        /// evaluates to "Dev.AllowCulturePreference".
        /// </summary>
        public const string AllowCulturePreference = "Dev.AllowCulturePreference";
        public const string AllowCustomerToTurnOnRawExports = "Dev.AllowCustomerToTurnOnRawExports";
        public const string AllowLocalhostAutoLogin = "AllowLocalhostAutoLogin";
        /// <summary>
        /// ApplicationHelpUrl evaluates to "Help.Url", the only key with a "Help." prefix.
        /// </summary>
        public const string ApplicationHelpUrl = "Help.Url";
        public const string AutoLoginPassword = "AutoLoginPassword";
        public const string AutoLoginUsername = "AutoLoginUsername";
        /// <summary>
        /// The key text is "DbConnectionString", so searching for the member name will not find it.
        /// </summary>
        public const string ConnectionString = "DbConnectionString";
        public const string DevelopmentPassword = "Dev.DevelopmentPassword";
        public const string DevelopmentUser = "Dev.DevelopmentUser";
        public const string EncryptParameters = "Dev.EncryptParameters";
        public const string ExternalServerAddress = "ExternalServerAddress";
        public const string IsSecurityOn = "Dev.IsSecurityOn";
        public const string LastBatchNotRunningCheckTime = "LastBatchNotRunningCheckTime";
        public const string LogDirectory = "LogDirectory";
        public const string LongQueryTimeoutSeconds = "LongQueryTimeoutSeconds"; 
        public const string MailDomain = "Mail.Domain";
        public const string MailPassword = "Mail.Password";
        public const string MailPort = "Mail.Port";
        /// <summary>
        /// This key keeps the "Mail." prefix but adds a further ".Settings." segment, unlike its
        /// Mail neighbours.
        /// </summary>
        public const string MailSettingsValid = "Mail.Settings.Valid";
        public const string MailSmtpServer = "Mail.SmtpServer";
        public const string MailUsername = "Mail.Username";
        public const string RenewSessionIntervalMinutes = "Dev.RenewSessionIntervalMinutes";
        public const string ResetPasswordFromEmailAddress = "ResetPasswordFromEmailAddress";
        public const string ResetPasswordValidHours = "ResetPasswordValidHours";
        public const string SendErrorsToGalriNex = "SendErrorsToGalriNex";
        public const string TempDirectory = "TempDirectory";
        public const string TimeoutMinutes = "TimeoutMinutes";        
        public const string UserNotificationEnabled = "UserNotification.Enabled";
        public const string UserNotificationFromEmailAddress = "UserNotification.FromEmailAddress";
        public const string UserNotificationInterval = "UserNotification.Interval";
        public const string UserNotificationStartTime = "UserNotification.StartTime";
    }
}

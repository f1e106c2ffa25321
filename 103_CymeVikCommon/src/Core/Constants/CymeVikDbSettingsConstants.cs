/*
 * Gathers the string keys for settings kept in the database, covering mail server details, host
 * names, the administrator address, notification switches and a batch check time.
 */
namespace CymeVik.Common.Core.Constants
{
    /// <summary>
    /// Because the fields are const, their strings are copied into calling assemblies when those
    /// compile, so a changed key reaches them only after a rebuild.
    /// </summary>
    public static class CymeVikDbSettingsConstants
    {
        public const string ApplicationHelpUrl = "Help.Url";
        public const string ConnectionString = "DbConnectionString";
        public const string HostName = "HostName";
        public const string IgnoreInvalidSmtpSettings = "Mail.Settings.IgnoreInvalid";
        public const string LastBatchNotRunningCheckTime = "LastBatchNotRunningCheckTime";
        public const string MailDomain = "Mail.Domain";
        public const string MailEnableSsl = "Mail.EnableSsl";
        public const string MailPassword = "Mail.Password";
        public const string MailPort = "Mail.Port";
        public const string MailSettingsValid = "Mail.Settings.Valid";
        public const string MailSmtpServer = "Mail.SmtpServer";
        public const string MailUsername = "Mail.Username";
        public const string PortalHostName = "PortalHostName";
        public const string SendErrorsToGalriNex = "SendErrorsToGalriNex";
        public const string SystemAdministratorEmailAddress = "SystemAdministratorEmailAddress";
        public const string UserNotificationEnabled = "UserNotification.Enabled";
    }
}

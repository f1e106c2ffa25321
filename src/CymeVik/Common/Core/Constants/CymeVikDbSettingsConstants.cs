/*
 * Holds the names of setting keys, so code that reads a setting and code that writes it agree on
 * one spelling. The keys vary in style: the mail keys share a dotted Mail. prefix, and one adds a
 * further Settings segment, while most other keys are single words. A value is matched as text, so
 * renaming one leaves a setting stored under the old name unread.
 */
namespace CymeVik.Common.Core.Constants
{
	public static class CymeVikDbSettingsConstants
	{
		public const string ApplicationHelpUrl = "Help.Url";
		public const string ConnectionString = "DbConnectionString";
		public const string DbVersion = "DbVersion";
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
		public const string NewMessageNotificationMinutes = "NewMessageNotificationMinutes";
		public const string PortalHostName = "PortalHostName";
		public const string RemoteDocumentPath = "RemoteDocumentPath";
		public const string RewardPointsPerDollar = "RewardPointsPerDollar";
		public const string SendErrorsToGalriNex = "SendErrorsToGalriNex";
		public const string SystemAdministratorEmailAddress = "SystemAdministratorEmailAddress";

		/// <summary>
		/// These are two separate keys, so a test API address can be held apart from the main one.
		/// </summary>
		public const string TangoApiUrl = "TangoApiUrl";
		public const string TangoTestApiUrl  = "TangoTestApiUrl";

		public const string UserNotificationEnabled = "UserNotification.Enabled";
	}
}

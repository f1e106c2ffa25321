/*
 * Describes a settings object that can be loaded and saved, and that raises property-changing and
 * property-changed notifications so listeners can react to edits. It covers help and server
 * addresses, log and temp directories, timeouts, password-reset mail, error reporting, SMTP
 * configuration and user-notification scheduling, where the interval and start time are settable
 * only in their string forms.
 */
using System;
using System.ComponentModel;

namespace CymeVik.Common.Core.Applications {
	public interface ICymeVikDbSettings : INotifyPropertyChanging, INotifyPropertyChanged
	{
		void Load();
		void Save();

		string ApplicationHelpUrl { get; set; }
		string ExternalServerAddress { get; set; }
		DateTime LastBatchNotRunningCheckTime { get; set; }
		string LogDirectory { get; set; }
		int LongQueryTimeoutSeconds { get; set; }
		string PhysicalTempDirectory { get; }
		string ResetPasswordFromEmailAddress { get; set; }
		int ResetPasswordValidHours { get; set; }
		bool SendErrorsToGalriNex { get; set; }
		SmtpConfig SmtpConfig { get; }
		string TempDirectory { get; set; }
		int TimeoutMinutes { get; set; }
		TimeSpan UserNotificationInterval { get; }
		string UserNotificationIntervalString { get; set; }
		DateTime UserNotificationStartTime { get; }
		string UserNotificationStartTimeString { get; set; }
		bool UserNotificationsEnabled { get; set; }
	}
}

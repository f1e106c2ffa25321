/*
 * Builds a status snapshot of the system for an API response. Create passes the app settings and
 * then the database settings through CopyProperties onto the model, and copies the SMTP settings
 * into the nested SmtpConfig object. It then builds one ProcessDataModel per background job from
 * the stored last-run records and the scheduler's next start time for that job. The private
 * constructor makes Create the only way to get an instance from outside the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Batch;
using CymeVik.Business.Config;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Security;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
    public class SystemStatusPrivateModel : SystemStatusModel
    {
        /// <summary>
        /// Initialized here so that Create can copy the database SMTP settings into an existing
        /// object rather than a null reference.
        /// </summary>
        public SmtpConfigModel SmtpConfig { get; set; } = new SmtpConfigModel();

        /// <summary>
        /// Private, so outside code must go through Create.
        /// </summary>
        private SystemStatusPrivateModel()
        {
        }

		/// <summary>
		/// Each job property below is filled by Create from the run record whose JobType matches
		/// and from the scheduler's job of the same type.
		/// </summary>
		public ProcessDataModel CleanAndArchive { get; set; }

		public ProcessDataModel SendEmail { get; set; }

		public ProcessDataModel LockInactiveAccounts { get; set; }

		public ProcessDataModel MoveDocumentsToRemote { get; set; }

		public ProcessDataModel SendSubjectDueNotifications { get; set; }

		public ProcessDataModel ReconcileRewardCardOrders { get; set; }

		public ProcessDataModel SmtpMonitor { get; set; }

		public ProcessDataModel SendUserNotifications { get; set; }

		public ProcessDataModel ExternalServerUrlMonitor { get; set; }

		public bool AllowCulturePreference { get; set; }

		public bool AllowHttp { get; set; }

		public int ApiRequestsPerMinuteAllowed { get; set; }

		public int EmailerIntervalSeconds { get; set; }

		public string ErrorEmailAddress { get; set; }

		public bool EncryptParameters { get; set; }

		public bool EncryptRawExport { get; set; }

		public bool IgnoreInvalidSmtpServer { get; set; }

		public int OrphanedSessionTimeoutMinutes { get; set; }

		public bool RawImportGrantAllRoles { get; set; }

		public bool ReloadSession { get; set; }

		public int RewardCardAssumeFailureMinutes { get; set; }

		public int SmtpConfigurationTestTimeoutSeconds { get; set; }

		public int SmtpConfigurationWarningSeconds { get; set; }

		public bool SchedulerActive { get; set; }

		public int SmtpMonitorIntervalSeconds { get; set; }

		public int SubjectNotificationsIntervalSeconds { get; set; }

		public int UrlConfigurationWarningSeconds { get; set; }

		public int UrlPingSeconds { get; set; }

		public string ApplicationHelpUrl { get; set; }

		public string DatabaseName { get; set; }

		public string DbConnectionString { get; set; }

		public string DbVersion { get; set; }

		public string HostName { get; set; }

		public string IgnoreInvalidSmtpSettings { get; set; }

		public DateTime LastBatchNotRunningCheckTime { get; set; }

		public int NewMessageNotificationMinutes { get; set; }

		public string PhysicalContentDirectory { get; set; }

		public string PhysicalLogDirectory { get; set; }

		public string PhysicalTempDirectory { get; set; }

		public string PortalHostName { get; set; }

		public string RemoteDocumentPath { get; set; }

		public int RewardPointsPerDollar { get; set; }

		public bool SendErrorsToGalriNex { get; set; }

		public string SystemAdministratorEmailAddress { get; set; }

		public string TangoApiKey { get; set; }

		public string TangoApiUrl { get; set; }

		public string TangoPlatform { get; set; }

		public string TangoTestApiKey { get; set; }

		public string TangoTestApiUrl { get; set; }

		public string TangoTestGroupId { get; set; }

		public string TangoTestPlatform { get; set; }

		public bool UserNotificationsEnabled { get; set; }

		/// <summary>
		/// jobLastRunTimes must hold at most one record per JobType. SingleOrDefault throws
		/// InvalidOperationException on a duplicate, and returns null when a job has no record,
		/// which leaves that job's last-run values unset. settings, dbSettings and
		/// dbSettings.SmtpConfig are used without null checks. The list is scanned once per job,
		/// nine times in all.
		/// </summary>
		public static SystemStatusPrivateModel Create(CymeVikSettings settings, CymeVikDbSettings dbSettings, IList<JobLastRunTime> jobLastRunTimes)
		{
			var model = new SystemStatusPrivateModel();
			// Settings are applied first and database settings second, so wherever both calls
			// write the same property, the value from dbSettings is the one that remains.
			settings.CopyProperties(model);
			dbSettings.CopyProperties(model);
			// SmtpConfigModel is a separate nested object, so the SMTP settings are copied into it
			// with their own call.
			dbSettings.SmtpConfig.CopyProperties(model.SmtpConfig);

			// NextRun is null when the scheduler has no instance or no job of this type, because
			// each ?. short-circuits to a null start time. The same pattern repeats for every job
			// below.
			model.CleanAndArchive = new ProcessDataModel(jobLastRunTimes.SingleOrDefault(j => j.JobType == JobType.CleanAndArchive), CymeVikScheduler.Instance?.GetJob(JobType.CleanAndArchive)?.StartTime);
			model.SendEmail = new ProcessDataModel(jobLastRunTimes.SingleOrDefault(j => j.JobType == JobType.SendEmail), CymeVikScheduler.Instance?.GetJob(JobType.SendEmail)?.StartTime);
			model.LockInactiveAccounts = new ProcessDataModel(jobLastRunTimes.SingleOrDefault(j => j.JobType == JobType.LockInactiveAccounts), CymeVikScheduler.Instance?.GetJob(JobType.LockInactiveAccounts)?.StartTime);
			model.MoveDocumentsToRemote = new ProcessDataModel(jobLastRunTimes.SingleOrDefault(j => j.JobType == JobType.MoveDocumentsToRemote), CymeVikScheduler.Instance?.GetJob(JobType.MoveDocumentsToRemote)?.StartTime);
			model.SendSubjectDueNotifications = new ProcessDataModel(jobLastRunTimes.SingleOrDefault(j => j.JobType == JobType.SendSubjectDueNotifications), CymeVikScheduler.Instance?.GetJob(JobType.SendSubjectDueNotifications)?.StartTime);
			model.ReconcileRewardCardOrders = new ProcessDataModel(jobLastRunTimes.SingleOrDefault(j => j.JobType == JobType.ReconcileRewardCardOrders), CymeVikScheduler.Instance?.GetJob(JobType.ReconcileRewardCardOrders)?.StartTime);
			model.SmtpMonitor = new ProcessDataModel(jobLastRunTimes.SingleOrDefault(j => j.JobType == JobType.SmtpMonitor), CymeVikScheduler.Instance?.GetJob(JobType.SmtpMonitor)?.StartTime);
			model.SendUserNotifications = new ProcessDataModel(jobLastRunTimes.SingleOrDefault(j => j.JobType == JobType.SendUserNotifications), CymeVikScheduler.Instance?.GetJob(JobType.SendUserNotifications)?.StartTime);
			model.ExternalServerUrlMonitor = new ProcessDataModel(jobLastRunTimes.SingleOrDefault(j => j.JobType == JobType.ExternalServerUrlMonitor), CymeVikScheduler.Instance?.GetJob(JobType.ExternalServerUrlMonitor)?.StartTime);

			return model;
		}

		/// <summary>
		/// The SMTP section of the status; Create fills it from dbSettings.SmtpConfig.
		/// </summary>
		public class SmtpConfigModel
        {
            public bool AreSettingsValid { get; set; }

            public string Domain { get; set; }

            public bool EnableSsl { get; set; }

            public bool IsConfigured { get; set; }

            public bool IgnoreInvalidSmtpSettings { get; set; }

            public string Password { get; set; }

            public int Port { get; set; }

            public string Server { get; set; }

            public string Username { get; set; }
        }

        /// <summary>
        /// Timing data for one background job that combines its stored run record with the
        /// scheduler's next start time.
        /// </summary>
        public class ProcessDataModel
        {
	        /// <summary>
	        /// Leaves the last-run values unset when runStatistic is null, such as for a job that has never run.
	        /// </summary>
	        public ProcessDataModel(JobLastRunTime runStatistic, DateTime? nextRunTime)
	        {
		        if (runStatistic != null)
		        {
			        LastRun = runStatistic.LastRunTime;
			        LastSuccessfulRun = runStatistic.LastSuccessfulRunTime;
			        LastRunDurationSeconds = runStatistic.Duration;
		        }
		        // Set whether or not runStatistic exists, so a job that has never run can still
		        // report its next start.
		        NextRun = nextRunTime;
	        }

			public CymeVikDateTime LastRun { get; set; }
            
            public CymeVikDateTime LastSuccessfulRun { get; set; }

            public int? LastRunDurationSeconds { get; set; }

            public CymeVikDateTime NextRun { get; set; }
        }
    }
}

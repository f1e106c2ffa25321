/*
 * Serves the batch job subsystem. It reads and records job run statistics, drives the
 * pending-email queue, and queues an encounter-due email together with its notification log entry.
 * Statistics reads open their own SqlContext with the false flag. The email queue methods call
 * EmailDAO without any context. AddPendingEmailAndLogNotification opens a SqlContext with true and
 * writes both the email and the log row through it.
 */
using System.Collections.Generic;
using CymeVik.Business.Batch;
using CymeVik.Business.Data.Dao;
using CymeVik.Business.Portals;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Data.Dao.Batch;

namespace CymeVik.Business.Services.Impl
{
    using Email = CymeVik.Business.Batch.Email;
    public class BatchServices : IBatchServices
    {
        public JobLastRunTime GetJobRunStatistics(JobType jobType)
        {
            using (var sqlContext = new SqlContext(false))
            {
                return JobRunStatisticsDAO.GetJobRunStatistics(jobType, sqlContext);
            }
        }

        /// <summary>
        /// Builds a fixed list of ten entries in a set order over one shared context. A JobType
        /// that is not named here never appears in the result.
        /// </summary>
        public IList<JobLastRunTime> GetJobRunStatistics()
        {
            var statistics = new List<JobLastRunTime>();
            using (var sqlContext = new SqlContext(false))
            {
                statistics.Add(JobRunStatisticsDAO.GetJobRunStatistics(JobType.Clean, sqlContext));
                statistics.Add(JobRunStatisticsDAO.GetJobRunStatistics(JobType.Emailer, sqlContext));
                statistics.Add(JobRunStatisticsDAO.GetJobRunStatistics(JobType.LockInactiveAccounts, sqlContext));
                statistics.Add(JobRunStatisticsDAO.GetJobRunStatistics(JobType.MoveDocumentsToRemoteJob, sqlContext));
                statistics.Add(JobRunStatisticsDAO.GetJobRunStatistics(JobType.Notifications, sqlContext));
                statistics.Add(JobRunStatisticsDAO.GetJobRunStatistics(JobType.ReconcileRewardCardOrders, sqlContext));
                statistics.Add(JobRunStatisticsDAO.GetJobRunStatistics(JobType.TangoBalanceAlertJob, sqlContext));
                statistics.Add(JobRunStatisticsDAO.GetJobRunStatistics(JobType.SmtpMonitor, sqlContext));
                statistics.Add(JobRunStatisticsDAO.GetJobRunStatistics(JobType.UserNotifications, sqlContext));
                statistics.Add(JobRunStatisticsDAO.GetJobRunStatistics(JobType.ExternalServerUrlMonitor, sqlContext));
            }

            return statistics;
        }

        /// <summary>
        /// Forwards the optional noErrorSince cutoff unchanged to EmailDAO.
        /// </summary>
        public IList<Email> GetPendingEmails(System.DateTime? noErrorSince)
        {
            return EmailDAO.GetPendingEmails(noErrorSince);
        }

        /// <summary>
        /// Stores only the exception's message and a formatted stack trace. The exception must be
        /// non-null because its Message is read directly.
        /// </summary>
        public void LogEmailSendError(int emailId, System.Exception exception, bool deletePendingEmail)
        {
            EmailDAO.LogEmailSendError(emailId, exception.Message, ExceptionUtils.FormatStackTraceForDisplay(exception), deletePendingEmail);
        }

        public void LogEmailSent(int emailId)
        {
            EmailDAO.LogEmailSent(emailId);
        }

        /// <summary>
        /// The error defaults to null when the caller gives none.
        /// </summary>
        public void LogJobRun(JobType jobType, int? duration, ProcessingError error = null)
        {
            JobRunStatisticsDAO.LogJobRun(jobType, duration, error);
        }

        /// <summary>
        /// Resolves IEmailServices through the service locator at call time. The email is created
        /// first because its EmailId is written into the notification log. The log call receives
        /// the same context's Transaction.
        /// </summary>
        public void AddPendingEmailAndLogNotification(
            IProject project,
            Portal portal,
            NotificationRequest notification)
        {
            var emailServices = ServiceLocator<IEmailServices>.Instance;

            using (var context = new SqlContext(true))
            {
                try
                {
                    var email = emailServices.SendEncounterDueEmail(project, portal, notification, context);
                    NotificationLogDAO.LogNotification(notification, email.EmailId, context.Transaction);
                }
                catch (System.Exception exception)
                {
                    // Any failure in either step goes to the context's HandleException instead of
                    // leaving the block unhandled.
                    context.HandleException(exception);
                }
            }
        }
    }
}

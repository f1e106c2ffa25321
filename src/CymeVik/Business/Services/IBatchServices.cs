/*
 * Declares batch-job bookkeeping: run statistics per job, a log entry for each job run, and the
 * pending-email queue with logging of sent emails and send errors.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Batch;
using CymeVik.Business.Portals;
using CymeVik.Business.ProjectsNS;

namespace CymeVik.Business.Services
{
    using Email = CymeVik.Business.Batch.Email;
    public interface IBatchServices
    {
        JobLastRunTime GetJobRunStatistics(JobType jobType);

        IList<JobLastRunTime> GetJobRunStatistics();

        /// <summary>
        /// noErrorSince defaults to null when the caller leaves it out.
        /// </summary>
        IList<Email> GetPendingEmails(DateTime? noErrorSince = null);

        /// <summary>
        /// deletePendingEmail defaults to false, so a caller must opt in to removing the pending
        /// email.
        /// </summary>
        void LogEmailSendError(int emailId, Exception exception, bool deletePendingEmail = false);

        void LogEmailSent(int emailId);

        void LogJobRun(JobType jobType, int? duration, ProcessingError error = null);

        void AddPendingEmailAndLogNotification(IProject project, Portal portal, NotificationRequest notification);
    }
}

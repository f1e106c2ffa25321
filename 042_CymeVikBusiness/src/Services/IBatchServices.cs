/*
 * Contract for job run statistics per type or for all jobs, and for pending emails and the logging
 * of their results. It also adds a pending email for a portal notification request. LogJobRun's
 * error defaults to null.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Batch;
using CymeVik.Business.Portals;

namespace CymeVik.Business.Services
{
    public interface IBatchServices
    {
        JobLastRunTime GetJobRunStatistics(JobType jobType);
        IList<JobLastRunTime> GetJobRunStatistics();
        IList<Email> GetPendingEmails(DateTime? noErrorSince);
        void LogEmailSendError(int emailId, Exception exception, bool deletePendingEmail);
        void LogEmailSent(int emailId);
        void LogJobRun(JobType jobType, ProcessingError error = null);
        void AddPendingEmailAndLogNotification(Portal portal, NotificationRequest notification);
    }
}

/*
 * Gives batch jobs their data access: run statistics for each job type, the queue of pending
 * emails with their send outcomes, and the writing of encounter-due notifications. Most methods
 * hand their arguments straight to JobRunStatisticsDAO or EmailDAO.
 * AddPendingEmailAndLogNotification is the exception: it creates the email through IEmailServices
 * and logs the notification against that email's id, with both writes sharing one SqlContext.
 */
using SpreadsheetGear;
using CymeVik.Business.Batch;
using CymeVik.Data.Dao.Batch;
using CymeVik.Business.Data.Dao.Search;
using CymeVik.Business.Dto.Search;
using CymeVik.Business.Portals;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Presentation;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.File;
using CymeVik.Core.Util;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;

namespace CymeVik.Business.Services.Impl
{
    public class BatchServices : IBatchServices
    {
        public JobLastRunTime GetJobRunStatistics( JobType jobType )
        {
            return JobRunStatisticsDAO.GetJobRunStatistics( jobType );
        }

        /// <summary>
        /// Queries six job types one at a time, in a fixed order, so the result always has six
        /// entries in that order. A JobType left out of this list never appears here.
        /// </summary>
        public IList<JobLastRunTime> GetJobRunStatistics()
        {
            var list = new List<JobLastRunTime>();

            list.Add( JobRunStatisticsDAO.GetJobRunStatistics( JobType.Minutely ) );
            list.Add( JobRunStatisticsDAO.GetJobRunStatistics( JobType.Nightly ) );
            list.Add( JobRunStatisticsDAO.GetJobRunStatistics( JobType.SendScheduledReports ) );
            list.Add( JobRunStatisticsDAO.GetJobRunStatistics( JobType.SendEmails ) );
            list.Add( JobRunStatisticsDAO.GetJobRunStatistics( JobType.SendNotifications ) );
            list.Add( JobRunStatisticsDAO.GetJobRunStatistics( JobType.DataRestructure ) );

            return list;
        }

        public IList<Email> GetPendingEmails( DateTime? noErrorSince )
        {
            return EmailDAO.GetPendingEmails( noErrorSince );
        }

        /// <summary>
        /// The exception must be non-null, because both its message and its formatted stack trace
        /// are read and stored. deletePendingEmail is passed through unchanged, so the DAO decides
        /// whether the pending row stays.
        /// </summary>
        public void LogEmailSendError( int emailId, Exception exception, bool deletePendingEmail )
        {
            EmailDAO.LogEmailSendError( emailId, exception.Message, ExceptionUtils.FormatStackTraceForDisplay( exception ), deletePendingEmail );
        }

        public void LogEmailSent( int emailId )
        {
            EmailDAO.LogEmailSent( emailId );
        }

        public void LogJobRun( JobType jobType, ProcessingError error = null )
        {
            JobRunStatisticsDAO.LogJobRun( jobType, error );
        }

        public void AddPendingEmailAndLogNotification( Portal portal, NotificationRequest notification )
        {
            var emailService = ServiceLocator<IEmailServices>.Instance;

            // Both the email creation and the notification log receive this one context, which
            // lets the two writes share its transaction. Any exception from either write goes to
            // the context's HandleException.
            using( var context = new SqlContext( true ) )
            {
                try
                {
                    Email email;
                    if( portal == null )
                    {
                        email = emailService.SendEncounterDueEmail( null, notification, context );
                    }
                    else
                    {
                        email = emailService.SendEncounterDueEmail( portal, notification, context );
                    }

                    // The log row refers to the email created just above through EmailId, and it
                    // is written on the same transaction as that email.
                    NotificationLogDAO.LogNotification( notification, email.EmailId, context.Transaction );
                }
                catch( Exception ex )
                {
                    context.HandleException( ex );
                }
            }
        }
    }
}

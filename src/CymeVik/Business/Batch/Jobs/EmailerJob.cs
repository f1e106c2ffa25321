/*
 * Sends queued emails over SMTP as a batch job. The SMTP settings are checked first, and any
 * failure is returned as the job's error before any email is read. Pending emails are then sent in
 * passes, each with one SMTP client. Each email is logged as sent or failed. Passes repeat while
 * the previous pass sent at least one email and fewer than MaxTryCount passes have run.
 */
using System;
using System.Net.Mail;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Applications;
using System.Collections.Generic;
using CymeVik.Business.Data.Dao.Batch;

namespace CymeVik.Business.Batch.Jobs
{
    public class EmailerJob : BatchJob
    {
        internal SmtpConfig SmtpConfig { get; set; }

        const int MaxTryCount = 10;

        #region Constructors

        public EmailerJob(SmtpConfig smtpConfig, TimeSpan interval) : base(JobType.Emailer, interval)
        {
            SmtpConfig = smtpConfig;
        }

        #endregion Constructors

        #region Methods

        protected override ProcessingError Process()
        {
            var error = ValidateSmtpServer();
            if (error != null)
            {
                return error;
            }

            var loopAgain = true;
            var tryCount = 0;

            // This timestamp is captured once before the first pass and handed to every later
            // GetPendingEmails call, so all refetches use the same time.
            var databaseTime = ServiceLocator<IDatabaseServices>.Instance.GetDatabaseDateTime();

            var emails = BatchServices.GetPendingEmails();

            while (loopAgain && tryCount < MaxTryCount && emails.Count > 0)
            {
                tryCount++;
                // If every send in a pass fails, SendEmails returns false and the loop ends even
                // when emails are still pending.
                loopAgain = SendEmails(emails);
                emails = BatchServices.GetPendingEmails(databaseTime);
            }

            return null;
        }

        private bool SendEmails(IList<Email> emails)
        {
            var keepTrying = false;
            using (var client = SmtpConfig.GetClient())
            {
                foreach (var email in emails)
                {
                    try
                    {
                        // Failures are caught per email, so one bad message does not stop the rest
                        // of the pass. SmtpException and other exceptions are logged through
                        // different overloads; the latter passes true.
                        client.Send(email.GetMailMessage());

                        BatchServices.LogEmailSent(email.EmailId);

                        keepTrying = true;

                    }
                    catch (SmtpException exc)
                    {
                        BatchServices.LogEmailSendError(email.EmailId, exc);
                    }
                    catch (Exception exc)
                    {
                        BatchServices.LogEmailSendError(email.EmailId, exc, true);
                    }

                }

            }

            return keepTrying;
        }

        private ProcessingError ValidateSmtpServer()
        {
            // When IgnoreInvalidSmtpSettings is set, an error is returned without testing the
            // settings, so no emails are sent.
            if (SmtpConfig.IgnoreInvalidSmtpSettings)
            {
                return new ProcessingError("SMTP settings are invalid","");
            }

            const int timeoutSeconds = 0;
            var error = SmtpConfig.TestSettings("no-reply@cymevik.com", timeoutSeconds);
            // Both null and empty results count as success here.
            if (!string.IsNullOrEmpty(error))
            {
                return new ProcessingError("SMTP Config Error: " + error, "");
            }

            return null;
        }
            #endregion Methods
        }

    
}

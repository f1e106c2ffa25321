/*
 * Sends queued emails through the configured SMTP client as a batch job, after first checking the
 * SMTP settings. Pending emails are fetched from BatchServices in batches, and each one is sent
 * and logged as sent or failed. Fetching repeats while sending keeps succeeding.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using CymeVik.Common.Core.Applications;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Business.Batch
{
    public class EmailerJob : BatchJob
    {
        internal SmtpConfig SmtpConfig { get; set; }

        public EmailerJob(SmtpConfig smtpConfig, TimeSpan interval) : base(JobType.Emailer, interval)
        {
            SmtpConfig = smtpConfig;
        }

        protected override ProcessingError Process()
        {
            if (SmtpConfig.IgnoreInvalidSmtpSettings)
            {
                return new ProcessingError("SMTP settings are invalid", "");
            }
            var errorMessage = SmtpConfig.TestSettings("no-reply@mailer.example");
            if (!String.IsNullOrEmpty(errorMessage))
            {
                return new ProcessingError("SMTP Config Error: " + errorMessage, "");
            }
            // Up to 10 passes run, and another pass starts only if the previous one sent at least
            // one email, so a pass in which every send fails ends the loop.
            bool sentEmails = true;
            var pass = 0;
            while (sentEmails && pass < 10)
            {
                sentEmails = false;
                // The database clock is read once at the start of each pass and passed to every
                // later fetch within that pass.
                var pollingTime = ServiceLocator<IDatabaseServices>.Instance.GetDatabaseDateTime();
                var emails = BatchServices.GetPendingEmails();
                while (emails.Count > 0)
                {
                    var sent = SendEmails(emails);
                    sentEmails |= sent;
                    emails = BatchServices.GetPendingEmails(pollingTime);
                }
                pass++;
            }
            return null;
        }

        /// <summary>
        /// One client serves the whole batch and is disposed afterwards. A failure on one email is
        /// logged and the loop moves on; SMTP exceptions and other exceptions differ only by the
        /// flag passed to LogEmailSendError. Returns true if any email went out.
        /// </summary>
        private bool SendEmails(IList<Email> emails)
        {
            var sent = false;
            using (var client = SmtpConfig.GetClient())
            {
                foreach (var email in emails)
                {
                    try
                    {
                        client.Send(email.GetMailMessage());
                        BatchServices.LogEmailSent(email.EmailId);
                        sent = true;
                    }
                    catch (SmtpException e)
                    {
                        BatchServices.LogEmailSendError(email.EmailId, e, false);
                    }
                    catch (Exception e)
                    {
                        BatchServices.LogEmailSendError(email.EmailId, e, true);
                    }
                }
            }
            return sent;
        }
    }
}

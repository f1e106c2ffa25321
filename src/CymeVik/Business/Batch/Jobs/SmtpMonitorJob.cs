/*
 * Checks the SMTP configuration on a schedule and reports the outcome as the job's error. The
 * checks run in order: the ignore-invalid-settings flag, whether SMTP is configured, and then a
 * live test that uses the configured timeout. Only when all three pass does the job return no
 * error.
 */
using System;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Applications;
using ApplicationContext = CymeVik.Business.Config.ApplicationContext;

namespace CymeVik.Business.Batch.Jobs
{
    public class SmtpMonitorJob : BatchJob
    {
        internal SmtpConfig SmtpConfig { get; set; }

        public SmtpMonitorJob(SmtpConfig smtpConfig,TimeSpan interval) : base(JobType.SmtpMonitor, interval)
        {
            SmtpConfig = smtpConfig;
        }

        protected override ProcessingError Process()
        {
            if (SmtpConfig.IgnoreInvalidSmtpSettings)
            {
                return new ProcessingError("SMTP settings invalid", "");
            }

            if (!SmtpConfig.IsConfigured)
            {
                return new ProcessingError("SmtpMonitor job not run because Smtp is not configured");
            }

            var timeoutSeconds = ApplicationContext.CymeVikSettings.SmtpConfigurationTestTimeoutSeconds;
            var result = SmtpConfig.TestSettings("no-reply@cymevik.com", timeoutSeconds);
            // Any non-null result from TestSettings, even an empty string, becomes an error.
            if (result != null)
            {
                return new ProcessingError(result);
            }

            return null;
        }
    }
}

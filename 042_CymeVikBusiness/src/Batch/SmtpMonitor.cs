/*
 * Periodic batch job that tests the configured SMTP settings and returns a ProcessingError
 * describing any problem, or null when the test passes.
 */
using System;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Business.Batch
{
    public class SmtpMonitor : BatchJob
    {
        internal SmtpConfig SmtpConfig { get; set; }

        public SmtpMonitor(SmtpConfig smtpConfig, TimeSpan interval)
            : base(JobType.SmtpMonitor, interval)
        {
            SmtpConfig = smtpConfig;
        }

        protected override ProcessingError Process()
        {
            // The ignore flag is checked before IsConfigured, so it wins when both apply and no
            // test is sent.
            if (SmtpConfig.IgnoreInvalidSmtpSettings)
            {
                return new ProcessingError("SMTP settings invalid", "");
            }
            if (!SmtpConfig.IsConfigured)
            {
                return new ProcessingError("SmtpMonitor job not run because Smtp is not configured");
            }

            int waitSeconds = ApplicationContext.CymeVikSettings.SmtpConfigurationTestTimeoutSeconds;
            // A null result from TestSettings means success, which becomes a null ProcessingError
            // for BatchJob to record.
            string testResult = SmtpConfig.TestSettings("no-reply@mailcheck.example", waitSeconds);
            return testResult == null ? null : new ProcessingError(testResult);
        }
    }
}

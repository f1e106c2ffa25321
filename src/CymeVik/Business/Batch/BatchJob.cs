/*
 * Base for scheduled jobs that are due as soon as they are built and that report each run through
 * the batch services. Run times the subclass's Process, then logs the elapsed whole seconds with
 * Process's result. On an exception, OnError decides whether a failure entry is logged.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using NLog;
using System;

namespace CymeVik.Business.Batch
{
    public abstract class BatchJob : Job
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        protected IBatchServices BatchServices { get { return ServiceLocator<IBatchServices>.Instance; } }

        /// <summary>
        /// The start is one second in the past, so the first RunJobs pass after scheduling picks
        /// the job up.
        /// </summary>
        protected BatchJob(JobType jobType, TimeSpan? interval = null)
            : base(jobType, DateTime.Now.AddSeconds(-1), interval)
        { }

        protected abstract ProcessingError Process();

        protected virtual bool OnError(Exception exception)
        {
            return true;
        }

        protected override void Run()
        {
            try
            {
                var start = DateTime.Now;
                var jobPendingSuccesses = Process();
                // The cast truncates, so a 2.9 second run is logged as 2.
                var elapsedSeconds = (int)(DateTime.Now - start).TotalSeconds;
                BatchServices.LogJobRun(JobType, elapsedSeconds, jobPendingSuccesses);
            }
            catch (Exception e)
            {
                try
                {
                    // Subclasses can return false to suppress the failure entry.
                    if (OnError(e))
                        BatchServices.LogJobRun(JobType, null, new ProcessingError(e));
                }
                catch (Exception errorHandlingException)
                {
                    // A failure while handling the first error is only written to NLog and then
                    // swallowed, so Execute still returns normally.
                    Logger.Error(errorHandlingException, "Error executing Job: " + GetType().Name);
                }
            }
        }
    }
}

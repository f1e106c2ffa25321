/*
 * Runs the subclass's Process step and records its result through the batch services, catching
 * every exception so Job.Execute still goes on to reschedule. A failure is recorded as a
 * ProcessingError built from the exception unless OnError returns false, and an error raised while
 * recording is only logged.
 */
using System;
using NLog;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Business.Batch
{
    public abstract class BatchJob : Job
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// The first start is one second in the past, so the scheduler's next pass runs the job at
        /// once, and later runs step by the interval from that time of day.
        /// </summary>
        protected BatchJob(JobType jobType, TimeSpan interval)
            : base(jobType, DateTime.Now.AddSeconds(-1d), interval) {}

        protected IBatchServices BatchServices
        {
            get { return ServiceLocator<IBatchServices>.Instance; }
        }

        /// <summary>
        /// Subclasses can return false to keep a failure from being recorded through BatchServices.
        /// </summary>
        protected virtual bool OnError(Exception exception)
        {
            return true;
        }

        protected override void Run()
        {
            try
            {
                ProcessingError result = Process();
                BatchServices.LogJobRun(JobType, result);
            }
            catch (Exception e)
            {
                try
                {
                    if (OnError(e))
                    {
                        BatchServices.LogJobRun(JobType, new ProcessingError(e));
                    }
                }
                catch (Exception ex)
                {
                    Logger.ErrorException("Error executing Job: " + GetType().Name, ex);
                }
            }
        }

        protected abstract ProcessingError Process();
    }
}

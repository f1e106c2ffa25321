/*
 * Runs a list of jobs by parking one item in the ASP.NET HttpRuntime cache with an absolute expiry
 * at the next due time. When that item expires, OnCacheRemoved runs each job whose StartTime has
 * passed and then schedules the next expiry, so the cycle repeats. Removing the item on purpose
 * does not trigger a run. StartJob and Start force an earlier pass, and StopInternal removes the
 * item and waits for running jobs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Caching;
using NLog;

namespace CymeVik.Business.Batch
{
    public class Scheduler
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        private const string CacheKey = "SchedulerTimer";

        /// <summary>
        /// Floor on how soon the cache item may expire, so a job already due runs about one second
        /// later rather than at once.
        /// </summary>
        internal const int MinCachExpirationMilliseconds = 1000;

        private readonly List<Job> _jobs = new List<Job>();

        private bool _isStopping;

        internal Scheduler()
        {
            NextJobRunTime = DateTime.MinValue;
        }

        internal List<Job> Jobs
        {
            get { return _jobs; }
        }

        public DateTime NextJobRunTime { get; private set; }

        /// <summary>
        /// SingleOrDefault returns null when no job has the type and throws if two do, so each
        /// JobType should appear at most once in the list.
        /// </summary>
        public Job GetJob(JobType jobType)
        {
            return _jobs.SingleOrDefault(v => v.JobType == jobType);
        }

        public void Start(DateTime? startTime = null)
        {
            Logger.Info("Start scheduled for {0}", startTime);
            ScheduleNextJob(startTime);
        }

        protected void StopInternal()
        {
            // One 60-second deadline covers all jobs together and is checked every 10 ms; once it
            // passes, the method returns even if a job is still executing.
            DateTime start = DateTime.Now;
            DateTime end = start.AddSeconds(60d);
            UnscheduleJobs();
            foreach (Job job in _jobs)
            {
                job.Abort = true;
                while (job.IsExecuting)
                {
                    if (end < DateTime.Now)
                    {
                        // Something is wrong. Shutdown anyway.
                        return;
                    }
                    Thread.Sleep(10);
                }
            }
        }

        public void StartJob(JobType jobType)
        {
            Job job = _jobs.SingleOrDefault(v => v.JobType == jobType);
            if (job == null)
            {
                return;
            }

            if (job.IsExecuting)
            {
                return;
            }

            // RunJobs holds this same lock while a job executes, so the second check catches a run
            // that started after the first check and leaves it alone.
            lock (job)
            {
                if (job.IsExecuting)
                {
                    return;
                }

                job.SetStartTimeToRunImmediately();
            }
            ScheduleNextJob();
        }

        internal Job AddJob(Action action, DateTime? start, TimeSpan? interval)
        {
            var job = new ActionJob(action, start, interval);
            _jobs.Add(job);
            return job;
        }

        internal DateTime GetNextJobRunTime()
        {
            // A job due yesterday plus one due in an hour give the floor, now plus 1000 ms; with
            // only the job an hour away, its StartTime is used.
            DateTime minTime = DateTime.Now.AddMilliseconds(MinCachExpirationMilliseconds);
            DateTime firstJobStart = _jobs.Min(v => v.StartTime);

            return (firstJobStart >= minTime) ? firstJobStart : minTime;
        }

        private void OnCacheRemoved(string key, object value, CacheItemRemovedReason reason)
        {
            // Explicit removal through UnscheduleJobs reports a reason other than Expired, so only
            // a real timeout runs jobs.
            if (reason == CacheItemRemovedReason.Expired)
            {
                RunJobs();
                ScheduleNextJob();
            }
        }

        private void RunJobs()
        {
            // Lock the _jobs object to prevent multiple threads from making repeated calls to RunJobs
            lock (this)
            {
                Logger.Info("Running Jobs.");

                foreach (Job job in _jobs)
                {
                    if (_isStopping)
                    {
                        break;
                    }

                    lock (job)
                    {
                        // Run any job with a start time before now.
                        if (job.StartTime < DateTime.Now)
                        {
                            Logger.Info("About to run job {0}", job.GetType().ToString());
                            job.Execute();
                        }
                    }
                }
            }
        }

        private void ScheduleNextJob(DateTime? startTimeOverride = null)
        {
            // Cache.Add leaves an existing item under the same key in place, so the old item is
            // removed first for the new expiry to take effect.
            UnscheduleJobs();

            // Don't bother if there are no jobs to run.
            if (_jobs.Count == 0)
            {
                Logger.Info("No jobs to run.", NextJobRunTime);
            }
            // Schedule the next run.
            else
            {
                DateTime nextScheduleTime = startTimeOverride == null ? GetNextJobRunTime() : startTimeOverride.Value;
                NextJobRunTime = nextScheduleTime;
                HttpRuntime.Cache.Add(CacheKey, "dummyValue", null, nextScheduleTime, Cache.NoSlidingExpiration,
                    CacheItemPriority.Normal, OnCacheRemoved);
                Logger.Info("Next job run time: {0}", NextJobRunTime);
            }
        }

        private static void UnscheduleJobs()
        {
            Logger.Info("Stopping.");
            HttpRuntime.Cache.Remove(CacheKey);
        }
    }
}

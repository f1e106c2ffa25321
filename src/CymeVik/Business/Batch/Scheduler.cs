/*
 * Runs registered jobs by using an ASP.NET cache entry as a timer. ScheduleNextJob adds a single
 * entry that expires at the next due time. When it expires, OnCacheRemoved runs every due job in
 * list order and schedules the next expiry. Restart and start-now requests change a job's
 * StartTime under a lock on that job, then reschedule. StopInternal removes the entry and waits up
 * to a minute for running jobs to finish.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Web;
using System.Web.Caching;

namespace CymeVik.Business.Batch
{
    public class Scheduler
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        private const string CacheKey = "SchedulerTimer";

        private volatile bool _enableJobs = true;

        public DateTime NextJobRunTime { get; private set; }

        internal List<Job> Jobs { get; } = new List<Job>();

        internal Scheduler()
        {
            NextJobRunTime = DateTime.MinValue;
        }

        public Job GetJob(JobType jobType)
        {
            // SingleOrDefault throws when more than one job has the type, and every ActionJob has
            // JobType.NotSet.
            return Jobs.Where(v => v.JobType == jobType).SingleOrDefault();
        }

        public void Start(DateTime? startTime = null)
        {
            Logger.Info("Start scheduled for {0}", startTime);
            ScheduleNextJob(startTime);
        }

        protected void StopInternal()
        {
            DateTime start = DateTime.Now;
            // One deadline covers all jobs together, not 60 seconds each. Once it passes, the
            // method returns without waiting for the remaining jobs.
            DateTime finish = start.AddSeconds(60);

            UnScheduleJobs();

            foreach (Job job in Jobs)
            {
                job.Abort = true;

                while (job.IsExecuting)
                {
                    if (finish < DateTime.Now)
                        return;

                    Thread.Sleep(10);
                }
            }
        }

        internal void RestartJob(JobType jobType, TimeSpan delay)
        {
            var running = Jobs.Where(v => v.JobType == jobType).SingleOrDefault();

            if (running == null) return;

            lock (running)
            {
                running.StartTime = DateTime.Now.Add(delay);
            }
            ScheduleNextJob();
        }

        public void StartJobIfNotExecuting(JobType jobType)
        {
            var running = Jobs.Where(v => v.JobType == jobType).SingleOrDefault();
            // A missing job is treated like an executing one, so nothing happens.
            if (running?.IsExecuting ?? true)
                return;

            lock (running)
            {
                // Rechecked after taking the job's lock, which RunJobs holds for as long as the
                // job runs.
                if (running.IsExecuting)
                    return;
                running.SetStartTimeToRunImmediately();
            }
            ScheduleNextJob();
        }

        internal Job AddJob(Action action, DateTime? start, TimeSpan? interval)
        {
            var actionJob = new ActionJob(action, start, interval);
            Jobs.Add(actionJob);
            return actionJob;
        }

        internal DateTime GetNextJobRunTime()
        {
            // Never schedules sooner than one second ahead. Example: a job due in the past or in
            // 200 ms gives now plus 1000 ms, while one due in five minutes gives that time.
            DateTime minRunTime = DateTime.Now.AddMilliseconds(MinCacheExpirationMilliseconds);

            DateTime earliestJobTime = Jobs.Min(v => v.StartTime);

            return (earliestJobTime < minRunTime) ? minRunTime : earliestJobTime;
        }

        private void OnCacheRemoved(string key, Object value, CacheItemRemovedReason reason)
        {
            // Removals made by UnScheduleJobs are ignored, both through the flag and because their
            // reason is not Expired; only a real expiry runs jobs.
            if (_enableJobs && reason == CacheItemRemovedReason.Expired)
            {
                RunJobs();
                ScheduleNextJob();
            }
        }

        private void RunJobs()
        {
            // Locking the scheduler keeps two expiries from running the list at the same time.
            lock (this)
            {
                Logger.Info("Running Jobs.");

                foreach (Job job in Jobs)
                {
                    lock (job)
                    {
                        // The comparison is strict, so a job due at exactly this instant waits for
                        // the next pass.
                        if (job.StartTime < DateTime.Now)
                        {
                            Logger.Info("About to run job {0}", job.GetType());
                            job.Execute();
                        }
                    }
                }
            }
        }

        internal const int MinCacheExpirationMilliseconds = 1000;

        private void ScheduleNextJob(DateTime? startTimeOverride = null)
        {
            UnScheduleJobs();

            // Returning here also keeps GetNextJobRunTime from calling Min on an empty list, which
            // would throw.
            if (Jobs.Count == 0)
            {
                Logger.Info("No jobs to run.", NextJobRunTime);
                return;
            }
            // An explicit override is used as given, even when it is less than one second ahead.
            var startTime = (!startTimeOverride.HasValue) ? GetNextJobRunTime() : startTimeOverride.Value;

            // schedule new 
            NextJobRunTime = startTime;
            // The cached value is never read; only the absolute expiry matters.
            HttpRuntime.Cache.Add(CacheKey, "dummyValue", null, startTime, Cache.NoSlidingExpiration,
                                  CacheItemPriority.Normal, OnCacheRemoved);

            Logger.Info("Next job run time: {0}", NextJobRunTime);
        }

        private void UnScheduleJobs()
        {
            Logger.Info("Stopping.");

            // disable any job execution from occurring during the unscheduling
            _enableJobs = false;
            HttpRuntime.Cache.Remove(CacheKey);
            _enableJobs = true;
        }
    }
}

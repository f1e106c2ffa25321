using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Caching;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.UI.Scheduling
{
    /// <summary>
    /// A single process-wide scheduler that runs jobs from a cache item's removal callback rather
    /// than from a thread.
    /// </summary>
    public class Scheduler
    {
        private const int SleepIntervalMinutes = 5;

        private readonly List<Job> _jobs = new List<Job>();

        private static readonly Scheduler _instance = new Scheduler();
        public static Scheduler Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Private to ensure singleton usage
        /// </summary>
        private Scheduler()
        {
        }

        /// <summary>
        /// Adds a job to run at the specified interval and registers the scheduler.
        /// </summary>
        public void AddJob(Action action, DateTime start, TimeSpan interval)
        {
            _jobs.Add(new Job(action, start, interval));
            Register();
        }

        public void ClearJobs()
        {
            _jobs.Clear();
        }

        /// <summary>
        /// Registers the job scheduler to be run automatically. Does nothing if there are no jobs.
        /// </summary>
        public void Register()
        {
            string key = "SchedulerTimer";

            //It's a bit of a pain in the neck to remove these manually, but fortunately the callback OnCacheRemove just calls
            //into this function again, so the heartbeat effectively gets started back up again.
            HttpRuntime.Cache.Remove(key);

            // With no jobs the cache item is not re-added, so the heartbeat stops until AddJob
            // registers again.
            if (_jobs.Count == 0)
                return;

            // Due jobs run on every registration, including the one triggered by AddJob.
            try
            {
                HeartBeat();
            }
            finally
            {
                TimeSpan intervalTime = TimeSpan.FromMilliseconds(GetInterval());

                // A sliding expiration equal to the time until the next due job; when it expires,
                // OnCacheRemoved runs the jobs and registers again.
                HttpRuntime.Cache.Add(key, "dummyValue", null, DateTime.MaxValue, intervalTime, CacheItemPriority.Normal,
                                      OnCacheRemoved);
            }
        }

        private double GetInterval()
        {
            double min = Double.MaxValue;

            foreach (var item in _jobs)
            {
                double next = (item.NextRun - DateTime.Now).TotalMilliseconds;
                // Overdue jobs give a 1 ms interval so the next heartbeat fires almost at once.
                if (next < 0)
                    next = 1;

                if (min > next)
                    min = next;
            }

            return min;
        }

        private void HeartBeat()
        {
            // Jobs run only while user notifications are enabled, but the heartbeat keeps being
            // rescheduled.
            if (CymeVik.Business.Config.ApplicationContext.CymeVikDbSettings.UserNotificationsEnabled)
            {
                //Runs every job whose next run time has passed.
                foreach (Job job in _jobs)
                {
                    if (job.NextRun < DateTime.Now)
                        job.Run();
                }
            }
            else
            {
                Logger logger = LogFactory.GetApplicationLogger();
                logger.Log("User Notification is not enabled, skipping.");
            }
        }

        private void OnCacheRemoved(string key, object value, CacheItemRemovedReason reason)
        {
            // Register also calls HeartBeat, so due jobs get two chances to run on each expiry.
            try
            {
                HeartBeat();
            }
            finally
            {
                Register();
            }
        }
    }
}

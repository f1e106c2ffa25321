/*
 * Holds a job's type, next start time and optional repeat interval, and runs it through Execute,
 * which calls the subclass's Run and then moves StartTime forward. IsExecuting is read and written
 * under a private lock so other threads can tell whether a run is in progress, and Abort is a
 * volatile flag set from outside.
 */
using System;

namespace CymeVik.Business.Batch
{
    public abstract class Job
    {
        private readonly object _isExecutingLockObject = new object();
        private volatile bool _abort;

        private bool _isExecuting;

        protected Job(JobType jobType, DateTime? start, TimeSpan? interval)
        {
            JobType = jobType;
            StartTime = start ?? DateTime.Now.AddTicks(-1);
            Interval = interval;
        }

        public TimeSpan? Interval { get; internal set; }

        public JobType JobType { get; private set; }

        public DateTime StartTime { get; internal set; }

        public bool Abort
        {
            get { return _abort; }
            set { _abort = value; }
        }

        public bool IsExecuting
        {
            get { lock (_isExecutingLockObject) { return _isExecuting; } }
            private set { lock (_isExecutingLockObject) { _isExecuting = value; } }
        }

        public void Execute()
        {
            IsExecuting = true;
            Run();
            SetNewStartTime();
            IsExecuting = false;
        }

        public void SetStartTimeToRunImmediately()
        {
            StartTime = DateTime.Now.AddTicks(-1);
        }

        public override string ToString()
        {
            return StartTime.ToShortDateString() + " " + StartTime.ToShortTimeString();
        }

        /// <summary>
        /// A null interval sets the start to DateTime.MaxValue, so the job never runs again.
        /// Otherwise the start moves onto today, keeping its time of day, and steps by the interval
        /// until it is after now: start yesterday 02:00, interval 6h and now 13:30 give 02:00,
        /// 08:00, then 14:00.
        /// </summary>
        private void SetNewStartTime()
        {
            // If we don't have an interval then we are done.
            if (Interval == null)
            {
                StartTime = DateTime.MaxValue;
                return;
            }

            DateTime now = DateTime.Now;

            // If start time is on a previous day, set it to the current day.
            if (StartTime.Date < now.Date)
            {
                StartTime = new DateTime(now.Year, now.Month, now.Day, StartTime.Hour,
                    StartTime.Minute, StartTime.Second);
            }

            // A zero interval would never move StartTime forward, so the loop below could not end.
            if (Math.Abs(Interval.Value.TotalMilliseconds) < 1)
            {
                throw new Exception("Job Interval set to 0");
            }
            while (StartTime <= now)
            {
                StartTime = StartTime.Add(Interval.Value);
            }
        }

        protected abstract void Run();
    }
}

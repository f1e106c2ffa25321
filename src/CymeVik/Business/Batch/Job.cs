/*
 * Base for schedulable work. A job holds a due time and an optional repeat interval; Execute runs
 * the subclass's Run and then moves the due time forward. IsExecuting has its own lock so other
 * threads can poll it, and Abort is volatile so a running job sees a stop request.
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
            // One tick in the past makes a job with no start due at once, because the scheduler
            // only runs jobs whose StartTime is strictly before now.
            StartTime = start ?? DateTime.Now.AddTicks(-1);
            Interval = interval;
        }

        public TimeSpan? Interval { get; internal set; }

        public JobType JobType { get; }

        public DateTime StartTime { get; internal set; }

        public bool Abort
        {
            get { return _abort; }
            set { _abort = value; }
        }

        public bool IsExecuting
        {
            get
            {
                lock (_isExecutingLockObject)
                    return _isExecuting;
            }
            private set
            {
                lock (_isExecutingLockObject)
                    _isExecuting = value;
            }
        }

        public void Execute()
        {
            IsExecuting = true;
            Run();
            SetNewStartTime();
            IsExecuting = false;
        }

        protected abstract void Run();

        public void SetStartTimeToRunImmediately()
        {
            StartTime = DateTime.Now.AddTicks(-1);
        }

        public override string ToString()
        {
            return string.Format("{0} {1}", StartTime.ToShortDateString(), StartTime.ToShortTimeString());
        }

        private void SetNewStartTime()
        {
            // A start time already in the future, such as one set by RestartJob during the run, is
            // left as it is.
            if (StartTime > DateTime.Now)
                return;

            if (Interval == null)
            {
                // A one-off job gets MaxValue, so it is never due again.
                StartTime = DateTime.MaxValue;
                return;
            }

            DateTime now = DateTime.Now;

            // Moves a start from an earlier day onto today at the same time of day, dropping
            // milliseconds, so the loop below need not step through whole past days. Example:
            // start yesterday 02:00, interval 6 h, now 09:30 gives today 02:00, then 08:00, then
            // 14:00.
            if (StartTime.Date < now.Date)
                StartTime = new DateTime(now.Year, now.Month, now.Day, StartTime.Hour, StartTime.Minute,
                                         StartTime.Second);
            if (Interval.Value.TotalMilliseconds < 1)
                throw new Exception("Job Interval set to 0 or a negative number");

            // increase "StartTime" until it's past the current time
            while (StartTime <= now)
                StartTime = StartTime.Add(Interval.Value);
        }
    }
}

/*
 * Immutable snapshot of a job's last run time, last successful run time and duration.
 */
using System;

namespace CymeVik.Business.Batch
{
    public readonly struct JobLastRunTime
    {
        public JobType JobType { get; }

        public int? Duration { get; }

        public DateTime? LastRunTime { get; }

        /// <summary>
        /// Null when either time is null.
        /// </summary>
        public TimeSpan? Downtime => LastRunTime - LastSuccessfulRunTime;

        public DateTime? LastSuccessfulRunTime { get; }

        public JobLastRunTime(
            JobType jobType,
            int? duration,
            DateTime? lastRunTime,
            DateTime? lastSuccessfulRunTime)
        {
            JobType = jobType;
            Duration = duration;
            LastRunTime = lastRunTime;
            LastSuccessfulRunTime = lastSuccessfulRunTime;
        }

        /// <summary>
        /// Treats a missing time as DateTime.MinValue. Ran at 10:05 and succeeded at 10:00 gives
        /// 300 seconds, which counts as working with a 600-second buffer. A job that ran but never
        /// succeeded is not working.
        /// </summary>
        public bool IsWorking(int secondsBuffer)
        {
            return ((LastRunTime ?? DateTime.MinValue) - (LastSuccessfulRunTime ?? DateTime.MinValue)).TotalSeconds <= secondsBuffer;
        }
    }
}

/*
 * Wraps a delegate as a Job with JobType.NotSet, so the scheduler invokes the delegate whenever
 * the job falls due.
 */
using System;

namespace CymeVik.Business.Batch
{
    public class ActionJob : Job
    {
        public Action Action { get; private set; }

        public ActionJob(Action action, DateTime? start, TimeSpan? interval)
            : base(JobType.NotSet, start, interval)
        {
            Action = action;
        }

        protected override void Run()
        {
            Action.Invoke();
        }
    }
}

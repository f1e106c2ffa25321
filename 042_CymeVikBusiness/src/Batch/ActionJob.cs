/*
 * Wraps a delegate as a job of type JobType.Unknown with an optional start time and repeat
 * interval, so running it just invokes the delegate.
 */
using System;

namespace CymeVik.Business.Batch
{
    public class ActionJob : Job
    {
        public Action Action { get; private set; }
        
        public ActionJob(Action action, DateTime? start, TimeSpan? interval)
            : base(JobType.Unknown, start, interval)
        {
            Action = action;
        }

        protected override void Run()
        {
            Action.Invoke();
        }
    }
}

/*
 * Recurring job that runs its action and then moves its next run time forward by whole intervals.
 */
using System;

namespace CymeVik.Web.UI.Scheduling {
	public class Job {
		#region Public Methods

		public Action Action { get; private set; }

		public TimeSpan Interval { get; private set; }

		public DateTime NextRun { get; private set; }

		public DateTime Start { get; private set; }

		#endregion

		#region Con/destructors

		public Job (Action action, DateTime start, TimeSpan interval) {
			Action = action;
			Start = start;
			NextRun = start;
			Interval = interval;
		}

		#endregion

		public void Run () {
			Action();
			SetNextRun();
		}

		private void SetNextRun () {
			// Start 10:00 with a 15-minute interval, run at 10:40, gives NextRun 10:45, so missed
			// slots are skipped, not replayed.
			while (NextRun < DateTime.Now) {
				NextRun = NextRun.Add(Interval);
			}
		}
	}
}

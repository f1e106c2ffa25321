/*
 * Supplies ChangeTrackerBase with interval expression change dates from IntervalManager, keyed by
 * interval id, and shares one cache through the static Instance.
 */
using System;
using CymeVik.Business.IntervalsNS;

namespace CymeVik.Core.ChangeTrackers
{
    public sealed class IntervalExpressionChangeTracker : ChangeTrackerBase
    {
        public static readonly IntervalExpressionChangeTracker Instance = new IntervalExpressionChangeTracker();

        protected override DateTime GetValueFromDatabase(int intervalId)
        {
            return IntervalManager.GetIntervalExpressionChangeDate(intervalId);
        }
    }
}

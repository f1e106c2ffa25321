/*
 * Models a visit window as an offset in seconds from a baseline plus the seconds allowed before
 * and after it; a negative offset marks a screening interval. The instance CompareDateToRange
 * passes its stored values to the static overload, and CalculateDerivedBaselineDate works back
 * from a screening date to a baseline.
 */
using System;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Core
{
    public sealed class IntervalTimeRangeValue
    {
        public IntervalTimeRangeValue(long secondsFromBaseline, long maxSecondsBeforeInterval, long maxSecondsAfterInterval)
        {
            IsScreeningInterval = secondsFromBaseline < 0;
            SecondsFromBaseline = secondsFromBaseline;
            MaxSecondsBeforeInterval = maxSecondsBeforeInterval;
            MaxSecondsAfterInterval = maxSecondsAfterInterval;
        }

        public bool IsScreeningInterval { get; }

        public long SecondsFromBaseline { get; }

        public long MaxSecondsBeforeInterval { get; }

        public long MaxSecondsAfterInterval { get; }

        /// <summary>
        /// Negates the offset, since screening offsets are negative, then rounds any time past
        /// midnight up to the next day: screening at 10:00 on day 1 with offset -86400 gives 10:00
        /// on day 2, returned as midnight of day 3.
        /// </summary>
        public static DateTime CalculateDerivedBaselineDate(DateTime firstScreeningDate, long secondsFromBaseline)
        {
            long adjustedSecondsFromBaseline = secondsFromBaseline * -1;
            DateTime result = firstScreeningDate.AddSeconds(adjustedSecondsFromBaseline);
            if (result == result.Date)
            {
                return result;
            }

            return result.Date.AddDays(1);
        }

        public int CompareDateToRange(DateTime baseline, DateTime compareDate)
        {
            return CompareDateToRange(baseline, compareDate, SecondsFromBaseline, MaxSecondsBeforeInterval, MaxSecondsAfterInterval);
        }

        /// <summary>
        /// Returns -1 before the window, 1 after it and 0 inside it. Both ends are cut to midnight
        /// and compareDate is compared by its day, so any time on the last day is inside the window.
        /// </summary>
        public static int CompareDateToRange(DateTime baseline, DateTime compareDate, long secondsFromBaseline, long maxSecondsBeforeInterval, long maxSecondsAfterInterval)
        {
            // With a baseline at midnight of day 0, an offset of 7 days, 1 day before and 2 after,
            // the window runs from day 6 to day 9; 23:59 on day 9 gives 0 and any time on day 10
            // gives 1.
            DateTime startTime = baseline.AddSeconds(secondsFromBaseline - maxSecondsBeforeInterval).RemoveTimePortion();
            DateTime endTime = baseline.AddSeconds(secondsFromBaseline + maxSecondsAfterInterval).RemoveTimePortion();
            if (compareDate < startTime)
            {
                return -1;
            }
            if (compareDate.RemoveTimePortion() > endTime)
            {
                return 1;
            }
            return 0;
        }
    }
}

/*
 * Converts a count of interval time units into seconds, using fixed day lengths and average month
 * and year lengths.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Core;

public static class UtilsConvert
{
    public static long ConvertTimeUnitToSeconds(IntervalTimeUnit timeUnit, int duration)
    {
        long seconds;
        if (timeUnit == IntervalTimeUnit.Days)
        {
            seconds = duration * 24 * 60 * 60;
        }
        else if (timeUnit == IntervalTimeUnit.Months)
        {
            // Months use an average of 30.4368499 days, and the cast truncates, so 1 month gives
            // 2,629,743 seconds.
            seconds = (long)(duration * 30.4368499 * 24 * 60 * 60);
        }
        else if (timeUnit == IntervalTimeUnit.Weeks)
        {
            seconds = duration * 7 * 24 * 60 * 60;
        }
        else if (timeUnit == IntervalTimeUnit.Years)
        {
            seconds = (long)(duration * 365.242199 * 24 * 60 * 60);
        }
        else
        {
            // Any unit other than the four handled throws.
            throw new Exception("Encountered an unknown TimeUnit: " + timeUnit);
        }

        return seconds;
    }
}

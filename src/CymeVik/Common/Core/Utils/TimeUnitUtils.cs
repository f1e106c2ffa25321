/*
 * Converts a count of days, weeks, months or years into whole days; any other IntervalTimeUnit
 * throws.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Common.Core.Utils
{
    public static class TimeUnitUtils
    {
        public static int ConvertToDays(int timeUnits, IntervalTimeUnit timeUnit)
        {
            switch (timeUnit)
            {
                case IntervalTimeUnit.Days:
                    return timeUnits;
                case IntervalTimeUnit.Weeks:
                    return timeUnits * 7;
                case IntervalTimeUnit.Months:
                    // Fractional days are cut, not rounded: 1 month gives 30 and 12 months give
                    // 365; 1 year gives 365 and 4 years give 1460.
                    return (int)(timeUnits * 30.4368499);
                case IntervalTimeUnit.Years:
                    return (int)(timeUnits * 365.2421990);
                default:
                    throw new Exception("Unsupported time unit:  " + timeUnit);
            }
        }
    }
}

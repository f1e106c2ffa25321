/*
 * Picks month-first or day-first date order; NotSet is zero.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum DateFormat
    {
        NotSet = 0,
        MonthDayYear = 1,
        DayMonthYear = 2
    }
}

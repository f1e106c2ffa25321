/*
 * Time units for intervals, days to years, numbered 0 to 3 by declaration order.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum IntervalTimeUnit
    {
        Days,
        Weeks,
        Months,
        Years
    }

}

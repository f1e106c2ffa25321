/*
 * Holds a settable begin and end date pair and checks whether a given date falls between them by
 * delegating to DateUtils.IsInRange.
 */
using System;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Core.Value;

public class DateRange
{
    public DateRange(DateTime beginDate, DateTime endDate)
    {
        BeginDate = beginDate;
        EndDate = endDate;
    }

    public DateTime BeginDate { get; set; }

    public DateTime EndDate { get; set; }

    public bool IsInRange(DateTime value)
    {
        return DateUtils.IsInRange(value, BeginDate, EndDate);
    }
}

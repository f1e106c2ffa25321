/*
 * A date range whose begin and end come from DateRange, plus a separate due date fixed at
 * construction.
 */
namespace CymeVik.Business.IntervalsNS
{
    using CymeVik.Core.Value;
    using System;

    public sealed class IntervalTargetDateRanges : DateRange
    {
        public DateTime DueDate { get; }
        public IntervalTargetDateRanges(DateTime beginDate, DateTime endDate, DateTime dueDate) : base(beginDate, endDate)
        {
            this.DueDate = dueDate;
        }
    }
}

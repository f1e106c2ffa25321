using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.IntervalsNS
{
    /// <summary>
    /// A data collection interval; target and ranges are counts in their time units.
    /// </summary>
    public interface IInterval
    {
        /// <summary>
        /// Gets or sets the target time unit for this interval.
        /// </summary>
        IntervalTimeUnit TargetTimeUnit { get; set; }

        /// <summary>
        /// Gets the key for this interval.
        /// </summary>
        int IntervalId { get; set; }

        /// <summary>
        /// Gets or sets ths name for the interval.
        /// </summary>
        string IntervalName { get; set; }

        /// <summary>
        /// Gets or sets iff the inteval is defined to be a baseline interval.
        /// </summary>
        bool IsBaseline { get; set; }

        /// <summary>
        /// Gets or sets the time units for the target range intervals.
        /// </summary>
        IntervalTimeUnit RangeTimeUnit { get; set; }

        /// <summary>
        /// Gets or sets the target range after parameter.
        /// </summary>
        int RangeAfter { get; set; }

        /// <summary>
        /// Gets or sets the target range "before" parameter.
        /// </summary>
        int RangeBefore { get; set; }

        /// <summary>
        /// Gets or sets the target data collection interval.
        /// </summary>
        int Target { get; set; }

        /// <summary>
        /// Gets the type of this interval. Can be defined, undefined, or screening.
        /// </summary>
        IntervalType IntervalType { get; }

        /// <summary>
        /// Gets the usage type of this interval.
        /// </summary>
        IntervalUsageType IntervalUsageType { get; }

        /// <summary>
        /// Gets the subject create rule for this encounter.
        /// </summary>
        SubjectEncounterRule? EncounterSubjectCreateRule { get; }
    }
}

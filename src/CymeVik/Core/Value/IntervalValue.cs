using System;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Core.Value;

/// <summary>
/// Holds one interval's schedule for a subject. All expected dates are baseline plus an offset in
/// seconds, and only for fixed intervals that have a baseline. Otherwise they fall back to today.
/// </summary>
public class IntervalValue
{
    /// <summary>
    /// This is the baseline that is the start of this subject's timeline.
    /// It is computed as (Enrollment Date - Baseline Interval Timeline Date)
    /// It should be a date (not include a time).
    /// </summary>
    public DateTime? BaselineEncounterDate { get; set; }

    public bool DeterminesScreeningStatus { get; set; }

    public int EncounterSubjectCreateDays { get; set; }

    public int? EncounterSubjectCreateRuleId { get; set; }

    public int EncounterSubjectEditHours { get; set; }

    public int? EncounterSubjectEditRuleId { get; set; }

    public int EncounterSubjectViewHours { get; set; }

    public int EncounterSubjectViewRuleId { get; set; }

    public bool ForAnonymousDataEntry { get; set; }

    public int IntervalId { get; set; }

    public string IntervalName { get; set; }

    public IntervalType IntervalType { get; set; }

    public IntervalUsageType IntervalUsageType { get; set; }

    public bool IsActive { get; set; }

    public bool IsBaseline { get; set; }

    public bool IncludeInFollowupSchedule { get; set; }

    public long MaxSecondsBeforeInterval { get; set; }

    public long MaxSecondsAfterInterval { get; set; }

    public long SecondsFromBaseline { get; set; }

    public bool SendEncounterDueNotifications { get; set; }

    public bool HasLaterEncounterThatDeterminesScreeningStatus { get; set; }

    /// <summary>
    /// Returns the earliest expected encounter date, based on assumption that encounter was on due date.
    /// It is possible, however, that the actual encounter date is after this.
    /// Earliest expected encounter date will remain the same regardless of what the actual encounter date is.
    /// </summary>
    public DateTime GetExpectedEarliestEncounterDate
    {
        get
        {
            if (IntervalType == IntervalType.Fixed)
            {
                if (BaselineEncounterDate != null)
                {
                    // The window opens MaxSecondsBeforeInterval before the target, for example
                    // baseline plus 2,592,000 − 604,800 seconds, which is 23 days, with the time
                    // removed.
                    return
                        DateUtils.RemoveTimePortion(BaselineEncounterDate.Value +
                                                    new TimeSpan(0, 0,
                                                        (int)(SecondsFromBaseline -
                                                              MaxSecondsBeforeInterval)));
                }
            }

            // not sure what we should return here... currentdate seems reasonable
            return DateUtils.CurrentDate;
        }
    }

    /// <summary>
    /// Returns the latest expected encounter date, based on assumption that encounter was on due date.
    /// It is possible, however, that the actual encounter date is after this.
    /// Latest expected encounter date will remain the same regardless of what the actual encounter date is.
    /// </summary>
    public DateTime GetExpectedLatestEncounterDate
    {
        get
        {
            if (IntervalType == IntervalType.Fixed)
            {
                if (BaselineEncounterDate != null)
                {
                    return DateUtils.RemoveTimePortion(BaselineEncounterDate.Value +
                                                       new TimeSpan(0, 0, (int)(SecondsFromBaseline +
                                                           MaxSecondsAfterInterval)));
                }
            }

            // not sure what we should return here... currentdate seems reasonable
            return DateUtils.CurrentDate;
        }
    }

    public DateTime GetExpectedEncounterDate
    {
        get
        {
            if (IntervalType == IntervalType.Fixed)
            {
                if (BaselineEncounterDate != null)
                {
                    return DateUtils.RemoveTimePortion(BaselineEncounterDate.Value +
                                                       new TimeSpan(0, 0, (int)SecondsFromBaseline));
                }
            }

            // not sure what we should return here... currentdate seems reasonable
            return DateUtils.CurrentDate;
        }
    }

    internal IntervalTargetDateRanges GetTargetRange()
    {
        if (IntervalType == IntervalType.Fixed)
        {
            if (BaselineEncounterDate != null)
            {
                var baselineDate = BaselineEncounterDate.Value;

                // The same begin, target and end as the getters, each cut to its date part.
                var beginDate = baselineDate + new TimeSpan(0, 0, (int)(SecondsFromBaseline -
                                                                        MaxSecondsBeforeInterval));
                var tgtDate = baselineDate + new TimeSpan(0, 0, (int)SecondsFromBaseline);
                var endDate = baselineDate + new TimeSpan(0, 0, (int)(SecondsFromBaseline +
                                                                      MaxSecondsAfterInterval));
                return new IntervalTargetDateRanges(beginDate.Date, endDate.Date, tgtDate.Date);
            }
        }

        return new IntervalTargetDateRanges(
            DateUtils.CurrentDate, DateUtils.CurrentDate, DateUtils.CurrentDate);
    }
}

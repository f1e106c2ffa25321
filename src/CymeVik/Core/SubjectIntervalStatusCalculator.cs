using System;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Core;

/// <summary>
/// Decides the status of one interval for a participant who has no encounter set for it. Order
/// matters: death wins over discontinuation, and both win over the due, missed or not-due checks.
/// </summary>
public static class SubjectIntervalStatusCalculator
{
    public static SubjectIntervalStatus CalculateStatusForIntervalWithoutEncounter(EnrollmentStatus enrollmentStatus,
        IntervalTimeRangeValue intervalTimeRange,
        DateTime referenceBaselineDate, DateTime? deathDate, DateTime? discontinuationDate,
        long? screeningStatusSetSecondsFromBaseline, EnrollmentStatus screeningStatus,
        bool isScreeningEncounterCreatable)
    {
        // first check for death
        if (deathDate != null && intervalTimeRange.CompareDateToRange(referenceBaselineDate, deathDate.Value) <= 0)
        {
            // CompareDateToRange <= 0 means the death date falls before or inside this interval's
            // window, so the interval can never be done.
            return SubjectIntervalStatus.Deceased;
        }

        // next check for discontinuation
        if (discontinuationDate != null &&
            intervalTimeRange.CompareDateToRange(referenceBaselineDate, discontinuationDate.Value) <= 0)
        {
            return SubjectIntervalStatus.Discontinued;
        }

        // if we're here then the participant is still in the study and has not had an encounter
        // set for this interval
        // screening interval encounters can always be set, but regular encounters can only be set for enrolled participants
        if (!intervalTimeRange.IsScreeningInterval &&
            enrollmentStatus != EnrollmentStatus.Enrolled)
        {
            // A non-screening interval for a participant who is not enrolled stays not due no
            // matter how far the date has moved on.
            return SubjectIntervalStatus.EncounterNotDue;
        }

        // determine whether an encounter is due or missed
        // get relationship between dates
        int comparison = intervalTimeRange.CompareDateToRange(referenceBaselineDate, DateUtils.CurrentDate);
        // Zero means today falls inside the window; a positive value means the window has ended; a
        // negative value means it has not opened yet.
        if (comparison == 0)
        {
            // this is actually not missed comes due today
            return AdjustSubjectIntervalStatusForScreeningInterval(SubjectIntervalStatus.EncounterDue,
                intervalTimeRange.SecondsFromBaseline, intervalTimeRange.IsScreeningInterval,
                screeningStatusSetSecondsFromBaseline, screeningStatus, isScreeningEncounterCreatable);
        }

        if (comparison > 0)
        {
            // Based on our current date, this encounter is missing
            return AdjustSubjectIntervalStatusForScreeningInterval(SubjectIntervalStatus.EncounterMissed,
                intervalTimeRange.SecondsFromBaseline, intervalTimeRange.IsScreeningInterval,
                screeningStatusSetSecondsFromBaseline, screeningStatus, isScreeningEncounterCreatable);
        }

        // We are withing the window for this encounter
        // The participant still has the ability to complete this encounter.
        return AdjustSubjectIntervalStatusForScreeningInterval(SubjectIntervalStatus.EncounterNotDue,
            intervalTimeRange.SecondsFromBaseline, intervalTimeRange.IsScreeningInterval,
            screeningStatusSetSecondsFromBaseline, screeningStatus, isScreeningEncounterCreatable);
    }

    /// <summary>
    /// Only screening intervals are changed here; a screening status can turn the plain due, missed
    /// or not-due result into Failed, Unknown or Passed.
    /// </summary>
    private static SubjectIntervalStatus AdjustSubjectIntervalStatusForScreeningInterval(
        SubjectIntervalStatus expectedIntervalStatus,
        long intervalsSecondsFromBaseline, bool isScreeningInterval, long? screeningStatusSetSecondsFromBaseline,
        EnrollmentStatus screeningStatus, bool isScreeningEncounterCreatable)
    {
        if (!isScreeningInterval)
        {
            return expectedIntervalStatus;
        }

        bool isAnIntervalStatusWhereWeMightNeedToChange =
            expectedIntervalStatus == SubjectIntervalStatus.EncounterDue
            || expectedIntervalStatus == SubjectIntervalStatus.EncounterMissed;

        // When no screening encounter can be created, a due or missed screening interval is shown
        // as not due.
        if (!isScreeningEncounterCreatable && isAnIntervalStatusWhereWeMightNeedToChange)
        {
            expectedIntervalStatus = SubjectIntervalStatus.EncounterNotDue;
        }

        // With no screening status set yet, the time-based status stands as it is.
        if (screeningStatus == EnrollmentStatus.NotSet)
        {
            return expectedIntervalStatus;
        }

        // Only the three time-based statuses can reach this point; anything else means a caller
        // passed a status this logic does not handle.
        if (expectedIntervalStatus != SubjectIntervalStatus.EncounterNotDue &&
            expectedIntervalStatus != SubjectIntervalStatus.EncounterDue &&
            expectedIntervalStatus != SubjectIntervalStatus.EncounterMissed)
        {
            throw new Exception("Unexpected Subject Interval Status: " + expectedIntervalStatus);
        }

        if (expectedIntervalStatus == SubjectIntervalStatus.EncounterMissed ||
            expectedIntervalStatus == SubjectIntervalStatus.EncounterNotDue)
        {
            // A null offset becomes Int64.MinValue, so no interval counts as earlier than it and
            // the screening status always applies.
            long secondsFromBaseline = screeningStatusSetSecondsFromBaseline ?? Int64.MinValue;
            // Missed or not-due intervals that come before the point where screening status was
            // set keep their time-based status. Due intervals skip this check.
            if (intervalsSecondsFromBaseline < secondsFromBaseline)
            {
                return expectedIntervalStatus;
            }
        }

        if (screeningStatus == EnrollmentStatus.FailedScreening)
        {
            expectedIntervalStatus = SubjectIntervalStatus.Failed;
        }
        else if (screeningStatus == EnrollmentStatus.Unknown)
        {
            // Untested screening interventions may have Unknown screening status.
            expectedIntervalStatus = SubjectIntervalStatus.Unknown;
        }
        else if (screeningStatus == EnrollmentStatus.PassedScreening ||
                 screeningStatus == EnrollmentStatus.Enrolled)
        {
            // Enrolled counts as passed screening. Any other screening status leaves the status
            // unchanged.
            expectedIntervalStatus = SubjectIntervalStatus.Passed;
        }

        // Otherwise, return original expected status level
        return expectedIntervalStatus;
    }
}

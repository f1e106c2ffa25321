using System;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.IntervalsNS
{
    /// <summary>
    /// Custom collection functions for the <see cref="IntervalEncounter"/> class.
    /// </summary>
    public static class IntervalEncounterCollectionHelper
    {
        /// <summary>
        /// Returns a boolean about whether or not a screen encounter for a given <see cref="Interval"/> is creatable. The collection is expected
        /// to be ordered and represent the entire <see cref="Interval"/> table, otherwise calling this method provides undefined results.
        /// </summary>
        /// <param name="firstNullScreeningDeterminer"> If the first screening <see cref="Interval"/> without an encounter is already located, do not process
        /// the collection any further. Define an <see cref="IntervalOrder"/> that represents that <see cref="Interval"/>.</param>
        public static bool IsScreeningEncounterCreatable(bool isScreeningInterval, long intervalsSecondsFromBaseline, double intervalsDisplayOrder, IntervalOrder firstNullScreeningDeterminer)
        {
            // Non-screening intervals are never limited by this rule.
            if (!isScreeningInterval)
                return true;

            // With no unfilled screening interval located, every screening interval is allowed.
            if (firstNullScreeningDeterminer == null)
                return true;

            var currentIntervalOrder = new IntervalOrder() { SecondsFromBaseline = intervalsSecondsFromBaseline, DisplayOrder = intervalsDisplayOrder };
            // Allowed only up to and including the first screening interval that has no encounter,
            // ordered by seconds from baseline and then display order.
            return currentIntervalOrder.CompareTo(firstNullScreeningDeterminer) <= 0;
        }

        public static bool CanCreateEncounter(EnrollmentStatus subjectsEnrollmentStatus, IntervalEncounter encounter)
        {
            // Non-fixed intervals depend only on usage type: screening ones before enrollment,
            // follow-up ones after.
            if (encounter.IntervalType != IntervalType.Fixed)
            {
                if (subjectsEnrollmentStatus != EnrollmentStatus.Enrolled)
                    return encounter.IntervalUsageType == IntervalUsageType.Screening;

                return encounter.IntervalUsageType == IntervalUsageType.FollowUpInterval;
            }

            // A fixed interval allows at most one encounter.
            if (encounter.HasEncounter)
                return false;

            // Only these interval statuses permit a new encounter. Any other status refuses.
            if ((encounter.SubjectIntervalStatus != SubjectIntervalStatus.EncounterDue)
                && (encounter.SubjectIntervalStatus != SubjectIntervalStatus.EncounterMissed)
                && (encounter.SubjectIntervalStatus != SubjectIntervalStatus.EncounterNotDue)
                && (encounter.SubjectIntervalStatus != SubjectIntervalStatus.Deceased)
                && (encounter.SubjectIntervalStatus != SubjectIntervalStatus.Discontinued))
                return false;

            // Only these four enrollment statuses can have fixed encounters.
            if ((subjectsEnrollmentStatus != EnrollmentStatus.Enrolled)
                && (subjectsEnrollmentStatus != EnrollmentStatus.FailedScreening)
                && (subjectsEnrollmentStatus != EnrollmentStatus.InScreening)
                && (subjectsEnrollmentStatus != EnrollmentStatus.PassedScreening))
                return false;

            // Allow screening intervals to be created even when the subject is an enrolled state
            if (subjectsEnrollmentStatus == EnrollmentStatus.Enrolled)
            {
                // Enrolled subjects may still get a screening encounter when the encounter records
                // the subject as in screening.
                return encounter.IntervalUsageType != IntervalUsageType.Screening
                || encounter.EnrollmentStatus == EnrollmentStatus.InScreening;
            }

            // at this point the interval is a 'Fixed' type
            // we only need to know if this interval is 'Over-Encounterable'. 
            // This flag only applies when the enrollment status is 'InScreening' or 'PassedScreening' and the interval type is 'Screening'
            
            if (encounter.IntervalUsageType != IntervalUsageType.Screening) return false;
            
            // The remaining statuses allow only screening intervals, and only when the override
            // flag permits it.
            return encounter.IsCreatableOverride;
        }
    }
}

/*
 * Computes date windows and subject-access deadlines for encounters.
 * CalculateReferenceBaselineDate yields the baseline that CalculateExpectedDueDate uses for fixed
 * intervals, which add an offset to it; other interval types centre the window on the encounter
 * date instead. CalculateLastCreateTime, CalculateLastEditTime and CalculateLastViewableTime turn
 * a SubjectEncounterRule into a deadline, with DateTime.MinValue meaning not allowed and
 * DateTime.MaxValue meaning no limit. The view deadline is never earlier than the edit deadline.
 * Unexpected rule values are logged through Application.Error and add no allowance.
 */
using System;
using CymeVik.Core;
using CymeVik.Business.IntervalsNS;
using CymeVik.Common.Core.Enums;
using static CymeVik.Common.Core.Loggers;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Encounters {
    public static class EncounterUtils {
        public static IntervalTargetDateRanges CalculateExpectedDueDate(DateTime referenceBaselineDate, DateTime? encounterDate, 
                IntervalType intervalType, long secondsFromBaseline, long maxSecondsBeforeInterval, long maxSecondsAfterInterval) {
            // Every non-Fixed type uses the encounter date, and the result is null when that date
            // is missing, so callers must handle null.
            if (intervalType != IntervalType.Fixed) {
                return CalculateExpectedDueDateForNonFixedInterval(encounterDate, maxSecondsBeforeInterval, maxSecondsAfterInterval);
            }
            return CalculateExpectedDueDateForFixedInterval(referenceBaselineDate, secondsFromBaseline, maxSecondsBeforeInterval, maxSecondsAfterInterval);
        }

        public static DateTime CalculateReferenceBaselineDate(bool isEnrolled, DateTime? baselineEncounterDate, 
                DateTime? firstScreeningEncounterDate, long? firstScreeningIntervalSecondsFromBaseline) {
            // This default is kept only when the subject is enrolled but has no baseline encounter
            // date.
            DateTime referenceBaseLineDate = DateUtils.CurrentDate;
            if (isEnrolled) {
                if (baselineEncounterDate.HasValue) {
                    referenceBaseLineDate = baselineEncounterDate.Value;
                }
            }
            else {
                // When the subject is not enrolled, the baseline is derived from the first
                // screening date and that interval's offset from baseline.
                if (firstScreeningEncounterDate.HasValue && firstScreeningIntervalSecondsFromBaseline.HasValue) {
                    referenceBaseLineDate = IntervalTimeRangeValue.CalculateDerivedBaselineDate(firstScreeningEncounterDate.Value, firstScreeningIntervalSecondsFromBaseline.Value);
                }
                else {
                    // If either value is missing, today is used instead, with an offset of 0 when
                    // the seconds are missing.
                    referenceBaseLineDate = IntervalTimeRangeValue.CalculateDerivedBaselineDate(DateTime.Today, firstScreeningIntervalSecondsFromBaseline.GetValueOrDefault());
                }
            }
            return referenceBaseLineDate;
        }

        public static DateTime CalculateLastCreateTime(SubjectEncounterRule? subjectCreateRule, IntervalType intervalType, 
                long secondsFromBaseline, long maxSecondsBeforeInterval, long maxSecondsAfterInterval,
                int subjectCreateDays, DateTime? deathDate, DateTime? discontinuationDate, DateTime referenceBaselineDate) {
            // A missing rule and Never both mean the subject can never create the encounter.
            if (!subjectCreateRule.HasValue || subjectCreateRule.Value == SubjectEncounterRule.Never) {
                return DateTime.MinValue;
            }

            // Any death or discontinuation date blocks creation, whatever the rule says.
            if (deathDate.HasValue || discontinuationDate.HasValue) {
                return DateTime.MinValue;
            }

            // Non-Fixed intervals have no creation deadline once the rule allows creation.
            if (intervalType != IntervalType.Fixed) {
                return DateTime.MaxValue;
            }

            // Passing a null encounter date is fine here, because the Fixed path ignores it.
            var targetDateRange = CalculateExpectedDueDate(referenceBaselineDate, null,
                    IntervalType.Fixed, secondsFromBaseline, maxSecondsBeforeInterval, maxSecondsAfterInterval);
            var now = DateTime.Now;
            // Before the window opens, creation is not yet allowed, so this returns MinValue
            // rather than a future deadline.
            if (now.Date < targetDateRange.BeginDate) {
                return DateTime.MinValue;
            }

            if (subjectCreateRule.Value == SubjectEncounterRule.Always) {
                return DateTime.MaxValue;
            }
            // The deadline is the last tick of the day subjectCreateDays days after the due date.
            // For example, if DueDate is day D and subjectCreateDays is 3, the result is midnight
            // of D+4 minus one tick.
            if (subjectCreateRule.Value == SubjectEncounterRule.Specify) {
                now = targetDateRange.DueDate;
                now = now.Date;
                now = now.AddDays(subjectCreateDays).AddDays(1);
                return now.AddTicks(-1);
            }
            Application.Error("Unexpected subjectCreateRule, {0}", subjectCreateRule);
            return DateTime.MinValue;
        }

        public static DateTime CalculateLastEditTime(DateTime? encounterCreateDate, DateTime? encounterLastAllowableSubjectEditTime,
                SubjectEncounterRule? subjectEditRule, int subjectEditHours) {
            // Without a create date there is nothing to measure from, so editing is not allowed.
            if (!encounterCreateDate.HasValue || !subjectEditRule.HasValue || subjectEditRule.Value == SubjectEncounterRule.Never) {
                return DateTime.MinValue;
            }

            if (subjectEditRule.Value == SubjectEncounterRule.Always) {
                return DateTime.MaxValue;
            }
            if (subjectEditRule.Value == SubjectEncounterRule.Specify) {
                // A stored per-encounter edit time takes precedence over the hour count.
                if (encounterLastAllowableSubjectEditTime.HasValue) {
                    return encounterLastAllowableSubjectEditTime.Value;
                }

                // Zero hours means no editing, not unlimited editing. For example, a create time
                // of 10:00 with 48 hours gives 10:00 two days later.
                if (subjectEditHours != 0) {
                    return encounterCreateDate.Value.AddHours(subjectEditHours);
                }
                return DateTime.MinValue;
            }
            Application.Error("Unexpected subjectEditRule, {0}", subjectEditRule);
            return DateTime.MinValue;
        }

        public static DateTime CalculateLastViewableTime(DateTime? encounterCreateDate, DateTime? encounterLastAllowableSubjectEditTime,
                SubjectEncounterRule? subjectEditRule, int subjectEditHours, SubjectEncounterRule subjectViewRule, int subjectViewHours) {
            var lastViewableTime = DateTime.MinValue;
            if (!encounterCreateDate.HasValue) {
                return lastViewableTime;
            }

            switch (subjectViewRule) {
                case SubjectEncounterRule.Always:
                    lastViewableTime = DateTime.MaxValue;
                    break;
                case SubjectEncounterRule.Specify:
                    // As with editing, zero hours gives MinValue, meaning not viewable.
                    lastViewableTime = subjectViewHours == 0 ? lastViewableTime : encounterCreateDate.Value.AddHours(subjectViewHours);
                    break;
                case SubjectEncounterRule.Never:
                    break;
                default:
                    Application.Error("Unexpected subjectViewRule, {0}", subjectViewRule);
                    break;
            }
            // Taking the later of the two deadlines lets a subject always view an encounter for at
            // least as long as they may edit it.
            return DateUtils.Max(lastViewableTime, CalculateLastEditTime(encounterCreateDate, encounterLastAllowableSubjectEditTime, subjectEditRule, subjectEditHours));
        }

        private static IntervalTargetDateRanges CalculateExpectedDueDateForFixedInterval(DateTime baselineDate, long secondsFromBaseline, long maxSecondsBeforeInterval, long maxSecondsAfterInterval) {
            // Every date is truncated to midnight. For example, with offsets of 7 days from
            // baseline, 2 days before and 3 days after, the expected day is B+7, the begin day is
            // B+5 and the due day is B+10.
            DateTime beginDateExpected = baselineDate.AddSeconds(secondsFromBaseline).Date; // No time
            DateTime beginDate = beginDateExpected.AddSeconds(-maxSecondsBeforeInterval).Date; // No time
            DateTime dueDate = beginDateExpected.AddSeconds(maxSecondsAfterInterval).Date; // No time
            return new IntervalTargetDateRanges(beginDate, dueDate, beginDateExpected);
        }

        private static IntervalTargetDateRanges CalculateExpectedDueDateForNonFixedInterval(DateTime? encounterDate, long maxSecondsBeforeInterval, long maxSecondsAfterInterval) {
            // Returns null rather than a range when there is no encounter date to centre on.
            if (!encounterDate.HasValue) return null;

            // Unlike the Fixed path, the expected date keeps its time of day; only the begin and
            // due dates are truncated.
            DateTime beginDateExpected = encounterDate.Value;
            DateTime beginDate = beginDateExpected.AddSeconds(-maxSecondsBeforeInterval).Date; // No time
            DateTime dueDate = beginDateExpected.AddSeconds(maxSecondsAfterInterval).Date; // No time
            return new IntervalTargetDateRanges(beginDate, dueDate, beginDateExpected);
        }
    }
}

/*
 * Flattened view of an interval's scheduling and subject-access settings, plus two flags worked
 * out elsewhere. CreateFromInterval builds one by copying fields from an Interval and taking the
 * two flags as arguments. IsDeleted, Locked and ReconciliationIntervalIds are not set by the
 * factory, so they stay false, false and null until the caller fills them. The rule, hour, day and
 * seconds values are the inputs that EncounterUtils takes to work out due windows and subject
 * create, edit and view deadlines.
 */
using System.Collections.Generic;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Encounters {
    public class EncounterDetails {
        public bool                       DeterminesScreeningStatus                   { get; set; }
        public int                        EncounterSubjectCreateDays                  { get; set; }
        /// <summary>
        /// The create and edit rules are nullable, while the view rule is not. EncounterUtils
        /// treats a null create or edit rule the same as Never.
        /// </summary>
        public SubjectEncounterRule?      EncounterSubjectCreateRule                  { get; set; }
        public int                        EncounterSubjectEditHours                   { get; set; }
        public SubjectEncounterRule?      EncounterSubjectEditRule                    { get; set; }
        public int                        EncounterSubjectViewHours                   { get; set; }
        public SubjectEncounterRule       EncounterSubjectViewRule                    { get; set; }
        public bool                       ForAnonymousDataEntry                       { get; set; }
        public bool                       HasFollowUpEncounter                        { get; set; }
        public bool                       HasLaterEncounterThatDeterminesScreeningStatus { get; set; }
        public HistoryTrackingType        HistoryTrackingType                         { get; set; }
        public int                        IntervalId                                  { get; set; }
        public string                     IntervalName                                { get; set; }
        public IntervalType               IntervalType                                { get; set; }
        public IntervalUsageType          IntervalUsageType                           { get; set; }
        public bool                       IsActive                                    { get; set; }
        public bool                       IsBaseline                                  { get; set; }
        public bool                       IncludeInFollowupSchedule                   { get; set; }
        public bool                       IsDeleted                                   { get; set; }
        public bool                       Locked                                      { get; set; }
        /// <summary>
        /// Window sizes in seconds. EncounterUtils subtracts the before value from the target date
        /// and adds the after value to it, truncating both results to midnight.
        /// </summary>
        public long                       MaxSecondsBeforeInterval                    { get; set; }
        public long                       MaxSecondsAfterInterval                     { get; set; }
        /// <summary>
        /// Offset from the baseline date. EncounterUtils uses it only for Fixed intervals, where
        /// the target day is the baseline plus this many seconds.
        /// </summary>
        public long                       SecondsFromBaseline                         { get; set; }
        /// <summary>
        /// The factory never assigns this list, so it is null on every instance built by
        /// CreateFromInterval.
        /// </summary>
        public IList<int>                 ReconciliationIntervalIds                   { get; set; }

        /// <summary>
        /// The interval must not be null, or the first property read throws. The two flags come
        /// from the caller and not from the interval.
        /// </summary>
        public static EncounterDetails CreateFromInterval(Interval interval, bool hasFollowUpEncounter, bool hasLaterEncounterThatDeterminesScreeningStatus) {
            var encounter = new EncounterDetails {
                DeterminesScreeningStatus                   = interval.DeterminesScreeningStatus,
                EncounterSubjectCreateDays                  = interval.EncounterSubjectCreateDays,
                EncounterSubjectCreateRule                  = interval.EncounterSubjectCreateRule,
                EncounterSubjectEditHours                   = interval.EncounterSubjectEditHours,
                EncounterSubjectEditRule                    = interval.EncounterSubjectEditRule,
                EncounterSubjectViewHours                   = interval.EncounterSubjectViewHours,
                EncounterSubjectViewRule                    = interval.EncounterSubjectViewRule,
                ForAnonymousDataEntry                       = interval.ForAnonymousDataEntry,
                HasFollowUpEncounter                        = hasFollowUpEncounter,
                HasLaterEncounterThatDeterminesScreeningStatus = hasLaterEncounterThatDeterminesScreeningStatus,
                HistoryTrackingType                         = interval.HistoryTrackingType,
                IntervalId                                  = interval.IntervalId,
                IntervalName                                = interval.IntervalName,
                IntervalType                                = interval.IntervalType,
                IntervalUsageType                           = interval.IntervalUsageType,
                IsActive                                    = interval.IsActive,
                IsBaseline                                  = interval.IsBaseline,
                IncludeInFollowupSchedule                   = interval.IncludeInFollowupSchedule,
                MaxSecondsBeforeInterval                    = interval.MaxSecondsBeforeInterval,
                MaxSecondsAfterInterval                     = interval.MaxSecondsAfterInterval,
                SecondsFromBaseline                         = interval.SecondsFromBaseline
            };
            return encounter;
        }
    }
}

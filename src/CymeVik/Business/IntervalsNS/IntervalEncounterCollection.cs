/*
 * Builds one subject's schedule of interval encounters and answers queries over it. The
 * constructor stores the enrollment status and the death and discontinuation dates, then
 * Initialize derives a reference baseline date and finds the earliest screening-determining
 * interval that still has no encounter. For each encounter it then sets a status, an expected date
 * range, an in-due-range flag and the reference date. Only after that is the list sorted and the
 * follow-up subset split off, so properties that return the first match see sorted order. Several
 * lookups are cached in fields once they find a non-null result, and no shown code resets them.
 */
namespace CymeVik.Business.IntervalsNS
{
    using CymeVik.Business.Encounters;
    using CymeVik.Business.Intervals;
    using CymeVik.Business.Variables;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Core;
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class IntervalEncounterCollection
    {
        /// <summary>
        /// Set once in Initialize from the baseline or first screening encounter. It is passed to
        /// the status calculation for encounters that have no encounter yet, and copied onto every
        /// entry.
        /// </summary>
        private System.DateTime _referenceBaselineDate;
        /// <summary>
        /// Lazy cache behind BaselineEncounter; a null value means no baseline has been found yet.
        /// </summary>
        private IntervalEncounter _baselineEncounter;
        private readonly DateTime? _deathDate;
        private readonly DateTime? _discontinuationDate;
        private IntervalEncounter _firstScreeningEncounter;
        /// <summary>
        /// Earliest interval, by IntervalOrder comparison, that determines screening status but has
        /// no encounter yet. It is null when every such interval already has an encounter.
        /// Initialize sets it before any status is computed.
        /// </summary>
        private IntervalOrder _firstNullScreeningIntervalDeterminer;
        /// <summary>
        /// Entries with IncludeInFollowupSchedule, taken after the sort so they keep sorted order.
        /// </summary>
        private List<IntervalEncounter> _followUpEncounters;
        /// <summary>
        /// Initialize replaces this with the caller's own list, not a copy, and later sorts that
        /// list in place.
        /// </summary>
        private List<IntervalEncounter> _intervalEncounterList = new List<IntervalEncounter>();
        private IntervalEncounter _nextFixedIntervalDue;

        public IntervalEncounterCollection(EnrollmentStatus enrollmentStatus,
                                           List<IntervalEncounter> intervalEncounters,
                                           DateTime? deathDate,
                                           DateTime? discontinuationDate)
        {
            this.EnrollmentStatus = enrollmentStatus;
            this._deathDate = deathDate;
            this._discontinuationDate = discontinuationDate;
            this.Initialize(intervalEncounters);
        }
        /// <summary>
        /// SingleOrDefault throws InvalidOperationException if more than one entry is flagged
        /// IsBaseline. A null result is not cached, so the search repeats on the next read.
        /// </summary>
        public IntervalEncounter BaselineEncounter => this._baselineEncounter ?? (this._baselineEncounter = this._intervalEncounterList.SingleOrDefault(i => i.IsBaseline));

        /// <summary>
        /// Returns the first follow-up entry in sorted order that is due or has occurred and whose
        /// due-range flag, set at construction, is true. Returns null when none qualifies.
        /// </summary>
        public IntervalEncounter CurrentInterval => this.FollowUpEncounters.FirstOrDefault(i => (i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterDue ||
                                                                                              i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterOccurred)
                                                                                             && i.IsInDueRange);

        public EnrollmentStatus EnrollmentStatus { get; }

        /// <summary>
        /// Every follow-up visit that qualifies as CurrentInterval, in the same order; CurrentInterval is the first.
        /// </summary>
        public List<IntervalEncounter> CurrentIntervals => this.FollowUpEncounters.Where(i => (i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterDue ||
                                                                                              i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterOccurred)
                                                                                             && i.IsInDueRange).ToList();

        /// <summary>
        /// Throws if two entries share the encounter id, because SingleOrDefault allows at most one
        /// match.
        /// </summary>
        public IntervalEncounter GetIntervalEncounterByEncounterId(int encounterId) => this.IntervalEncounterList.SingleOrDefault(i => i.EncounterId == encounterId);

        /// <summary>
        /// One interval can map to several entries; each call returns a new list, which is empty
        /// when nothing matches.
        /// </summary>
        public List<IntervalEncounter> GetIntervalEncounters(int intervalId) => this.IntervalEncounterList.Where(i => i.IntervalId == intervalId).ToList();


        /// <summary>
        /// Same lazy pattern as BaselineEncounter: throws if two entries are flagged as the first
        /// screening interval, and repeats the search while the result is null.
        /// </summary>
        public IntervalEncounter FirstScreeningEncounter => this._firstScreeningEncounter ?? (this._firstScreeningEncounter = this.IntervalEncounterList.SingleOrDefault(i => i.IsFirstScreeningInterval));

        public List<IntervalEncounter> FollowUpEncounters => this._followUpEncounters;

        public IList<IntervalEncounter> IntervalEncounterList => this._intervalEncounterList;

        public IntervalUsageType IntervalUsageType
        {
            get
            {
                // Enrolled maps to follow-up intervals, the three screening statuses map to
                // Screening, and any other status gives NotSet. CalculateIsInDueRange compares
                // each interval's usage type against this value.
                if (this.EnrollmentStatus == EnrollmentStatus.Enrolled)
                {
                    return IntervalUsageType.FollowUpInterval;
                }
                if (this.EnrollmentStatus == EnrollmentStatus.InScreening ||
                    this.EnrollmentStatus == EnrollmentStatus.PassedScreening ||
                    this.EnrollmentStatus == EnrollmentStatus.FailedScreening)
                {
                    return IntervalUsageType.Screening;
                }

                return IntervalUsageType.NotSet;
            }
        }

        /// <summary>
        /// First fixed interval that is not yet due. It is first read only after construction, so
        /// it follows the sorted order, and it is cached once found.
        /// </summary>
        public IntervalEncounter NextFixedIntervalDue => this._nextFixedIntervalDue ?? (this._nextFixedIntervalDue = this.IntervalEncounterList.FirstOrDefault(i => i.IntervalType == IntervalType.Fixed && i.SubjectIntervalStatus == SubjectIntervalStatus.EncounterNotDue));

        /// <summary>
        /// Among encounters that took place before baseline (negative SecondsFromBaseline) with one
        /// of four statuses, this picks the highest-ranked one. Enrolled ranks above
        /// PassedScreening, which ranks above FailedScreening, and Unknown yields to any candidate.
        /// Ties keep the earlier entry, except that a later Unknown replaces an Unknown. For
        /// example, Failed, then Unknown, then Passed gives Passed. Returns null when nothing
        /// qualifies. During Initialize the list is still in the caller's order.
        /// </summary>
        internal IntervalEncounter IntervalEncounterThatSetScreeningStatus
        {
            get
            {
                IntervalEncounter intervalEncounterThatSetScreeningStatus = null;
                foreach (IntervalEncounter encounter in this.IntervalEncounterList)
                {
                    if (encounter.HasEncounter && encounter.SecondsFromBaseline < 0)
                    {
                        if (encounter.EnrollmentStatus == EnrollmentStatus.FailedScreening ||
                            encounter.EnrollmentStatus == EnrollmentStatus.PassedScreening ||
                            encounter.EnrollmentStatus == EnrollmentStatus.Enrolled ||
                            encounter.EnrollmentStatus == EnrollmentStatus.Unknown)
                        {
                            if (intervalEncounterThatSetScreeningStatus == null)
                            {
                                intervalEncounterThatSetScreeningStatus = encounter;
                            }
                            else
                            {
                                if (IsEnrollmentStatusMoreImportant(intervalEncounterThatSetScreeningStatus.EnrollmentStatus,
                                                                    encounter.EnrollmentStatus))
                                {
                                    intervalEncounterThatSetScreeningStatus = encounter;
                                }
                            }
                        }
                    }
                }

                return intervalEncounterThatSetScreeningStatus;
            }
        }

        /// <summary>
        /// Packs the encounter's offset and its before and after windows, all in seconds, for the
        /// screening and status helpers.
        /// </summary>
        private static IntervalTimeRangeValue CreateIntervalTimeRangeValue(IntervalEncounter encounter)
        {
            IntervalTimeRangeValue value = new IntervalTimeRangeValue(encounter.SecondsFromBaseline,
                                                                      encounter.MaxSecondsBeforeInterval,
                                                                      encounter.MaxSecondsAfterInterval);
            return value;
        }

        private DateTime CalculateReferenceBaselineDate()
        {
            // With no first screening encounter, the offset stays 0 and the screening date stays
            // null. The baseline date passed on is null when no baseline entry exists.
            long secondsFromBaseline = 0;
            DateTime? screeningEncounterDate = null;

            // Reads through the lazy lookups, so _intervalEncounterList must already be assigned
            // when this runs.
            if (this.FirstScreeningEncounter != null)
            {
                secondsFromBaseline = this.FirstScreeningEncounter.SecondsFromBaseline;
                if (this.FirstScreeningEncounter.EncounterDate != null)
                {
                    screeningEncounterDate = this.FirstScreeningEncounter.EncounterDate.Value;
                }
            }

            return EncounterUtils.CalculateReferenceBaselineDate(this.EnrollmentStatus == EnrollmentStatus.Enrolled,
                                                                 this.BaselineEncounter?.EncounterDate,
                                                                 screeningEncounterDate,
                                                                 secondsFromBaseline);
        }

        /// <summary>
        /// An entry that has an encounter is marked EncounterOccurred directly. Any other entry
        /// gets a status computed from its timing windows, the reference baseline, the death and
        /// discontinuation dates and the deciding screening encounter. The property and
        /// SetSubjectEncounterStatus always receive the same value.
        /// </summary>
        internal void SetStatuses(IntervalEncounter encounter)
        {
            if (encounter.HasEncounter)
            {
                encounter.SubjectIntervalStatus = SubjectIntervalStatus.EncounterOccurred;
                encounter.SetSubjectEncounterStatus(SubjectIntervalStatus.EncounterOccurred);
            }
            else
            {
                IntervalTimeRangeValue intervalValue = CreateIntervalTimeRangeValue(encounter);

                IntervalEncounter intervalEncounterThatSetScreeningStatus = this.IntervalEncounterThatSetScreeningStatus;
                // With no deciding screening encounter, the offset is null and the current status
                // is NotSet.
                long? encounterSecondsFromBaseline = intervalEncounterThatSetScreeningStatus?.SecondsFromBaseline;
                EnrollmentStatus currentStatus = (intervalEncounterThatSetScreeningStatus == null ? EnrollmentStatus.NotSet : intervalEncounterThatSetScreeningStatus.EnrollmentStatus);

                // Depends on _firstNullScreeningIntervalDeterminer, so Initialize must compute
                // that first. The same result is stored as IsCreatableOverride and passed to the
                // status calculator.
                bool isNextScreeningEncounterCreatable = IntervalEncounterCollectionHelper.IsScreeningEncounterCreatable(intervalValue.IsScreeningInterval,
                                                                                                                         intervalValue.SecondsFromBaseline,
                                                                                                                         encounter.DisplayOrder,
                                                                                                                         this._firstNullScreeningIntervalDeterminer
                                                                                                                        );
                encounter.IsCreatableOverride = isNextScreeningEncounterCreatable;

                SubjectIntervalStatus status = SubjectIntervalStatusCalculator.CalculateStatusForIntervalWithoutEncounter(this.EnrollmentStatus,
                                                                                                                           intervalValue,
                                                                                                                           this._referenceBaselineDate,
                                                                                                                           this._deathDate,
                                                                                                                           this._discontinuationDate,
                                                                                                                           encounterSecondsFromBaseline,
                                                                                                                           currentStatus,
                                                                                                                           isNextScreeningEncounterCreatable);

                encounter.SubjectIntervalStatus = status;
                encounter.SetSubjectEncounterStatus(status);
            }
        }

        /// <summary>
        /// Returns false when there is no expected range, or when the interval's usage type differs
        /// from the collection's; for example, an enrolled subject's screening intervals never
        /// count. Today is read at call time, and Initialize calls this once per entry, so the flag
        /// does not change later.
        /// </summary>
        private bool CalculateIsInDueRange(IntervalEncounter interval)
        {
            if (interval.ExpectedDateRange == null)
            {
                return false;
            }
            if (interval.IntervalUsageType != this.IntervalUsageType)
            {
                return false;
            }

            return interval.ExpectedDateRange.IsInRange(System.DateTime.Today);
        }


        /// <summary>
        /// The order of steps matters. The list must be assigned before
        /// CalculateReferenceBaselineDate reads it. The reference date and screening determiner
        /// must exist before SetStatuses. The expected range must be set before
        /// CalculateIsInDueRange reads it.
        /// </summary>
        private void Initialize(List<IntervalEncounter> intervalEncounters)
        {
            this._intervalEncounterList = intervalEncounters;
            this._referenceBaselineDate = this.CalculateReferenceBaselineDate();

            //Determine FirstNullScreeningIntervalDeterminer
            foreach (IntervalEncounter intervalEncounter in intervalEncounters)
            {
                // Only intervals that decide screening status and still lack an encounter compete;
                // the one IntervalOrder compares as smallest is kept.
                if (intervalEncounter.DeterminesScreeningStatus && !intervalEncounter.HasEncounter)
                {
                    IntervalOrder encounterOrder = new IntervalOrder
                    {
                        SecondsFromBaseline = intervalEncounter.SecondsFromBaseline,
                        DisplayOrder = intervalEncounter.DisplayOrder
                    };

                    if (this._firstNullScreeningIntervalDeterminer == null)
                    {
                        this._firstNullScreeningIntervalDeterminer = encounterOrder;
                    }
                    else if (encounterOrder.CompareTo(this._firstNullScreeningIntervalDeterminer) < 0)
                    {
                        this._firstNullScreeningIntervalDeterminer = encounterOrder;
                    }
                }
            }

            foreach (IntervalEncounter encounter in intervalEncounters)
            {
                this.SetStatuses(encounter);

                encounter.SubjectEnrollmentStatus = this.EnrollmentStatus;
                
                encounter.ExpectedDateRange = EncounterUtils.CalculateExpectedDueDate(this._referenceBaselineDate,
                                                                                      encounter.EncounterDate,
                                                                                      encounter.IntervalType,
                                                                                      encounter.SecondsFromBaseline,
                                                                                      encounter.MaxSecondsBeforeInterval,
                                                                                      encounter.MaxSecondsAfterInterval);

                encounter.IsInDueRange = this.CalculateIsInDueRange(encounter);

                encounter.ReferenceBaselineDate = this._referenceBaselineDate;
            }

            // Sorts the caller's list in place using IntervalEncounter's default ordering, after
            // statuses and ranges are set. The next assignment only stores the same reference
            // again.
            intervalEncounters.Sort();
            this._intervalEncounterList = intervalEncounters;
            // Filtered after sorting, so FollowUpEncounters, CurrentInterval and CurrentIntervals
            // see sorted order.
            this._followUpEncounters = intervalEncounters.Where(i => i.IncludeInFollowupSchedule).ToList();
        }

        /// <summary>
        /// Returns whether compareToStatus should replace currentStatus. Enrolled is never
        /// replaced; PassedScreening yields only to Enrolled; FailedScreening yields to Enrolled or
        /// PassedScreening. Any other current status, such as Unknown, yields to everything.
        /// </summary>
        private static bool IsEnrollmentStatusMoreImportant(EnrollmentStatus currentStatus, EnrollmentStatus compareToStatus)
        {
            if (currentStatus == EnrollmentStatus.Enrolled)
            {
                return false;
            }

            if (currentStatus == EnrollmentStatus.PassedScreening)
            {
                return compareToStatus == EnrollmentStatus.Enrolled;
            }

            if (currentStatus == EnrollmentStatus.FailedScreening)
            {
                return compareToStatus == EnrollmentStatus.Enrolled || compareToStatus == EnrollmentStatus.PassedScreening;
            }

            return true;
        }

        /// <summary>
        /// Treats entries of the same interval as equal whatever their encounter, for example when
        /// used with Distinct. The hash is the interval id, which matches Equals.
        /// </summary>
        public class IntervalEncounterComparer : IEqualityComparer<IntervalEncounter>
        {
            public bool Equals(IntervalEncounter first, IntervalEncounter second)
            {
                return first != null && second != null && first.IntervalId == second.IntervalId;
            }

            public int GetHashCode(IntervalEncounter obj)
            {
                return obj.IntervalId;
            }
        }
    }
}

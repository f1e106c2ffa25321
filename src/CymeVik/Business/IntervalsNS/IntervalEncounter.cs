/*
 * Models one interval in a subject's schedule and the encounter recorded for it, if any, with its
 * scheduling, permission-rule and data-completion values. Completion status and percentage come
 * from the summaries in IntervalVariableGroups, combined so that the worst status wins. Status is
 * set only by SetSubjectEncounterStatus, which reads DataCompletionStatus, so groups should be
 * added before it is called. Subject create, edit and view permissions are worked out through
 * EncounterUtils on first access and cached, so later changes to their inputs are not seen.
 * Sorting uses due or encounter dates with display order as fallback, and equality and hashing use
 * interval id plus encounter id, with a null encounter id counted as 0.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Encounters;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.IntervalsNS
{
    public sealed class IntervalEncounter : IComparable<IntervalEncounter>, IEquatable<IntervalEncounter>
    {
        /// <summary>
        /// Percentage of required variables that have values, summed over every group whose status
        /// is not NotCollected. When nothing is required it returns 100, so it is never null
        /// despite the nullable type.
        /// </summary>
        public double? CompletionProportion
        {
            get
            {
                int requiredCount = 0;
                int requiredValueCount = 0;
                foreach (SubjectIntervalVariableGroupSummary list in this.IntervalVariableGroups)
                {
                    if (list.DataCompletionStatus != DataCompletionStatus.NotCollected)
                    {
                        requiredCount += list.RequiredVariableCount;
                        requiredValueCount += list.RequiredVariableValueCount;
                    }
                }
                // The double cast avoids integer division. Example: groups with 3 of 4 and 1 of 2
                // required values give 100 * 4 / 6.0 = 66.666…, rounded to 66.67.
                return requiredCount == 0 ? 100 : Math.Round(100 * requiredValueCount / (double)requiredCount, 2);
            }
        }

        /// <summary>
        /// With no groups, the stored id is cast straight to the enum, or Incomplete is used when
        /// it is null. Once any group is present, the stored id is ignored and the status is
        /// computed.
        /// </summary>
        public DataCompletionStatus DataCompletionStatus
        {
            get
            {
                if (this.IntervalVariableGroups.Count == 0)
                {
                    return this.DataCompletionStatusId == null
                        ? DataCompletionStatus.Incomplete
                        : (DataCompletionStatus)this.DataCompletionStatusId.Value;
                }
                return this.CalculatedDataCompletionStatusFromVariableGroups();
            }
        }

        /// <summary>
        /// Read only when IntervalVariableGroups is empty, through DataCompletionStatus.
        /// </summary>
        public int? DataCompletionStatusId { get; set; }

        public bool DeterminesScreeningStatus { get; set; }

        public double DisplayOrder { get; set; }

        public IEnumerable<DisplayVariableValue> DisplayVariableValues { get; set; }

        public DateTime? EncounterCreateDate { get; set; }

        public DateTime? EncounterDate { get; set; }

        /// <summary>
        /// Fixed by the constructor. A null value makes the computed completion status Incomplete
        /// whatever the groups hold.
        /// </summary>
        public int? EncounterId { get; }

        public int EncounterSubjectCreateDays { get; set; }

        public int? EncounterSubjectCreateRuleId { get; set; }

        /// <summary>
        /// The create and edit rules are plain casts of their nullable ids. The view rule id below
        /// is non-nullable, so the view rule always has a value.
        /// </summary>
        public SubjectEncounterRule? EncounterSubjectCreateRule
        {
            get => (SubjectEncounterRule?)EncounterSubjectCreateRuleId;
            set => EncounterSubjectCreateRuleId = (int?)value;
        }

        public int EncounterSubjectEditHours { get; set; }

        public int? EncounterSubjectEditRuleId { get; set; }

        public SubjectEncounterRule? EncounterSubjectEditRule
        {
            get => (SubjectEncounterRule?)EncounterSubjectEditRuleId;
            set => EncounterSubjectEditRuleId = (int?)value;
        }

        public int EncounterSubjectViewHours { get; set; }

        public int EncounterSubjectViewRuleId { get; set; }

        public SubjectEncounterRule EncounterSubjectViewRule
        {
            get => (SubjectEncounterRule)EncounterSubjectViewRuleId;
            set => EncounterSubjectViewRuleId = (int)value;
        }

        public int EnrollmentStatusId { get; set; }

        /// <summary>
        /// Cast from the stored id. The create check uses SubjectEnrollmentStatus instead, not this
        /// value.
        /// </summary>
        public EnrollmentStatus EnrollmentStatus => (EnrollmentStatus)EnrollmentStatusId;

        public EnrollmentStatus SubjectEnrollmentStatus { get; set; }

        public IntervalTargetDateRanges ExpectedDateRange { get; set; }

        public bool ForAnonymousDataEntry { get; set; }

        /// <summary>
        /// Keyed on the create date, not on EncounterId, and the same date feeds the edit and view
        /// deadline calculations.
        /// </summary>
        public bool HasEncounter => EncounterCreateDate.HasValue;

        public int IntervalId { get; }

        public string IntervalName { get; set; }

        public IntervalUsageType IntervalUsageType { get; set; }

        public List<SubjectIntervalVariableGroupSummary> IntervalVariableGroups { get; }

        public bool IsActive { get; set; }

        public bool IsBaseline { get; set; }

        public bool IsInDueRange { get; set; }

        public bool IsFirstScreeningInterval { get; set; }

        public IntervalType IntervalType { get; set; }

        public bool IncludeInFollowupSchedule { get; set; }

        /// <summary>
        /// Defaults to true. Setting it to false makes the create permission a null deadline, so
        /// SubjectCreatable is false.
        /// </summary>
        public bool IsCreatableOverride { get; set; } = true;

        public DateTime? LastAllowableSubjectEditTime { get; set; }

        public bool Lockable { get; set; }

        public bool? Locked { get; set; }

        public long MaxSecondsAfterInterval { get; set; }

        public long MaxSecondsBeforeInterval { get; set; }

        public int ProjectId { get; set; }

        public DateTime? ReferenceBaselineDate { get; set; }

        public long SecondsFromBaseline { get; set; }

        public bool SendEncounterDueNotifications { get; set; }

        public string SubjectDataEntryInstructionTemplate { get; set; }

        public SubjectIntervalStatus SubjectIntervalStatus { get; set; }

        /// <summary>
        /// Keeps its default value until SetSubjectEncounterStatus runs.
        /// </summary>
        public IntervalEncounterStatus Status { get; private set; }

        /// <summary>
        /// The six properties here read the cached permission objects. Allowed is checked against
        /// the current time on each read, so SubjectCreatable can turn false later while
        /// SubjectCreateUntil stays the same.
        /// </summary>
        public bool SubjectCreatable => this.SubjectCreateAllowed.Allowed;

        public DateTime? SubjectCreateUntil => this.SubjectCreateAllowed.EffectiveLastActionTime;

        public bool SubjectEditable => this.SubjectEditAllowed.Allowed;

        public DateTime? SubjectEditUntil => this.SubjectEditAllowed.EffectiveLastActionTime;

        public bool SubjectViewable => this.SubjectViewAllowed.Allowed;

        public DateTime? SubjectViewUntil => this.SubjectViewAllowed.EffectiveLastActionTime;

        /// <summary>
        /// Null until the matching property is first read, and never reset after that.
        /// </summary>
        private SubjectActionAllowed _subjectCreateAllowed;
        private SubjectActionAllowed _subjectEditAllowed;
        private SubjectActionAllowed _subjectViewAllowed;

        /// <summary>
        /// Checks run in order: override off, CanCreateEncounter refusing, or no baseline date each
        /// store a null deadline. That gives Allowed false and an EffectiveLastActionTime of the
        /// minimum date.
        /// </summary>
        private SubjectActionAllowed SubjectCreateAllowed
        {
            get
            {
                if (this._subjectCreateAllowed == null)
                {
                    if (!this.IsCreatableOverride)
                    {
                        this._subjectCreateAllowed = new SubjectActionAllowed(null);
                        return this._subjectCreateAllowed;
                    }

                    if (!IntervalEncounterCollectionHelper.CanCreateEncounter(this.SubjectEnrollmentStatus, this))
                    {
                        this._subjectCreateAllowed = new SubjectActionAllowed(null);
                        return this._subjectCreateAllowed;
                    }

                    if (this.ReferenceBaselineDate == null)
                    {
                        this._subjectCreateAllowed = new SubjectActionAllowed(null);
                        return this._subjectCreateAllowed;
                    }

                    // The deadline is derived from the baseline date with the interval's offset,
                    // before/after window and create-days setting, under the create rule and
                    // interval type.
                    DateTime lastCreateTime = EncounterUtils.CalculateLastCreateTime(this.EncounterSubjectCreateRule,
                                                                                     this.IntervalType,
                                                                                     this.SecondsFromBaseline,
                                                                                     this.MaxSecondsBeforeInterval,
                                                                                     this.MaxSecondsAfterInterval,
                                                                                     this.EncounterSubjectCreateDays,
                                                                                     null,
                                                                                     null,
                                                                                     this.ReferenceBaselineDate
                                                                                         .Value);

                    this._subjectCreateAllowed = new SubjectActionAllowed(lastCreateTime);
                }

                return this._subjectCreateAllowed;
            }
        }

        /// <summary>
        /// Whatever EncounterUtils returns is wrapped unchanged, a null included, and then cached.
        /// </summary>
        private SubjectActionAllowed SubjectEditAllowed
        {
            get
            {
                if (this._subjectEditAllowed == null)
                {
                    var lastEditTime = EncounterUtils.CalculateLastEditTime(this.EncounterCreateDate,
                                                                            this.LastAllowableSubjectEditTime,
                                                                            this.EncounterSubjectEditRule,
                                                                            this.EncounterSubjectEditHours);

                    this._subjectEditAllowed = new SubjectActionAllowed(lastEditTime);
                }

                return this._subjectEditAllowed;
            }
        }

        private SubjectActionAllowed SubjectViewAllowed
        {
            get
            {
                if (this._subjectViewAllowed == null)
                {
                    // The view deadline takes the edit rule and hours as well as the view rule and
                    // hours.
                    var lastViewTime = EncounterUtils.CalculateLastViewableTime(this.EncounterCreateDate,
                                                                                this.LastAllowableSubjectEditTime,
                                                                                this.EncounterSubjectEditRule,
                                                                                this.EncounterSubjectEditHours,
                                                                                this.EncounterSubjectViewRule,
                                                                                this.EncounterSubjectViewHours);

                    this._subjectViewAllowed = new SubjectActionAllowed(lastViewTime);
                }

                return this._subjectViewAllowed;
            }
        }

        /// <summary>
        /// The two ids set here are the only fields used by Equals and GetHashCode. The list starts
        /// empty so the completion logic never meets null.
        /// </summary>
        public IntervalEncounter(int intervalId, int? encounterId)
        {
            this.IntervalVariableGroups = new List<SubjectIntervalVariableGroupSummary>();
            this.ReferenceBaselineDate = null;
            this.IntervalId = intervalId;
            this.EncounterId = encounterId;
        }

        public int CompareTo(IntervalEncounter other)
        {
            // Fixed intervals sort on due-date, all others on encounter-date;
            // equal or missing dates fall back to display-order
            DateTime? date1 = this.IntervalType == IntervalType.Fixed
                ? this.ExpectedDateRange.DueDate
                : this.EncounterDate;

            // ExpectedDateRange must be set for Fixed intervals, or this dereference throws. other
            // must not be null.
            DateTime? date2 = other.IntervalType == IntervalType.Fixed
                ? other.ExpectedDateRange.DueDate
                : other.EncounterDate;

            if (date1 == date2 || date1 == null || date2 == null)
            {
                // Reached when dates match or either side has none. Example: two non-Fixed
                // intervals, one without an EncounterDate, are ordered by
                // NumberUtils.CompareDoubles on DisplayOrder.
                return NumberUtils.CompareDoubles(this.DisplayOrder, other.DisplayOrder);
            }

            return date1.Value.CompareTo(date2.Value);
        }

        /// <summary>
        /// Null-safe: when other is null, other?.IntervalId is null, the first test is false, and
        /// the second operand is never evaluated. A null encounter id matches an encounter id of 0.
        /// </summary>
        public bool Equals(IntervalEncounter other) =>
            (this.IntervalId == other?.IntervalId)
            && (this.EncounterId.GetValueOrDefault() == other.EncounterId.GetValueOrDefault());

        /// <summary>
        /// Appends without removing duplicates, so a group added twice counts twice in
        /// CompletionProportion. The first non-empty add also switches DataCompletionStatus from
        /// the stored id to the computed value.
        /// </summary>
        public void AddIntervalVariableGroups(IEnumerable<SubjectIntervalVariableGroupSummary> variableGroupList)
        {
            this.IntervalVariableGroups.AddRange(variableGroupList);
        }

        /// <summary>
        /// A non-null argument of another type makes the cast throw InvalidCastException. A null
        /// passes through and yields false.
        /// </summary>
        public override bool Equals(object otherObject) => this.Equals((IntervalEncounter)otherObject);

        /// <summary>
        /// Combines the same two values Equals compares, with null as 0. Example: interval 5 with
        /// no encounter gives 17*37+5 = 634, then 634*37+0 = 23458. Overflow wraps in an unchecked
        /// context.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;

            hash = 37 * hash + this.IntervalId;
            hash = 37 * hash + (this.EncounterId ?? 0);

            return hash;
        }

        public override string ToString() =>
            $"Id: {this.IntervalId}, Name: {this.IntervalName}, EncounterId: {this.EncounterId}, " +
            $"EncounterDate: {this.EncounterDate}, DO: {this.DisplayOrder}, Status: {this.Status}, " +
            $"Completion: {this.DataCompletionStatus}, Type: {this.IntervalType}, Due: {this.ExpectedDateRange?.DueDate}";

        /// <summary>
        /// Maps a schedule status to Status. EncounterOccurred is tested with == and derives from
        /// data completion, while the rest match on Number one-to-one. Any unmatched status throws.
        /// </summary>
        internal void SetSubjectEncounterStatus(SubjectIntervalStatus status)
        {
            if (SubjectIntervalStatus.EncounterOccurred == status)
            {
                // Completion here may come from the stored id or the groups. A completion status
                // with no case below, such as NotCollected, reaches the default and throws.
                switch (this.DataCompletionStatus)
                {
                    case DataCompletionStatus.Complete:
                    case DataCompletionStatus.NoDataAndComplete:
                    {
                        this.Status = IntervalEncounterStatus.Complete;
                        break;
                    }

                    case DataCompletionStatus.Incomplete:
                    case DataCompletionStatus.NoDataAndIncomplete:
                    {
                        this.Status = IntervalEncounterStatus.Incomplete;
                        break;
                    }

                    case DataCompletionStatus.Unknown:
                    {
                        this.Status = IntervalEncounterStatus.Unknown;
                        break;
                    }

                    default:
                        throw new Exception($"Unable to determine IntervalEncounterStatus for {status}");
                }

                return;
            }

            if (SubjectIntervalStatus.Deceased.Number == status.Number)
            {
                this.Status = IntervalEncounterStatus.Deceased;
                return;
            }

            if (SubjectIntervalStatus.Discontinued.Number == status.Number)
            {
                this.Status = IntervalEncounterStatus.Discontinued;
                return;
            }

            if (SubjectIntervalStatus.EncounterDue.Number == status.Number)
            {
                this.Status = IntervalEncounterStatus.Due;
                return;
            }

            if (SubjectIntervalStatus.EncounterMissed.Number == status.Number)
            {
                this.Status = IntervalEncounterStatus.Missed;
                return;
            }

            if (SubjectIntervalStatus.EncounterNotDue.Number == status.Number)
            {
                this.Status = IntervalEncounterStatus.NotDue;
                return;
            }

            if (SubjectIntervalStatus.Failed.Number == status.Number)
            {
                this.Status = IntervalEncounterStatus.Failed;
                return;
            }

            if (SubjectIntervalStatus.Passed.Number == status.Number)
            {
                this.Status = IntervalEncounterStatus.Passed;
                return;
            }

            if (SubjectIntervalStatus.Unknown.Number == status.Number)
            {
                this.Status = IntervalEncounterStatus.Unknown;
                return;
            }

            throw new Exception($"Unable to determine IntervalEncounterStatus for SubjectIntervalStatus: {status}");
        }

        /// <summary>
        /// Starts at Complete and lets each group's status replace it when
        /// IsHigherPriorityCompletionStatus says so. Example: [Complete, NoDataAndIncomplete,
        /// Incomplete] stays Complete, then becomes NoDataAndIncomplete, then Incomplete. Groups
        /// holding only NotCollected or NoDataAndComplete leave the result Complete.
        /// </summary>
        private DataCompletionStatus CalculatedDataCompletionStatusFromVariableGroups()
        {
            // Without an encounter, the groups are not looked at.
            if (this.EncounterId == null)
            {
                return DataCompletionStatus.Incomplete;
            }

            DataCompletionStatus status = DataCompletionStatus.Complete;
            foreach (var varGroup in this.IntervalVariableGroups)
            {
                if (IsHigherPriorityCompletionStatus(status, varGroup.DataCompletionStatus))
                {
                    status = varGroup.DataCompletionStatus;
                }
            }

            return status;
        }

        /// <summary>
        /// Priority rules: Unknown, once reached, is never replaced; Unknown replaces any other
        /// status; Incomplete and NoDataAndIncomplete replace anything but Unknown and themselves;
        /// nothing else ever replaces.
        /// </summary>
        private static bool IsHigherPriorityCompletionStatus(DataCompletionStatus baseStatus,
                                                             DataCompletionStatus statusToTest)
        {
            if (baseStatus == statusToTest || baseStatus == DataCompletionStatus.Unknown)
            {
                return false;
            }

            if (statusToTest == DataCompletionStatus.Unknown)
            {
                return true;
            }

            if (statusToTest == DataCompletionStatus.Incomplete
                || statusToTest == DataCompletionStatus.NoDataAndIncomplete)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Wraps one deadline for a subject action. Null means the action is not allowed, and
        /// DateTime.MaxValue means it has no limit.
        /// </summary>
        public class SubjectActionAllowed
        {
            private readonly DateTime? _lastActionTime;

            /// <summary>
            /// Compared with local DateTime.Now on every read. A null deadline is never allowed,
            /// and MaxValue is always allowed.
            /// </summary>
            public bool Allowed => this._lastActionTime.HasValue && this._lastActionTime >= DateTime.Now;

            public DateTime? EffectiveLastActionTime
            {
                get
                {
                    // Null and MinValue both come out as DateTimeOffset.MinValue.UtcDateTime, a
                    // year-one time with Utc kind, so callers see a past date instead of null.
                    if (!this._lastActionTime.HasValue || this._lastActionTime == DateTime.MinValue)
                    {
                        return DateTimeOffset.MinValue.UtcDateTime;
                    }

                    // Null here means no limit, not the "not allowed" case handled above.
                    if (this._lastActionTime == DateTime.MaxValue)
                    {
                        return null;
                    }

                    return this._lastActionTime;
                }
            }

            public SubjectActionAllowed(DateTime? lastActionTime)
            {
                this._lastActionTime = lastActionTime;
            }
        }
    }
}

/*
 * Carries one interval's encounter for data entry: the EncounterDataSet with its Encounter row,
 * the variable data-entry dataset handed to the DataEntryEntity base, and interval settings such
 * as the subject create, edit and view rules and the target date range. Most encounter values come
 * from row 0 of the Encounter table. ProjectId, SubjectId, the CanUpgrade setter and
 * GetOriginalEnrollmentStatus read that row directly, while EncounterId, Locked and HasEncounter
 * check the row count first. IsCreatable, IsEditable, IsViewable and LastSubjectEditDate combine
 * the rule settings with the row's CreateDate and LastAllowableSubjectEditTime and compare the
 * result with the current clock. The settings are plain properties that callers fill in before
 * these checks are read.
 */
using System;
using System.Data;
using CymeVik.Business.Encounters;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using static CymeVik.Common.Core.Loggers;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.IntervalsNS
{
    public sealed class EncounterHolder : DataEntryEntity, IEncounter
    {
        #region Fields

        private readonly int _intervalId;
        private EncounterDataSet _encounterDataSet;
        private string _intervalName;

        #endregion

        #region Constructor

        /// <summary>
        /// The base class receives the row's CanUpgrade flag, or false when the Encounter table is
        /// empty.
        /// </summary>
        public EncounterHolder(int intervalId, EncounterDataSet encounterDataSet, VariableDataEntryDataSet dataEntryDataSet)
            : base(((encounterDataSet.Encounter.Count > 0) && encounterDataSet.Encounter[0].CanUpgrade), dataEntryDataSet)
        {
            _intervalId = intervalId;
            _encounterDataSet = encounterDataSet;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// Reports false for double data entry or for an empty table, whatever the stored flag
        /// says.
        /// </summary>
        public override bool CanUpgrade
        {
            get
            {
                return (_encounterDataSet.Encounter.Count != 0) && (IsForDoubleEntry == false) && _encounterDataSet.Encounter[0].CanUpgrade;
            }
            set
            {
                // The row state is captured before the write so that a row that was Unchanged can
                // be put back into that state.
                DataRowState originalState = _encounterDataSet.Encounter[0].RowState;
                _encounterDataSet.Encounter[0].CanUpgrade = value;

                // A change of this property does not dirty the encounter
                if (originalState == DataRowState.Unchanged)
                {
                    // AcceptChanges returns the row to Unchanged, so changing only this flag does
                    // not leave the row dirty; a row that is already Modified or Added keeps its
                    // state.
                    _encounterDataSet.Encounter[0].AcceptChanges();
                }
            }
        }

        public bool DeterminesScreeningStatus { get; set; }

        public bool ForAnonymousDataEntry { get; set; }

        #endregion

        #region Interface Properties

        public EncounterDataSet EncounterDataSet
        {
            get
            {
                // Creates an empty dataset on first access when none is set, so this getter never
                // returns null.
                return (_encounterDataSet ?? (_encounterDataSet = new EncounterDataSet()));
            }
            set
            {
                _encounterDataSet = value;
            }
        }

        public int? EncounterId
        {
            get
            {
                // Null when the table has no row or the stored id is negative, e.g. -1 gives null.
                return ((_encounterDataSet.Encounter.Count > 0) && (_encounterDataSet.Encounter[0].EncounterId >= 0))
                    ? _encounterDataSet.Encounter[0].EncounterId
                    : (int?) null;
            }
        }

        public int EncounterSubjectCreateDays { get; set; }

        public SubjectEncounterRule? EncounterSubjectCreateRule
        {
            get
            {
                int? id = EncounterSubjectCreateRuleId;
                // A null id maps to null; any other integer is cast to the enum without a range
                // check.
                return (id == null ? (SubjectEncounterRule?)null : (SubjectEncounterRule)id);
            }
            set
            {
                EncounterSubjectCreateRuleId = (int?)value;
            }
        }

        public int? EncounterSubjectCreateRuleId { get; set; }
        public int EncounterSubjectEditHours { get; set; }

        public SubjectEncounterRule? EncounterSubjectEditRule
        {
            get
            {
                int? id = EncounterSubjectEditRuleId;
                return (id == null ? (SubjectEncounterRule?)null : (SubjectEncounterRule)id);
            }
            set
            {
                EncounterSubjectEditRuleId = (int?)value;
            }
        }

        public int? EncounterSubjectEditRuleId { get; set; }
        public int EncounterSubjectViewHours { get; set; }

        public SubjectEncounterRule EncounterSubjectViewRule
        {
            get
            {
                // Unlike the create and edit rules this one is not nullable, so an unset id of 0
                // is cast as it is.
                return (SubjectEncounterRule)EncounterSubjectViewRuleId;
            }
            set
            {
                EncounterSubjectViewRuleId = (int)value;
            }
        }

        public int EncounterSubjectViewRuleId { get; set; }

        public bool HasLaterEncounterThatDeterminesScreeningStatus { get; set; }

        public bool IncludeInFollowupSchedule { get; set; }

        public bool IsCreatable
        {
            get
            {
                // Checks run in order: no rule or Never gives false; intervals that are not Fixed
                // are creatable at once; Fixed ones are not creatable before
                // TargetRange.BeginDate; after that, Always gives true and Specify allows creation
                // until DueDate plus EncounterSubjectCreateDays.
                if ((EncounterSubjectCreateRule == null) || (EncounterSubjectCreateRule == SubjectEncounterRule.Never))
                {
                    return false;
                }

                if (IntervalType != IntervalType.Fixed)
                {
                    return true;
                }

                DateTime today = DateTime.Now;
                if (today.Date < TargetRange.BeginDate)
                {
                    return false;
                }

                if (EncounterSubjectCreateRule == SubjectEncounterRule.Always)
                {
                    return true;
                }

                if (EncounterSubjectCreateRule == SubjectEncounterRule.Specify)
                {
                    // E.g. a due date on the 10th with EncounterSubjectCreateDays of 3 gives a
                    // last create day of the 13th, which is still allowed on the 13th itself.
                    DateTime lastCreateDate = TargetRange.DueDate.Date.AddDays(EncounterSubjectCreateDays);
                    return lastCreateDate >= DateTime.Now.Date;
                }

                // Any other rule value is logged as an error and treated as not creatable.
                Application.Error("Unexpected EncounterSubjectCreateRule, {0}", EncounterSubjectCreateRule.Value);
                return false;
            }
        }

        public int IntervalId
        {
            get { return _intervalId; }
            // The interval id is fixed by the constructor; assigning it always throws.
            set { throw new NotSupportedException(); }
        }

        public string IntervalName
        {
            get
            {
                return _intervalName;
            }
            set
            {
                _intervalName = value;
                // Copied into the row only when exactly one row exists; otherwise only the field
                // changes.
                if (EncounterDataSet.Encounter.Count == 1)
                {
                    EncounterDataSet.Encounter[0].IntervalName = value;
                }
            }
        }

        public IntervalUsageType IntervalUsageType { get; set; }

        public bool IsBaseline { get; set; }

        public bool Locked { get { return (EncounterDataSet.Encounter.Count > 0) && EncounterDataSet.Encounter[0].Locked; } }

        public bool HasEncounter
        {
            get
            {
                // An encounter counts as existing only when its row has a CreateDate, so a row
                // with a null CreateDate reports false.
                return (EncounterDataSet.Encounter.Count > 0) && EncounterDataSet.Encounter[0].IsCreateDateNull() == false;
            }
        }

        public bool ReadOnly
        {
            // Only an existing encounter can be read-only; with no encounter this is false even
            // though IsEditable is also false then.
            get { return HasEncounter && !IsEditable; }
        }
            
        public DateTime? LastSubjectEditDate
        {
            get
            {
                // Unlike IsEditable, no allowable edit time is passed here, so the result depends
                // only on CreateDate and the edit rule and hours.
                return EncounterUtils.CalculateLastEditTime(HasEncounter ? (DateTime?)EncounterDataSet.Encounter[0].CreateDate : null,
                    null, EncounterSubjectEditRule, EncounterSubjectEditHours);
            }
        }

        public bool IsEditable
        {
            get
            {
                var createDate = HasEncounter ? (DateTime?)EncounterDataSet.Encounter[0].CreateDate : null;
                // Row 0 is read only when the encounter exists, so an interval with no encounter
                // row yet is simply not editable.
                var allowedEditTime = (HasEncounter && !EncounterDataSet.Encounter[0].IsLastAllowableSubjectEditTimeNull()) ? (DateTime?)EncounterDataSet.Encounter[0].LastAllowableSubjectEditTime : null;
                // Editable while the computed last edit time is at or after the current time; the
                // row's LastAllowableSubjectEditTime is passed along when it is not null.
                return EncounterUtils.CalculateLastEditTime(createDate, allowedEditTime, EncounterSubjectEditRule,
                            EncounterSubjectEditHours) >= DateTime.Now;
            }
        }
        
        public bool IsForDoubleEntry { get; set; }

        public IntervalType IntervalType { get; set; }

        public bool IsViewable
        {
            get
            {
                var createDate = HasEncounter ? (DateTime?)EncounterDataSet.Encounter[0].CreateDate : null;
                var allowedEditTime = (HasEncounter && !EncounterDataSet.Encounter[0].IsLastAllowableSubjectEditTimeNull()) ? (DateTime?)EncounterDataSet.Encounter[0].LastAllowableSubjectEditTime : null;

                // Viewable while the deadline that EncounterUtils computes from both the edit and
                // the view rules is at or after the current time.
                return EncounterUtils.CalculateLastViewableTime(createDate, allowedEditTime, EncounterSubjectEditRule, EncounterSubjectEditHours,
                            EncounterSubjectViewRule, EncounterSubjectViewHours) >= DateTime.Now;
            }
        }

        public int ProjectId
        {
            // Needs row 0 to exist; the typed table indexer throws when the Encounter table is
            // empty.
            get { return (_encounterDataSet.Encounter[0].ProjectId); }
        }
        public int SubjectId
        {
            get { return (_encounterDataSet.Encounter[0].SubjectId); }
        }

        public IntervalTargetDateRanges TargetRange { get; set; }

        #endregion

        #region Public Methods
        /// <summary>
        /// Copies the holder's screening and interval settings into a new EncounterDetails, with
        /// the follow-up flag supplied by the caller.
        /// </summary>
        public EncounterDetails GetEncounterDetails(bool hasFollowUpEncounter)
        {
            return
                    new EncounterDetails
                    {
                        DeterminesScreeningStatus = DeterminesScreeningStatus,
                        HasFollowUpEncounter = hasFollowUpEncounter,
                        HasLaterEncounterThatDeterminesScreeningStatus = HasLaterEncounterThatDeterminesScreeningStatus,
                        IntervalUsageType = IntervalUsageType,
                        IntervalType = IntervalType
                    };
        }

        public EnrollmentStatus GetOriginalEnrollmentStatus()
        {
            // Reads the original version of EnrollmentStatusId from row 0; when that comes back
            // null the result is NotSet.
            int? enrollmentStatus = DataSetUtils.GetOriginalIntValue(EncounterDataSet.Encounter[0], EncounterDataSet.Encounter.EnrollmentStatusIdColumn);
            return enrollmentStatus.HasValue ? (EnrollmentStatus)enrollmentStatus : EnrollmentStatus.NotSet;
        }

        public static ValidationMessage CreateInvalidStatusMessage(EnrollmentStatus newCalculatedStatus)
        {
            // The status name is used as the key for a Label resource, and the resulting text is
            // passed to a ValidationMessage created with the identifier InvalidEncounterStatus.
            string statusText = ResourceContext.ResourceProvider.GetText(ResourceType.Label, newCalculatedStatus.ToString());
            return new ValidationMessage("InvalidEncounterStatus", statusText);
        }

        #endregion
    }
}

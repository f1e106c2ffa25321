using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Encounters
{
    /// <summary>
    /// Holds one visit's editable state. Setters for tracked fields raise IsModified only when the
    /// value actually changes, so assigning the same value leaves the flag alone.
    /// </summary>
    public class DataEntryEncounter : IEncounter
    {
        private DataCompletionStatus _dataCompletionStatus;
        private DateTime _encounterDate;
        private Nullable<DateTime> _encounterDateDouble;
        private EnrollmentStatus _enrollmentStatus;
        private Nullable<DateTime> _lastAllowableSubjectEditTime;
        private int _encounterId;
        private Nullable<DateTime> _openEffectiveDate;
        private Nullable<DateTime> _closeEffectiveDate;

        /// <summary>
        /// Record level security can specify start effective date
        /// </summary>
        public Nullable<DateTime> OpenEffectiveDate { get { return _openEffectiveDate; } set { if (_openEffectiveDate != value) { IsModified = true; _openEffectiveDate = value; } } }

        /// <summary>
        /// Record level security can specify end effective date
        /// </summary>
        public Nullable<DateTime> CloseEffectiveDate { get { return _closeEffectiveDate; } set { if (_closeEffectiveDate != value) { IsModified = true; _closeEffectiveDate = value; } } }

        /// <summary>
        /// Used to display encounter data based on the selected copy of a custom entity.  Currently only supports showing one revision as a time,
        /// but in the future, we could conceivably show multiple revisions simulataneaously.
        /// </summary>
        public Nullable<int> CustomEntityRevisionId { get; set; }

        public Nullable<DateTime> EffectiveDate { get; set; }
        public Nullable<DateTime> EndDate { get; set; }
        public Nullable<DateTime> CreateDate { get; set; }

        public Nullable<int> CreatedOnEncounterId { get; set; }


        /// <summary>
        /// Changing the id copies it to every attached variable group status. This keeps the
        /// children pointing at the encounter after an insert assigns a real id.
        /// </summary>
        public int EncounterId { get { return _encounterId; } set { if (_encounterId != value) { _encounterId = value; SetEncounterIdOnChildren(); } } }

        public DataCompletionStatus DataCompletionStatus { get { return _dataCompletionStatus; } set { if (_dataCompletionStatus != value) { IsModified = true; _dataCompletionStatus = value; } } }

        /// <summary>
        /// Applies to Screening Encounter types only, but indicates the calculated status and does not indicate screening status prior to saving.  When unchanged, NotSet is used.
        /// </summary>
        public EnrollmentStatus EnrollmentStatus { get { return _enrollmentStatus; } set { if (_enrollmentStatus != value) { IsModified = true; _enrollmentStatus = value; } } }

        /// <summary>
        /// Dates earlier than the SQL Server datetime minimum are clamped to that minimum before
        /// the comparison, so such values can be persisted. The clamp happens first, so an
        /// out-of-range value that clamps to the current date is not a modification.
        /// </summary>
        public DateTime EncounterDate { get { return _encounterDate; } set { if (value < SqlDateTime.MinValue.Value) value = SqlDateTime.MinValue.Value; if (_encounterDate != value) { IsModified = true; _encounterDate = value; } } }

        /// <summary>
        /// The encounter time, shifted forward for multi-day encounters (factor in is normal intervals)
        /// </summary>
        public Nullable<DateTime> EncounterDateDouble { get { return _encounterDateDouble; } set { if (_encounterDateDouble != value) { IsModified = true; _encounterDateDouble = value; } } }

        public int IntervalId { get; set; }

        public bool IsDeleted { get; set; }

        public Nullable<DateTime> LastAllowableSubjectEditTime { get { return _lastAllowableSubjectEditTime; } set { if (_lastAllowableSubjectEditTime != value) { IsModified = true; _lastAllowableSubjectEditTime = value; } } }

        public bool Locked { get; set; }

        public int ProjectId { get; set; }

        public int RewardPoints { get; set; }

        public int SequenceNumber { get; set; }

        public int SubjectId { get; set; }

        /// <summary>
        /// Calculated for interval calculations, and for PassScreening calculation
        /// </summary>
        public Nullable<long> SecondsFromBaseline { get; set; }

        public DateTime LastUpdateDate { get; set; }

        // New encounter properties required by IEncounter
        public bool IsModified { get; set; }

        /// <summary>
        /// An insert is a modified encounter whose id is not yet a persisted id. An unmodified new
        /// encounter is neither an insert nor saved.
        /// </summary>
        public bool IsInsert { get { return IsModified && !EntityIdManager.IsIdForPersistedEntity(EncounterId); } }

        /// <summary>
        /// Used for single form DDE to pass error results back to front end
        /// </summary>
        public IList<DataEntryVariableGroupStatus> VariableGroupStatuses { get; set; }

        /// <summary>
        /// Passed to query for EncounterCalculator
        /// </summary>
        public IList<DataEntryVariableValue> VariableValues { get; set; }


        /// <summary>
        /// Compare all editable fields to cehck for modification
        /// </summary>
        public bool IsModifiableDataEqual(DataEntryEncounter other)
        {
            if (other == null) return false;
            // Only the user-editable tracked fields are compared. DataCompletionStatus, ids and
            // the other untracked properties do not count as a difference.
            return OpenEffectiveDate == other.OpenEffectiveDate &&
                CloseEffectiveDate == other.CloseEffectiveDate &&
                EncounterDate == other.EncounterDate &&
                EncounterDateDouble == other.EncounterDateDouble &&
                EnrollmentStatus == other.EnrollmentStatus &&
                LastAllowableSubjectEditTime == other.LastAllowableSubjectEditTime;
        }

        private void SetEncounterIdOnChildren()
        {
            if (VariableGroupStatuses != null && VariableGroupStatuses.Any())
            {
                foreach (var variableGroupStatus in VariableGroupStatuses)
                {
                    variableGroupStatus.EncounterId = _encounterId;
                }
            }
        }

        public override string ToString()
        {
            return string.Format("Id: {0}, ProjectId: {1}, SubjectId: {2}, EncounterDate: {3}, DataCompletionStatus: {4}",
                EncounterId, ProjectId, SubjectId, EncounterDate, DataCompletionStatus);
        }

        public DataEntryEncounter CloneShallow()
        {
            // MemberwiseClone copies every field, including IsModified. The two child lists are
            // cleared so the copy shares no collections with the original.
            var copy = (DataEntryEncounter)MemberwiseClone();
            copy.VariableGroupStatuses = null;
            copy.VariableValues = null;
            return copy;
        }
    }
}

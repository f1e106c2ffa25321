/*
 * Holds one subject encounter for data entry in memory, with its dates, statuses and per-group
 * status list. The setters for the completion and enrollment statuses and the three date fields
 * set IsModified only when the value actually changes. The remaining plain properties never touch
 * IsModified. Setting EncounterId copies the new id into every entry of VariableGroupStatuses, so
 * the list should be assigned before the id.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.DataEntry;
using System.Data.Linq;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Business.Intervals
{
    public class DataEntryEncounter
    {
        DataCompletionStatus _dataCompletionStatus;
        DateTime _encounterDate;
        DateTime? _encounterDateDouble;
        EnrollmentStatus _enrollmentStatus;
        DateTime? _lastAllowableSubjectEditTime;
        int _encounterId;

        /// <summary>
        /// Setting the same id again does nothing, so statuses added after the id was set only
        /// receive it once the id changes.
        /// </summary>
        public int EncounterId
        {
            get { return _encounterId; }
            set 
            { 
                if (_encounterId != value)
                {
                    this._encounterId = value;
                    this.SetEncounterIdOnChildren();
                }
            }
        }
        public DateTime? CreateDate { get; set; }
        public DataCompletionStatus DataCompletionStatus
        {
            get { return _dataCompletionStatus; }
            set { if (this._dataCompletionStatus != value) { this.IsModified = true; this._dataCompletionStatus = value; } }
        }
        public EnrollmentStatus EnrollmentStatus
        {
            get { return _enrollmentStatus; }
            set { if (this._enrollmentStatus != value) { this.IsModified = true; this._enrollmentStatus = value; } }
        }
        public DateTime EncounterDate
        {
            get { return _encounterDate; }
            set
            {
                if (this._encounterDate != value)
                {
                    this.IsModified = true;
                    this._encounterDate = value;
                }
            }
        }
        public DateTime? EncounterDateDouble
        {
            get { return this._encounterDateDouble; }
            set
            {
                if (this._encounterDateDouble != value)
                {
                    this.IsModified = true;
                    this._encounterDateDouble = value;
                }
            }
        }
        public List<DataEntryExternalVariableValue> ExternalVariableValues { get; set; }
        public int IntervalId { get; set; }
        public DateTime? LastAllowableSubjectEditTime
        {
            get { return this._lastAllowableSubjectEditTime; }
            set
            {
                if (this._lastAllowableSubjectEditTime != value)
                {
                    this.IsModified = true;
                    this._lastAllowableSubjectEditTime = value;
                }
            }
        }
        public int ProjectId { get; set; }
        public int SubjectId { get; set; }
        public long? SecondsFromBaseline { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public List<DataEntryVariableGroupStatus> VariableGroupStatuses { get; set; }

        public bool IsModified { get; set; }
        /// <summary>
        /// Requires both a change and an id that EntityIdManager does not treat as persisted, so an
        /// unmodified encounter never counts as an insert.
        /// </summary>
        public Boolean IsInsert { get { return IsModified && !EntityIdManager.IsIdForPersistedEntity(EncounterId); } }

        void SetEncounterIdOnChildren()
        {
            // A null or empty list leaves nothing to update.
            if (VariableGroupStatuses == null || VariableGroupStatuses.Count == 0)
                return;
            
            foreach (DataEntryVariableGroupStatus vgs in VariableGroupStatuses)
                vgs.EncounterId = this._encounterId;
        }
    }
}

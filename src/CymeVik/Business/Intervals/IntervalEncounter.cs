/*
 * Holds one schedule interval for a subject: the interval id, the optional encounter and status
 * values as nullable SqlTypes, timing offsets measured in seconds from baseline, and the
 * interval's variable groups. Equality and hashing use only the interval id. CompareTo orders
 * intervals by their actual encounter dates when both have one. When only one has a date, it
 * projects the other's date from ReferenceBaselineDate plus SecondsFromBaseline. Otherwise it
 * falls back to SecondsFromBaseline.
 */
using System;
using System.Collections;
using CymeVik.Common.Core.Enums;
using System.Data.SqlTypes;

namespace CymeVik.Business.Intervals
{
    public sealed class IntervalEncounter : IComparable
    {
        #region Constructor

        public IntervalEncounter(int intervalId)
        {
            _intervalId = intervalId;
        }

        #endregion
        
        #region Public Methods

        public void AddIntervalVariableGroup(IntervalVariableGroup intervalVariableGroup)
        {
            _intervalVariableGroups.Add(intervalVariableGroup);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Reads the underlying SqlInt32's Value, so the getter throws SqlNullValueException while
        /// the status id is still null.
        /// </summary>
        public DataCompletionStatus DataCompletionStatus
        {
            get { return (DataCompletionStatus)_dataCompletionStatusId.Value; }
            set { _dataCompletionStatusId = (int)value; }
        }

        public SqlInt32 DataCompletionStatusId
        {
            get { return _dataCompletionStatusId; }
            set { _dataCompletionStatusId = value; }
        }
        
        public SqlDateTime ReferenceBaselineDate
        {
            get { return _referenceBaselineDate; }
            set { _referenceBaselineDate = value; }
        }

        public SqlDateTime EncounterDate
        {
            get { return _encounterDate; }
            set { _encounterDate = value; }
        }

        public SqlInt32 EncounterId
        {
            get { return _encounterId; }
            set { _encounterId = value; }
        }

        public SqlInt32 EnrollmentStatusId
        {
            get { return _enrollmentStatusId; }
            set { _enrollmentStatusId = value; }
        }

        public bool HasEncounter
        {
            get { return !_encounterId.IsNull; }
        }

        /// <summary>
        /// Computed once on first read and cached. Groups added after that first read do not change
        /// the result.
        /// </summary>
        public bool HasSubjectEnteredVariableGroup
        {
            get
            {
                if (_hasSubjectEnteredVariableGroup.IsNull)
                {
                    _hasSubjectEnteredVariableGroup = false;

                    foreach (IntervalVariableGroup intervalVariableGroup in _intervalVariableGroups)
                    {
                        if (intervalVariableGroup.AllowSubjectsToEnterData)
                        {
                            _hasSubjectEnteredVariableGroup = true;
                            break;
                        }
                    }
                }

                return _hasSubjectEnteredVariableGroup.Value;
            }
        }

        public int IntervalId
        {
            get { return _intervalId; }
        }

        public string IntervalName
        {
            get { return _intervalName; }
            set { _intervalName = value; }
        }

        /// <summary>
        /// Returns the live internal list, so changes made by callers affect this instance.
        /// </summary>
        public IList IntervalVariableGroups
        {
            get { return _intervalVariableGroups; }
        }

        public bool IsBaseline
        {
            get { return _isBaseline; }
            set { _isBaseline = value; }
        }

        public bool IsFirstScreeningInterval
        {
            get { return _isFirstScreeningInterval; }
            set { _isFirstScreeningInterval = value; }
        }

        public bool IsIntervalFixed
        {
            get { return _isIntervalFixed; }
            set { _isIntervalFixed = value; }
        }

        public long MaxSecondsBeforeInterval
        {
            get { return _maxSecondsBeforeInterval; }
            set { _maxSecondsBeforeInterval = value; }
        }

        public long MaxSecondsAfterInterval
        {
            get { return _maxSecondsAfterInterval; }
            set { _maxSecondsAfterInterval = value; }
        }

        public int ProjectId
        {
            get { return _projectId; }
            set { _projectId = value; }
        }

        public long SecondsFromBaseline
        {
            get { return _secondsFromBaseline; }
            set { _secondsFromBaseline = value; }
        }

        #endregion

        #region Public IComparable Implementation
        
        /// <summary>
        /// Two instances for the same interval compare equal even when their encounters differ. The
        /// argument is cast directly, so it must be an IntervalEncounter.
        /// </summary>
        public override bool Equals(object compareObject)
        {
            IntervalEncounter compareIntervalEncounter = (IntervalEncounter)compareObject;
            return _intervalId == compareIntervalEncounter._intervalId;
        }

        public override int GetHashCode()
        {
            return _intervalId;
        }

        public int CompareTo(object compareObject)
        {
            IntervalEncounter compareIntervalEncounter = (IntervalEncounter)compareObject;

            // Same actual encounter date: a fixed interval sorts before a non-fixed one. If both
            // are fixed or both are non-fixed, the smaller offset from baseline comes first.
            if (!EncounterDate.IsNull && !compareIntervalEncounter.EncounterDate.IsNull && (bool)(EncounterDate == compareIntervalEncounter.EncounterDate))
            {
                if (IsIntervalFixed != compareIntervalEncounter.IsIntervalFixed)
                {
                    if (IsIntervalFixed)
                        return -1;
                    else
                        return 1;
                }
                else
                {
                    return SecondsFromBaseline.CompareTo(compareIntervalEncounter.SecondsFromBaseline);
                }
            }

            // Both dated but on different dates: plain chronological order.
            if (!EncounterDate.IsNull && !compareIntervalEncounter.EncounterDate.IsNull)
            {
                return EncounterDate.CompareTo(compareIntervalEncounter.EncounterDate);
            }

            // Reaching here means at most one side has a date. The projection needs a known
            // baseline and exactly one dated side. Only this instance's ReferenceBaselineDate is
            // used for either projection.
            if (!ReferenceBaselineDate.IsNull && (!EncounterDate.IsNull || !compareIntervalEncounter.EncounterDate.IsNull))
            {
                if (!EncounterDate.IsNull && compareIntervalEncounter.EncounterDate.IsNull)
                {
                    // Example: an offset of 86400 seconds projects to one day after the baseline.
                    // The long offset is narrowed to int for the TimeSpan.
                    DateTime compareEncounterDate = ConvertSecondsFromBaselineToEncounterDate((int)compareIntervalEncounter.SecondsFromBaseline);

                    // When the projected date ties with this actual date, a fixed interval here is
                    // ordered by offset. Otherwise this dated, non-fixed interval sorts after the
                    // undated one.
                    if (EncounterDate.Value == compareEncounterDate)
                    {
                        if (IsIntervalFixed)
                            return SecondsFromBaseline.CompareTo(compareIntervalEncounter.SecondsFromBaseline);
                        else
                            return 1;
                    }

                    return EncounterDate.Value.CompareTo(compareEncounterDate);
                }
                else
                {
                    // Mirror case: this side is undated and is projected, while the other side
                    // keeps its actual date.
                    DateTime encounterDate = ConvertSecondsFromBaselineToEncounterDate((int)SecondsFromBaseline);

                    if (encounterDate == compareIntervalEncounter.EncounterDate.Value)
                    {
                        // On a tie, a fixed interval on the other side is ordered by offset.
                        // Otherwise this undated interval sorts first.
                        if (compareIntervalEncounter.IsIntervalFixed)
                            return SecondsFromBaseline.CompareTo(compareIntervalEncounter.SecondsFromBaseline);
                        else
                            return -1;
                    }

                    return encounterDate.CompareTo(compareIntervalEncounter.EncounterDate.Value);
                }
            }
            else
            {
                // Used when neither side has a date or the baseline is null, so ordering rests on
                // offsets alone.
                return SecondsFromBaseline.CompareTo(compareIntervalEncounter.SecondsFromBaseline);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Example: 3600 seconds gives baseline plus one hour. Reading ReferenceBaselineDate.Value
        /// throws if the baseline is null, and CompareTo only calls this after checking that it is
        /// not.
        /// </summary>
        private DateTime ConvertSecondsFromBaselineToEncounterDate(int secondsFromBaseline)
        {
            return ReferenceBaselineDate.Value + new TimeSpan(0, 0, secondsFromBaseline);
        }

        #endregion
        
        #region Private Fields
        
        /// <summary>
        /// Fixed at construction because equality and the hash code depend on it.
        /// </summary>
        private readonly int _intervalId;
        private readonly IList _intervalVariableGroups = new ArrayList();
        private SqlInt32 _encounterId;
        private SqlInt32 _dataCompletionStatusId;
        private SqlInt32 _enrollmentStatusId;
        private SqlDateTime _encounterDate;
        private SqlDateTime _referenceBaselineDate = System.Data.SqlTypes.SqlDateTime.Null;
        /// <summary>
        /// Null here means HasSubjectEnteredVariableGroup has not been computed yet, not that the
        /// answer is unknown.
        /// </summary>
        private SqlBoolean _hasSubjectEnteredVariableGroup = System.Data.SqlTypes.SqlBoolean.Null;
        private string _intervalName;
        private bool _isBaseline;
        private bool _isFirstScreeningInterval;
        private bool _isIntervalFixed;
        private long _maxSecondsBeforeInterval;
        private long _maxSecondsAfterInterval;
        private int _projectId;
        private long _secondsFromBaseline;
        #endregion
    }
}

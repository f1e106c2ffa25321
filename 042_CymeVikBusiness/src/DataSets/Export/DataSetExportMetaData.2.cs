/*
 * Holds two small value types for export. SubjectIntervalDataValue pairs a subject and an interval
 * with an optional encounter date and completion status, and it compares and hashes on the two ids
 * alone, so it can serve as a dictionary or set key while the date and status ride along.
 * CreateForKey builds a lookup probe from the ids, and CreateNull builds a sentinel marked by
 * Int32.MinValue in both ids. RawSubjectEncounterDataValue carries one encounter row with its id
 * and a non-nullable date.
 */
using System;
using CymeVik.Business.Core;

namespace CymeVik.Business.DataSets.Export
{
    using DataSetConstants = CymeVik.Business.Core.ApplicationConstants.DataSet;

    #region CymeVik.Business.DataSets.Export.SubjectIntervalDataValue struct:

    public struct SubjectIntervalDataValue : IEquatable<SubjectIntervalDataValue>
    {
        private readonly int _subjectId;
        private readonly int _intervalId;
        private readonly DateTime? _encounterDate;
        private readonly int? _dataCompletionStatusId;

        public SubjectIntervalDataValue( int subjectId, int intervalId, DateTime? encounterDate, int? dataCompletionStatusId )
        {
            this._subjectId = subjectId;
            this._intervalId = intervalId;
            this._encounterDate = encounterDate;
            this._dataCompletionStatusId = dataCompletionStatusId;
        }

        /// <summary>
        /// Key-only constructor that leaves date and status null; it is reached only through
        /// CreateForKey and CreateNull.
        /// </summary>
        private SubjectIntervalDataValue( int subjectId, int intervalId )
        {
            this._subjectId = subjectId;
            this._intervalId = intervalId;
            this._encounterDate = null;
            this._dataCompletionStatusId = null;
        }

        public static SubjectIntervalDataValue CreateForKey( int subjectId, int intervalId )
        {
            return new SubjectIntervalDataValue( subjectId, intervalId );
        }

        public static SubjectIntervalDataValue CreateNull()
        {
            // Int32.MinValue in both ids is the marker IsNullObject tests, so a real pair with
            // both ids at that value would also read as null.
            return new SubjectIntervalDataValue( Int32.MinValue, Int32.MinValue );
        }

        public int SubjectId { get { return this._subjectId; } }
        public int IntervalId { get { return this._intervalId; } }
        public DateTime? EncounterDate { get { return this._encounterDate; } }
        public int? DataCompletionStatusId { get { return this._dataCompletionStatusId; } }
        public bool IsNullObject { get { return _subjectId == Int32.MinValue && _intervalId == Int32.MinValue; } }

        #region Members of IEquatable<SubjectIntervalDataValue>:

        /// <summary>
        /// Ignores EncounterDate and DataCompletionStatusId, so values with the same subject and
        /// interval are equal even when their dates differ, and a CreateForKey probe matches a full
        /// value.
        /// </summary>
        public bool Equals( SubjectIntervalDataValue other )
        {
            if ( this._subjectId == other._subjectId && this._intervalId == other._intervalId )
            {
                return true;
            }
            return false;
        }

        public override bool Equals( object compareTo )
        {
            SubjectIntervalDataValue rhs = (SubjectIntervalDataValue)compareTo;
            return this.Equals( rhs );
        }
        #endregion
        #region Hash code:

        /// <summary>
        /// Folds in the same two ids that Equals compares, so equal values get equal hashes: for
        /// subject 1 and interval 2, 37*17+1 = 630 and 37*630+2 = 23312. Large ids wrap around in
        /// the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = 37 * hash + SubjectId;
            hash = 37 * hash + this._intervalId;

            return hash;
        }

        #endregion
    }

    #endregion
    #region CymeVik.Business.DataSets.Export.RawSubjectEncounterDataValue struct:

    public struct RawSubjectEncounterDataValue
    {
        public int SubjectId;
        public int IntervalId;
        public int EncounterId;
        public DateTime EncounterDate;

        public RawSubjectEncounterDataValue( int subjectId, int intervalId, int encounterId, DateTime encounterDate )
        {
            SubjectId = subjectId;
            IntervalId = intervalId;
            EncounterId = encounterId;
            EncounterDate = encounterDate;
        }
    }
    #endregion
}

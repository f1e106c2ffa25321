/*
 * Holds one subject-interval record with optional encounter details as an immutable value.
 * Equality and hashing use only SubjectId and IntervalId, so a key built by CreateForKey equals
 * any full record with the same pair and can serve for lookups in hashed collections. CreateNull
 * gives a sentinel whose two ids are both int.MinValue, which IsNullObject detects.
 */
namespace CymeVik.Business.DataSets.Export
{
    public readonly struct SubjectIntervalDataValue : System.IEquatable<SubjectIntervalDataValue>
    {
        #region DataMembers

        private readonly int _subjectId;
        private readonly int _intervalId;
        private readonly int? _encounterId;
        private readonly System.DateTime? _encounterDate;
        private readonly int? _encounterSequence;
        private readonly int? _dataCompletionStatusId;
        private readonly int? _rewardPoints;

        #endregion

        #region Properties

        public int SubjectId => _subjectId;

        public int IntervalId => _intervalId;

        public int? EncounterId => _encounterId;

        public System.DateTime? EncounterDate => _encounterDate;

        public int? EncounterSequence => _encounterSequence;

        public int? DataCompletionStatusId => _dataCompletionStatusId;

        public int? RewardPoints => _rewardPoints;

        /// <summary>
        /// True for any value whose two ids are int.MinValue, not only for values made by
        /// CreateNull.
        /// </summary>
        public bool IsNullObject => SubjectId == int.MinValue && IntervalId == int.MinValue;

        #endregion

        #region Methods

        /// <summary>
        /// The nullable encounter fields are ignored, so two records that differ only in them are
        /// equal.
        /// </summary>
        public bool Equals(SubjectIntervalDataValue other)
        {
            return SubjectId == other.SubjectId
                && IntervalId == other.IntervalId;
        }

        #endregion

        #region C'tors

        public SubjectIntervalDataValue(int subjectId, int intervalId,
            int? encounterId,
            System.DateTime? encounterDate,
            int? encounterSequence,
            int? dataCompletionStatusId,
            int? rewardPoints)
        {
            this._subjectId = subjectId;
            this._intervalId = intervalId;
            this._encounterId = encounterId;
            this._encounterDate = encounterDate;
            this._encounterSequence = encounterSequence;
            this._dataCompletionStatusId = dataCompletionStatusId;
            this._rewardPoints = rewardPoints;
        }

        /// <summary>
        /// Leaves every optional field null; it is reached only through CreateForKey and
        /// CreateNull.
        /// </summary>
        private SubjectIntervalDataValue(int subjectId, int intervalId)
        {
            this._subjectId = subjectId;
            this._intervalId = intervalId;
            this._encounterId = null;
            this._encounterDate = null;
            this._encounterSequence = null;
            this._dataCompletionStatusId = null;
            this._rewardPoints = null;
        }

        public static SubjectIntervalDataValue CreateForKey(int subjectId, int intervalId)
        {
            return new SubjectIntervalDataValue(subjectId, intervalId);
        }

        public static SubjectIntervalDataValue CreateNull()
        {
            return new SubjectIntervalDataValue(int.MinValue, int.MinValue);
        }

        #endregion

        #region Overrides

        public override bool Equals(object compareTo)
        {
            // A null argument returns false; anything else goes to the key comparison.
            return compareTo != null && Equals((SubjectIntervalDataValue)compareTo);
        }

        /// <summary>
        /// Combines the same two fields that Equals compares, so equal values always have equal
        /// hashes. Example: subject 1 and interval 2 give 37*17+1 = 630, then 37*630+2 = 23312.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = 37 * hash + SubjectId;
            hash = 37 * hash + IntervalId;

            return hash;
        }

        #endregion
    }
}

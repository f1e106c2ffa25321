/*
 * Identifies a variable group's summary by four keys: interval, encounter, group and revision. It
 * carries mutable completion data alongside them. Equality and hashing use only those keys, so
 * IsSigned, Status, DisplayOrder and IncompleteVariables may change while the object sits in a set
 * or dictionary.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Intervals
{
    public class IntervalVariableGroupSummary : IEquatable<IntervalVariableGroupSummary>
    {
        public IntervalVariableGroupSummary(int intervalId, int? encounterId, int variableGroupId, int revision)
        {
            this.IntervalId = intervalId;
            this.EncounterId = encounterId;
            this.VariableGroupId = variableGroupId;
            this.Revision = revision;
        }

        public int IntervalId { get; private set; }
        public int? EncounterId { get; private set; }
        public int VariableGroupId { get; private set; }
        public int Revision { get; private set; }

        public bool IsSigned { get; set; }

        public DataCompletionStatus Status { get; set; }

        public int DisplayOrder { get; set; }

        public IList<int> IncompleteVariables { get; private set; } = new List<int>();

        public override bool Equals(Object obj)
        {
            return Equals((IntervalVariableGroupSummary)obj);
        }

        public override int GetHashCode()
        {
            // Combines the four keys with multiplier 37, and a null EncounterId hashes like 0. For
            // keys (1, null, 2, 3): 17*37+1 = 630, 630*37 = 23310, 23310*37+2 = 862472,
            // 862472*37+3 = 31911467.
            int hash = 17;
            hash = hash * 37 + this.IntervalId;
            hash = hash * 37 + (this.EncounterId ?? 0);
            hash = hash * 37 + this.VariableGroupId;
            hash = hash * 37 + this.Revision;

            return hash;
        }

        #region IEquatable<IntervalVariableGroup> Members

        public bool Equals(IntervalVariableGroupSummary other)
        {
            // A null EncounterId equals only another null, not 0, even though both produce the
            // same hash.
            return other != null
                && this.IntervalId == other.IntervalId
                && this.EncounterId == other.EncounterId
                && this.VariableGroupId == other.VariableGroupId
                && this.Revision == other.Revision;
        }

        #endregion

    }
}

/*
 * Summary of one variable group revision for a subject within an interval and an optional
 * encounter, with reward and incomplete-variable tracking. Equality and hashing use only interval,
 * encounter, variable group and revision, with a null encounter treated as 0.
 */
namespace CymeVik.Business.IntervalsNS
{
    using CymeVik.Business.Variables;
    using CymeVik.Common.Core.Enums;
    using System;
    using System.Collections.Generic;

    public sealed class SubjectIntervalVariableGroupSummary : SubjectVariableGroupSummary, IVariableGroupSummary, IEquatable<SubjectIntervalVariableGroupSummary>
    {
        public override VariableGroupCategory Category => VariableGroupCategory.Interval;
        public int IntervalId { get; }
        public bool AllowSubjectsToEnterData { get; set; }
        public int? EncounterId { get; }

        /// <summary>
        /// The list and the reward fields are mutable but left out of equality, so changing them
        /// does not change the hash.
        /// </summary>
        public List<int> IncompleteVariables { get; } = new System.Collections.Generic.List<int>();
        public int RewardPoints { get; set; }
        public bool RewardReceived { get; set; }

        public SubjectIntervalVariableGroupSummary(int intervalId, int? encounterId, int variableGroupId, int revisionId)
            : base(variableGroupId, revisionId)
        {
            this.IntervalId = intervalId;
            this.EncounterId = encounterId;
        }

        /// <summary>
        /// A null EncounterId is equal to an EncounterId of 0.
        /// </summary>
        public bool Equals(SubjectIntervalVariableGroupSummary other)
        {
            return other != null
                   && this.IntervalId == other.IntervalId
                   && this.VariableGroupId == other.VariableGroupId
                   && this.Revision == other.Revision
                   && this.EncounterId.GetValueOrDefault() == other.EncounterId.GetValueOrDefault();
        }

        /// <summary>
        /// Returns false for null and for other types.
        /// </summary>
        public override bool Equals(object other) { return this.Equals(other as SubjectIntervalVariableGroupSummary); }

        /// <summary>
        /// Uses the same fields and the same null-to-0 mapping as Equals, so equal summaries hash
        /// alike. Example: interval 2, no encounter, group 5, revision 1 gives 17*37+2=631,
        /// 631*37+0=23347, 23347*37+5=863844, 863844*37+1=31962229.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = 37 * hash + this.IntervalId;
            hash = 37 * hash + this.EncounterId.GetValueOrDefault();
            hash = 37 * hash + this.VariableGroupId;
            hash = 37 * hash + this.Revision;
            return hash;
        }
    }
}

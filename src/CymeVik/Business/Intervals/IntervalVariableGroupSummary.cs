/*
 * Holds the summary state of one variable group within an interval, with an optional encounter, at
 * one revision. Equality and hashing use only the four values set in the constructor. Status,
 * reward, signing, display order and the incomplete list can change without affecting how an
 * instance matches in a set or dictionary.
 */
using System;
using System.Collections.Generic;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Intervals
{
    public class IntervalVariableGroupSummary : IEquatable<IntervalVariableGroupSummary>
    {
        public int IntervalId { get; }
        public int? EncounterId { get; }
        public int VariableGroupId { get; }
        public bool AllowSubjectsToEnterData { get; set; }
        public int RewardPoints { get; set; }
        public int Revision { get; }
        public bool IsSigned { get; set; }
        public bool RewardReceived { get; set; }
        public DataCompletionStatus Status { get; set; }
        /// <summary>
        /// This is a get-only reference that starts empty, so callers fill it in place rather than
        /// replacing it.
        /// </summary>
        public IList<int> IncompleteVariables { get; } = new List<int>();
        public int DisplayOrder { get; set; }

        public IntervalVariableGroupSummary(int intervalId, int? encounterId, int variableGroupId, int revision)
        {
            IntervalId = intervalId;
            EncounterId = encounterId;
            VariableGroupId = variableGroupId;
            Revision = revision;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IntervalVariableGroupSummary);
        }

        public override int GetHashCode()
        {
            var hash = 17;
            hash = 37 * hash + IntervalId;
            hash = 37 * hash + EncounterId ?? 0;
            hash = 37 * hash + VariableGroupId;
            hash = 37 * hash + Revision;
            return hash;
        }

        /// <summary>
        /// Two summaries match when interval, encounter, variable group and revision are all equal,
        /// with two null encounters counting as equal. The settable properties are ignored.
        /// </summary>
        public bool Equals(IntervalVariableGroupSummary other)
        {
            return other != null
                   && IntervalId == other.IntervalId
                   && EncounterId == other.EncounterId
                   && VariableGroupId == other.VariableGroupId
                   && Revision == other.Revision;
        }
    }
}

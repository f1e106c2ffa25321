/*
 * Carries per-group completion counts for a subject and compares equal when variable group id and
 * revision match, whatever the other fields hold.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Variables
{
    //this class actually does not have a matching hibernate entity or db table. We are just 
    //retrieving the summary/count information that we want, into an object
    public class SubjectVariableGroupSummary: IEquatable<SubjectVariableGroupSummary>
    {
        public virtual VariableGroupCategory Category { get; set; }
        /// <summary>
        /// Null when no variables are required; otherwise the percentage of required variables that
        /// have values, rounded to two places, e.g. 2 of 3 gives 66.67.
        /// </summary>
        public double? CompletionPercentage
        {
            get
            {
                if (RequiredVariableCount == 0)
                {
                    return null;
                }

                return Math.Round((100.0 * RequiredVariableValueCount) / RequiredVariableCount, 2);
            }
        }
        public DataCompletionStatus DataCompletionStatus { get; set; }
        public int VariableGroupDisplayOrder { get; set; }
        public int DisplayOrder { get; set; }
        public bool IsSigned { get; set; }
        public int RequiredVariableCount { get; set; }
        public int RequiredVariableValueCount { get; set; }

        public int VariableGroupId { get; }
        public int Revision { get; }
        public string VariableGroupName { get; set; }

        public SubjectVariableGroupSummary(int variableGroupId, int revision)
        {
            VariableGroupId = variableGroupId;
            Revision = revision;
        }

        public bool Equals(SubjectVariableGroupSummary other)
        {
            return VariableGroupId == other.VariableGroupId && Revision == other.Revision;
        }

        public override bool Equals(object other)
        {
            return Equals((SubjectVariableGroupSummary)other);
        }

        /// <summary>
        /// Combines the same two fields Equals compares, so equal summaries hash alike; id 5 and
        /// revision 2 give 37*(37*17+5)+2 = 23460.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = 37 * hash + VariableGroupId;
            hash = 37 * hash + Revision;
            return hash;
        }
    }
}

/*
 * Records one variable group's data completion status and signed flag at a given revision, either
 * for a category or for an interval.
 */
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Variables
{
    public class SubjectVariableGroupStatus
    {
        public SubjectVariableGroupStatus(int variableGroupId, int revision, VariableGroupCategory category, DataCompletionStatus status, bool signed)
        {
            VariableGroupId = variableGroupId;
            Revision = revision;
            Category = category;
            Status = status;
            Signed = signed;
        }

        /// <summary>
        /// This overload always sets Category to Interval along with IntervalId, while the category
        /// overload leaves IntervalId at 0. Every property has a public setter, so either form can
        /// be changed after construction.
        /// </summary>
        public SubjectVariableGroupStatus(int variableGroupId, int revision, int intervalId, DataCompletionStatus status, bool signed)
        {
            VariableGroupId = variableGroupId;
            Revision = revision;
            Category = VariableGroupCategory.Interval;
            IntervalId = intervalId;
            Status = status;
            Signed = signed;
        }

        public int VariableGroupId { get; set; }
        public int Revision { get; set; }
        public int IntervalId { get; set; }
        public VariableGroupCategory Category { get; set; }
        public DataCompletionStatus Status { get; set; }
        public bool Signed { get; set; }
    }
}

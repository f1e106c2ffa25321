/*
 * Holds the computed state of one subject's variable group at a given revision: four identity
 * values fixed at construction, plus a completion status, a signed flag, a display order and a
 * list of incomplete variable ids that callers fill in afterwards. Equality and hashing use only
 * the four identity values, so summaries can be found or de-duplicated in hash-based collections
 * while their status fields still change.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// Summary of the state of a ProjectSubjectVariableGroup record.
    /// </summary>
    /// <remarks>
    /// Calculated by looking at data, we do not save anything.
    /// Combines data from:
    /// ProjectSubjectVariableGroup
    /// Encounter
    /// ProjectVariableGroup
    /// </remarks>
    public class ProjectSubjectVariableGroupSummary : IVariableGroupSummary, IEquatable<ProjectSubjectVariableGroupSummary>
    {
        public int ProjectId { get; }
        public int SubjectId { get; }
        public int VariableGroupId { get; }
        public int Revision { get; }

        public DataCompletionStatus DataCompletionStatus { get; set; }
        public bool IsSigned { get; set; }
        public int DisplayOrder { get; set; }

        /// <summary>
        /// Created empty and never replaced; callers add ids to this list instead of assigning a
        /// new one.
        /// </summary>
        public List<int> IncompleteVariables { get; } = new List<int>();

        public ProjectSubjectVariableGroupSummary(int projectId, int subjectId, int variableGroupId, int revision)
        {
            ProjectId = projectId;
            SubjectId = subjectId;
            VariableGroupId = variableGroupId;
            Revision = revision;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ProjectSubjectVariableGroupSummary);
        }

        public override int GetHashCode()
        {
            // Mixes the same four ids that Equals compares; with all four set to 1 the steps give
            // 630, 23311, 862508, then 31912797.
            int hash = 17;
            hash = 37 * hash + VariableGroupId;
            hash = 37 * hash + Revision;
            hash = 37 * hash + ProjectId;
            hash = 37 * hash + SubjectId;
            return hash;
        }

        public bool Equals(ProjectSubjectVariableGroupSummary other)
        {
            return other != null
               && VariableGroupId == other.VariableGroupId
               && Revision == other.Revision
               && ProjectId == other.ProjectId
               && SubjectId == other.SubjectId;
        }
    }
}

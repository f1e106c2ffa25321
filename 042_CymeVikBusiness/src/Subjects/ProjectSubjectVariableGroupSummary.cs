/*
 * Identifies one variable group revision recorded for a subject in a project, with mutable
 * completion, signature, order and incomplete-variable details on top. Equality and hashing use
 * only the four constructor ids. A summary therefore keeps its hash while the mutable properties
 * change, and two summaries with the same ids are equal whatever their status.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Subjects
{
    public class ProjectSubjectVariableGroupSummary : IVariableGroupSummary, IEquatable<ProjectSubjectVariableGroupSummary>
    {
        public ProjectSubjectVariableGroupSummary(int projectId, int subjectId, int variableGroupId, int revision)
        {
            ProjectId = projectId;
            SubjectId = subjectId;
            VariableGroupId = variableGroupId;
            Revision = revision;
        }

        #region IEquatable<ProjectSubjectVariableGroupSummary> Members

        public bool Equals(ProjectSubjectVariableGroupSummary other)
        {
            return other != null && VariableGroupId == other.VariableGroupId &&
                Revision == other.Revision && ProjectId == other.ProjectId && SubjectId == other.SubjectId;
        }

        #endregion

        public override bool Equals(object obj)
        {
            return Equals(obj as ProjectSubjectVariableGroupSummary);
        }

        /// <summary>
        /// Folds the four ids into the hash with multiplier 37, starting from 17. Ids 1, 2, 3, 4
        /// give 630, then 23312, then 862547, then 31914243. Large ids wrap rather than throw in
        /// the default unchecked context.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = 37 * hash + VariableGroupId;
            hash = 37 * hash + Revision;
            hash = 37 * hash + ProjectId;
            hash = 37 * hash + SubjectId;
            return hash;
        }

        public int ProjectId { get; }

        public int SubjectId { get; }

        #region IVariableGroupSummary Members

        public int VariableGroupId { get; }

        public int Revision { get; }

        public DataCompletionStatus DataCompletionStatus { get; set; }

        public bool IsSigned { get; set; }

        /// <summary>
        /// Starts empty and has no setter, so callers add ids to this one list.
        /// </summary>
        public List<int> IncompleteVariables { get; } = new List<int>();

        public int DisplayOrder { get; set; }

        #endregion
    }
}

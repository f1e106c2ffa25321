/*
 * Records the completion status and signing state of one variable group for a subject and project,
 * and optionally for an encounter. Internal flags mark whether the record was changed or should be
 * deleted, and Insert is derived from these flags.
 */
using CymeVik.Common.Core.Enums;
using System;

namespace CymeVik.Business.VariableGroups
{
    public class DataEntryVariableGroupStatus
    {
        public DataCompletionStatus DataCompletionStatus { get; set; }
        /// <summary>
        /// This is nullable, so a status need not be tied to an encounter; in that case ToString
        /// prints nothing after "EncounterId:".
        /// </summary>
        public int? EncounterId { get; set; }
        public VariableGroupCategory Category { get; set; }
        public int ProjectId { get; set; }
        public int SubjectId { get; set; }
        public int Revision { get; set; }
        public bool IsSigned { get; set; }
        public bool SubjectDataEntered { get; set; }
        public int VariableGroupId { get; set; }
        public DateTime LastUpdateDate { get; set; }

        internal bool Delete { get; set; }

        internal bool Insert
        {
            get
            {
                // True only when the record is modified and LastUpdateDate still holds
                // default(DateTime); a modified record that already has a date yields false.
                return this.Modified && this.LastUpdateDate == default(DateTime);
            }
        }
        internal bool Modified { get; set; }

        /// <summary>
        /// Clears only Modified, which also makes Insert false, and leaves Delete and all data
        /// untouched; it returns the same instance so calls can be chained.
        /// </summary>
        internal DataEntryVariableGroupStatus Reset()
        {
            this.Modified = false;

            return this;
        }

        #region Override object methods
        public override string ToString()
        {
            return $"VG: {this.VariableGroupId}, Category: {this.Category}, Status: {this.DataCompletionStatus}, Subject Entered: {this.SubjectDataEntered}, ProjectId: {this.ProjectId}, SubjectId: {this.SubjectId}, EncounterId: {this.EncounterId}";
        }
        #endregion Override object methods
    }
}

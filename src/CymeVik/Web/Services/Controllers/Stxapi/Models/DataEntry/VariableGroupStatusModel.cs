/*
 * Maps a variable group's data-entry status between the business object and the API model field by
 * field, renaming IsSigned to Signed and DataCompletionStatus to Status.
 */
using System;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry
{
    public class VariableGroupStatusModel
    {
        public int Id { get; set; }
        public VariableGroupCategory Category { get; set; }
        public int Revision { get; set; }
        public bool Signed { get; set; }
        public DataCompletionStatus Status { get; set; }
        public bool SubjectDataEntered { get; set; }
        public DateTime LastUpdateDate { get; set; }

        public VariableGroupStatusModel() { }

        public VariableGroupStatusModel(DataEntryVariableGroupStatus variableGroupStatus)
        {
            // Id carries the VariableGroupId, not a separate status id.
            Id = variableGroupStatus.VariableGroupId;
            Category = variableGroupStatus.Category;
            Revision = variableGroupStatus.Revision;
            Signed = variableGroupStatus.IsSigned;
            Status = variableGroupStatus.DataCompletionStatus;
            SubjectDataEntered = variableGroupStatus.SubjectDataEntered;
            LastUpdateDate = variableGroupStatus.LastUpdateDate;
        }

        /// <summary>
        /// Project, subject and encounter ids are not stored on the model, so the caller supplies
        /// them. EncounterModel passes subjectId ?? 0 and a possibly null encounterId, which stays
        /// null here.
        /// </summary>
        public DataEntryVariableGroupStatus ToBusinessObject(int projectId, int subjectId, int? encounterId)
        {
            // Each call returns a new business object and leaves the model unchanged.
            return new DataEntryVariableGroupStatus
            {
                ProjectId = projectId,
                SubjectId = subjectId,
                EncounterId = encounterId,
                VariableGroupId = Id,
                Category = Category,
                Revision = Revision,
                IsSigned = Signed,
                DataCompletionStatus = Status,
                SubjectDataEntered = SubjectDataEntered,
                LastUpdateDate = LastUpdateDate
            };
        }

        public override string ToString()
        {
            return $"Id: {Id}, Status: {Status}, Category: {Category}, LastUpdateDate: {LastUpdateDate}.";
        }
    }
}

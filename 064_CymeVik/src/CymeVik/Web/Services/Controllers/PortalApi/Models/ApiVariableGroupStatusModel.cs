/*
 * Converts a variable group's data-entry status between DataEntryVariableGroupStatus and its API
 * form. On the way out it carries revision, signature, completion status and the group's variable
 * values; on the way in it returns the status fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiVariableGroupStatusModel
    {
        public ApiVariableGroupStatusModel() { }
        public ApiVariableGroupStatusModel(DataEntryVariableGroupStatus variableGroupStatus)
        {
            Id = variableGroupStatus.VariableGroupId;
            Revision = variableGroupStatus.Revision;
            Signed = variableGroupStatus.IsSigned;
            Status = variableGroupStatus.DataCompletionStatus;
            LastUpdateDate = variableGroupStatus.LastUpdateDate;
            // Collected is derived rather than copied: any status except Missing counts as
            // collected.
            Collected = variableGroupStatus.DataCompletionStatus != DataCompletionStatus.Missing;
            // VariableValues is enumerated without a null check, so the source must carry a list,
            // which may be empty.
            Variables = variableGroupStatus.VariableValues.Select(v => new VariableValueModel(v)).ToList();
        }

        /// <summary>
        /// Only the status fields go back; Collected and Variables are dropped. encounterId is
        /// nullable, so a status can be built without an encounter.
        /// </summary>
        public DataEntryVariableGroupStatus ToBusinessObject(int projectId, int subjectId, int? encounterId)
        {
            return new DataEntryVariableGroupStatus()
            {
                ProjectId = projectId,
                SubjectId = subjectId,
                EncounterId = encounterId,
                VariableGroupId = Id,
                Revision = Revision,
                DataCompletionStatus = Status,
                IsSigned = Signed,
                LastUpdateDate = LastUpdateDate
            };
        }

        public int Id { get; set; }

        public int Revision { get; set; }

        public bool Collected { get; set; }

        public bool Signed { get; set; }

        public DataCompletionStatus Status { get; set; }

        public DateTime LastUpdateDate { get; set; }

        public IList<VariableValueModel> Variables { get; set; }
    }
}

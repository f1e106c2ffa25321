/*
 * Carries a data-entry encounter across the API boundary. The constructor copies the business
 * encounter's fields and projects its variable group statuses and variable values into their
 * models. ToBusinessObject builds a new DataEntryEncounter, taking the project, subject and
 * encounter ids from its arguments and converting each value through a variable lookup supplied by
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Encounters;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry
{
    public class EncounterModel
    {
        public int Id { get; set; }
        public CymeVik.Common.Core.DataTypes.CymeVikDate Date { get; set; }
        public CymeVik.Common.Core.DataTypes.CymeVikDateTime CreateDate { get; set; }
        public DataCompletionStatus DataCompletionStatus { get; set; }
        public EnrollmentStatus EnrollmentStatus { get; set; }
        public int IntervalId { get; set; }
        public CymeVik.Common.Core.DataTypes.CymeVikDateTime LastAllowableSubjectEditTime { get; set; }
        public int SubjectId { get; set; }
        public DateTime LastUpdateDate { get; set; }
        public IEnumerable<VariableGroupStatusModel> VariableGroupStatuses { get; set; }
        public IList<VariableValueModel> VariableValues { get; set; }

        public EncounterModel() { }
        public EncounterModel(DataEntryEncounter encounter)
        {
            Id = encounter.EncounterId;
            Date = encounter.EncounterDate;
            // CreateDate is assigned only when present, so a null leaves the property at its
            // default.
            if (encounter.CreateDate != null) CreateDate = encounter.CreateDate;
            DataCompletionStatus = encounter.DataCompletionStatus;
            EnrollmentStatus = encounter.EnrollmentStatus;
            IntervalId = encounter.IntervalId;
            SubjectId = encounter.SubjectId;
            LastAllowableSubjectEditTime = encounter.LastAllowableSubjectEditTime;
            LastUpdateDate = encounter.LastUpdateDate;

            // Statuses stay a deferred query, while values are materialized with ToList because
            // VariableValues is an IList.
            VariableGroupStatuses = encounter.VariableGroupStatuses.Select(s => new VariableGroupStatusModel(s));
            VariableValues = encounter.VariableValues.Select(s => new VariableValueModel(s)).ToList();
        }

        /// <summary>
        /// A null subjectId or encounterId becomes 0 on the encounter, but the statuses receive
        /// encounterId still nullable. A null model collection gives a null list rather than an
        /// empty one. getVariableCallback is passed to each value's conversion.
        /// </summary>
        public DataEntryEncounter ToBusinessObject(int projectId, int? subjectId, int? encounterId, Func<int, DataEntryVariableDefinition> getVariableCallback)
        {
            return new DataEntryEncounter
            {
                ProjectId = projectId,
                SubjectId = subjectId ?? 0,
                EncounterId = encounterId ?? 0,
                CreateDate = CreateDate,
                EncounterDate = Date,
                IntervalId = IntervalId,
                LastAllowableSubjectEditTime = LastAllowableSubjectEditTime,
                LastUpdateDate = LastUpdateDate,
                VariableGroupStatuses = VariableGroupStatuses?.Select(s => s.ToBusinessObject(projectId, subjectId ?? 0, encounterId)).ToList(),
                VariableValues = VariableValues?.Select(v => v.ToBusinessObject(getVariableCallback)).ToList()
            };
        }

        public override string ToString()
        {
            return $"Id: {Id}, IntervalId: {IntervalId}, EncounterDate: {Date}.";
        }
    }
}

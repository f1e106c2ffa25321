/*
 * Maps an encounter between its business form, DataEntryEncounter, and the shape sent over the
 * API. One constructor copies the encounter fields and builds the nested form data.
 * ToBusinessObject goes the other way for incoming data.
 */
using System;
using System.Linq;
using CymeVik.Business.Intervals;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiEncounterModel
    {
        public ApiEncounterModel() { }
        public ApiEncounterModel(DataEntryEncounter encounter)
        {
            Id = encounter.EncounterId;
            Date = encounter.EncounterDate;
            CreateDate = encounter.CreateDate;
            IntervalId = encounter.IntervalId;
            LastUpdateDate = encounter.LastUpdateDate;
            FormData = new ApiFormDataModel(encounter);
        }

        /// <summary>
        /// Project, subject and encounter ids come from the caller rather than from the model, so
        /// Id in the body plays no part. CreateDate and the external values are not carried back. A
        /// null FormData or a null status list gives a null VariableGroupStatuses, not an empty
        /// list.
        /// </summary>
        public DataEntryEncounter ToBusinessObject(int projectId, int subjectId, int encounterId)
        {
            return new DataEntryEncounter
            {
                ProjectId = projectId,
                SubjectId = subjectId,
                EncounterId = encounterId,
                EncounterDate = Date,
                IntervalId = IntervalId,
                LastUpdateDate = LastUpdateDate,
                VariableGroupStatuses = FormData?.VariableGroupStatuses?.Select(s => s.ToBusinessObject(projectId, subjectId, encounterId)).ToList()
            };
        }

        public int Id { get; set; }

        public DateTime Date { get; set; }

        public DateTime? CreateDate { get; set; }

        public int IntervalId { get; set; }

        public DateTime LastUpdateDate { get; set; }

        public ApiFormDataModel FormData { get; set; }
    }
}

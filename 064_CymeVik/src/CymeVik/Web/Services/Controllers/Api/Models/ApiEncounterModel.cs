/*
 * Converts a data-entry encounter to and from its API form. Identifying and date fields are copied
 * directly, and the form contents are nested as an ApiFormDataModel.
 */
using System;
using System.Linq;
using CymeVik.Business.Intervals;
using CymeVik.Business.Subjects;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiEncounterModel
	{
		public int Id { get; set; }

		public DateTime Date { get; set; }

		public DateTime? CreateDate { get; set; }

		public int IntervalId { get; set; }

		public DateTime LastUpdateDate { get; set; }

		public ApiFormDataModel FormData { get; set; }

		public ApiEncounterModel()
		{
		}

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
		/// The ids come from the arguments rather than from Id. CreateDate and the external
		/// variable values are not copied back. FormData and its VariableGroupStatuses must both be
		/// set, or the Select line throws.
		/// </summary>
		public DataEntryEncounter ToBusinessObject(int projectId, int subjectId, int encounterId)
		{
			var encounter = new DataEntryEncounter();
			encounter.ProjectId = projectId;
			encounter.SubjectId = subjectId;
			encounter.EncounterId = encounterId;
			encounter.EncounterDate = this.Date;
			encounter.IntervalId = this.IntervalId;
			encounter.LastUpdateDate = this.LastUpdateDate;
			encounter.VariableGroupStatuses = FormData.VariableGroupStatuses.Select(s => s.ToBusinessObject(projectId, subjectId, encounterId)).ToList();
			return encounter;
		}
	}
}

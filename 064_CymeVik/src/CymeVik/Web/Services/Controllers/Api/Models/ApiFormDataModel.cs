/*
 * Groups an encounter's or project subject's form state for the API: external variable values and
 * variable group statuses, each wrapped in its API model.
 */
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Intervals;
using CymeVik.Business.Subjects;
using CymeVik.Business.VariableGroups;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiFormDataModel
	{
		public IList<ApiExternalVariableValueModel> ExternalVariableValues { get; set; }

		public IList<ApiVariableGroupStatusModel> VariableGroupStatuses { get; set; }

		public ApiFormDataModel()
		{
			
		}
		
		public ApiFormDataModel(DataEntryEncounter encounter)
		{
			// A null source collection stays null here instead of becoming an empty list, so
			// readers must handle both.
			if (encounter.ExternalVariableValues != null)
			{
				ExternalVariableValues = encounter.ExternalVariableValues.Select(v => new ApiExternalVariableValueModel(v)).ToList();
			}
			if (encounter.VariableGroupStatuses != null)
			{
				this.VariableGroupStatuses = encounter.VariableGroupStatuses.Select(v => new ApiVariableGroupStatusModel(v)).ToList();
			}
		}

		/// <summary>
		/// A project subject supplies only statuses, so ExternalVariableValues stays null in this
		/// form.
		/// </summary>
		public ApiFormDataModel(ProjectSubject projectSubject)
		{
			if (projectSubject.VariableGroupStatuses != null)
			{
				this.VariableGroupStatuses = projectSubject.VariableGroupStatuses.Select(v => new ApiVariableGroupStatusModel(v)).ToList();
			}
		}
	}
}

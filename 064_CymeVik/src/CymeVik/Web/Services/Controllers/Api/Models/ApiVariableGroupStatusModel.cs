/*
 * Carries the status of one variable group in one encounter between the data entry layer and the
 * API. The status, its collected values and a Collected flag derived from the status are sent out.
 * The same model comes back in through ToBusinessObject. That conversion needs the project,
 * subject and encounter IDs from the caller, because the model does not hold them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;

namespace CymeVik.Web.Services.Controllers.Api.Models
{
	public class ApiVariableGroupStatusModel
	{
		public int Id { get; set; }
		public int Revision { get; set; }
		
		/// <summary>
		/// Derived on the way out and not read back by ToBusinessObject.
		/// </summary>
		public bool Collected { get; set; }
		public bool Signed { get; set; }
		public DataCompletionStatus Status { get; set; }
		public DateTime LastUpdateDate { get; set; }
		
		public IList<VariableValueModel> Variables { get; set; }
		
		public ApiVariableGroupStatusModel() { }
		
		public ApiVariableGroupStatusModel(DataEntryVariableGroupStatus variableGroupStatus)
		{
			Id = variableGroupStatus.VariableGroupId;
			Revision = variableGroupStatus.Revision;
			Signed = variableGroupStatus.IsSigned;
			Status  = variableGroupStatus.DataCompletionStatus;
			LastUpdateDate = variableGroupStatus.LastUpdateDate;
			// True for every status except NotCollected, so a partly filled group also counts as
			// collected.
			Collected = variableGroupStatus.DataCompletionStatus != DataCompletionStatus.NotCollected;
			Variables = variableGroupStatus.VariableValues.Select(v => new VariableValueModel(v)).ToList();
		}

		/// <summary>
		/// Variables and Collected are not carried over. A null encounterId is passed through
		/// unchanged.
		/// </summary>
		public DataEntryVariableGroupStatus ToBusinessObject(int projectId, int subjectId, int? encounterId)
		{
			return new DataEntryVariableGroupStatus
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
	}
}

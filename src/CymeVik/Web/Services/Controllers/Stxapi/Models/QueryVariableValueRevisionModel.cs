using System;
using CymeVik.Business.Queries;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// One entry of a query's value history. ValueIndex counts the distinct values so far, so
	/// entries that kept the same value share an index.
	/// </summary>
	public class QueryVariableValueRevisionModel
	{
		public int ValueIndex { get; set; }

		public DateTime? ActionDate { get; set; }

		public string ChangeReason { get; set; }

		public QueryStatus? Status { get; set; }

		public DateTime? StatusDate { get; set; }

		public int? UserId { get; set; }

		public string Username { get; set; }

		public object Value { get; set; }

		public QueryVariableValueRevisionModel()
		{
		}

		public QueryVariableValueRevisionModel(QueryVariableValueRevision revision, int valueIndex)
		{
			ValueIndex = valueIndex;
			ActionDate = revision.ActionDate;
			ChangeReason = revision.ChangeReason;
			Status = revision.Status;
			StatusDate = revision.StatusDate;
			UserId = revision.UserId;
			Username = revision.Username;
			Value = revision.VariableValue;
		}
	}
}

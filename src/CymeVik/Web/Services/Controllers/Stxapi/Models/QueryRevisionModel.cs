using CymeVik.Business.Queries;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// One revision of a query. Fields left at their default in this revision are filled from the
	/// prior revision.
	/// </summary>
	public class QueryRevisionModel
	{
		public CymeVikDateTime ActionDate { get; set; }

		public ChangeAction ChangeAction { get; set; }

		public string Comment { get; set; }

		public string Description { get; set; }

		public int QueryId { get; set; }

		public QueryStatus Status { get; set; }

		public QueryType Type { get; set; }

		public int UserId { get; set; }

		public string Username { get; set; }

		public QueryRevisionModel()
		{
		}

		/// <summary>
		/// priorRevision may be null for the first revision. In that case the revision's own values
		/// are kept, even if they are empty or NotSet.
		/// </summary>
		public QueryRevisionModel(QueryRevision revision, QueryRevision priorRevision)
		{
			QueryId = revision.QueryId;
			ActionDate = revision.ActionDate;
			UserId = revision.UserId;
			Username = revision.Username;
			ChangeAction = revision.ChangeAction;
			Comment = revision.Comment;
			// An empty description means it did not change, so the prior revision's description is
			// shown. Status and Type follow the same rule using their NotSet value.
			Description = string.IsNullOrEmpty(revision.Description) && priorRevision != null ? priorRevision.Description : revision.Description;
			Status = revision.Status == QueryStatus.NotSet && priorRevision != null ? priorRevision.Status : revision.Status;
			Type = revision.Type == QueryType.NotSet && priorRevision != null ? priorRevision.Type : revision.Type;
		}
	}
}

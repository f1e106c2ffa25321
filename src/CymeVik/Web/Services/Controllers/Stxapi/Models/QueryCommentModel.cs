using CymeVik.Business.Queries;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models
{
	/// <summary>
	/// One comment in a query's history, shown with the status in effect when it was made.
	/// </summary>
	public class QueryCommentModel
	{
		public CymeVikDateTime ActionDate { get; set; }

		public string Comment { get; set; }

		public QueryStatus Status { get; set; }

		public int UserId { get; set; }

		public string Username { get; set; }
		
		public QueryCommentModel()
		{
		}

		public QueryCommentModel(QueryRevision revision, QueryStatus priorQueryStatusValue)
		{
			ActionDate = revision.ActionDate;
			Comment = revision.Comment;
			// A revision with the NotSet status leaves the status unchanged, so the caller's
			// prior status is shown in its place.
			Status = revision.Status == QueryStatus.NotSet ? priorQueryStatusValue : revision.Status;
			UserId = revision.UserId;
			Username = revision.Username;
		}
	}
}

/*
 * Holds one status change in a query's history: the user, time, status and reason. Query sorts
 * these entries newest first to find its active entry.
 */
using System;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.QueryNS
{
	public class QueryHistory
	{
		internal bool IsInsert { get; private set; }
		public int QueryId { get; internal set; }
		public DateTime EventDate { get; internal set; }
		public int? UserId { get; internal set; }
		public int StatusId { get; set; }
		public int ReasonId { get; set; }
		public string OtherReason { get; internal set; }
		public DateTime? LastUpdateDate { get; internal set; }

		internal QueryHistory() { }

		public QueryReason Reason { get { return (QueryReason)ReasonId; } set { ReasonId = (int)value; } }
		public QueryStatus Status { get { return (QueryStatus)StatusId; } set { StatusId = (int)value; } }

		/// <summary>
		/// New entries are flagged IsInsert. QueryId stays 0 until the owning Query's id is set,
		/// and that setter copies the id into every history entry.
		/// </summary>
		public QueryHistory(int? userId, DateTime eventDate, QueryStatus status, QueryReason reason, string otherReason)
		{
			this.IsInsert = true;
			this.UserId = userId;
			this.EventDate = eventDate;
			this.Status = status;
			this.Reason = reason;
			this.OtherReason = otherReason;
		}

		internal void Reset() { this.IsInsert = false; }

		/// <summary>
		/// A function to sort lists of QueryHistory objects by their EventDate property, descending
		/// </summary>
		public static int CompareEventDateDescending(QueryHistory left, QueryHistory right)
		{
			// The arguments are swapped so later dates sort first. For an entry at 10:00 and one
			// at 09:00, the result is negative, so the 10:00 entry comes first.
			return right.EventDate.CompareTo(left.EventDate);
		}
	}
}

/*
 * Holds one encounter row of a subject search result. A row names the subject and its interval,
 * with an optional project and encounter, and records the interval's completion status, due date
 * and days overdue. All values are supplied through the constructor and stay settable afterwards.
 */
namespace CymeVik.Business.Subjects {
	using System;

	using CymeVik.Common.Core.Enums;

	/// <summary>
	/// Subject Search Result Encounter Data.
	/// </summary>
	public class SubjectSearchResultEncounterData {

		#region Properties

		public int SubjectId { get; set; }
		/// <summary>
		/// The nullable ids and dates allow rows that have no project, no encounter, no due date or
		/// no overdue count.
		/// </summary>
		public int? ProjectId { get; set; }
		public int IntervalId { get; set; }
		public int? EncounterId { get; set; }
		public bool IsPrimary { get; set; }
		public bool IsSecondary { get; set; }
		public DataCompletionStatus DataCompletionStatus { get; set; }
		public DateTime? DueDate { get; set; }
		public int? DaysOverDue { get; set; }
		public string IntervalName { get; set; }

		#endregion

		#region Constructor

		/// <summary>
		/// Assigns each argument unchanged to the matching property, without any validation.
		/// </summary>
		public SubjectSearchResultEncounterData(
			int subjectId,
			int? projectId,
			int intervalId,
			int? encounterId,
			bool isPrimary,
			bool isSecondary,
			DataCompletionStatus dataCompletionStatus,
			DateTime? dueDate,
			int? daysOverDue,
			string intervalName) {
			this.SubjectId = subjectId;
			this.ProjectId = projectId;
			this.IntervalId = intervalId;
			this.EncounterId = encounterId;
			this.IsPrimary = isPrimary;
			this.IsSecondary = isSecondary;
			this.DataCompletionStatus = dataCompletionStatus;
			this.DueDate = dueDate;
			this.DaysOverDue = daysOverDue;
			this.IntervalName = intervalName;
		}
		#endregion

	}
}

/*
 * Holds the filters for a subject search as received by the web service and turns them into the
 * business SubjectSearchParameters. Nullable fields left unset pass through as null.
 */
using CymeVik.Business.Subjects;
using System;

namespace CymeVik.Web.Services.Models
{
	public class SubjectSearchParametersModel
	{
		public DateTime? EnrollmentDateFrom { get; set; }
		public DateTime? EnrollmentDateTo { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public int? ProjectId { get; set; }
		public string ProjectSpecificId { get; set; }
		public string ReferenceId { get; set; }
		public DateTime? ScreeningDateFrom { get; set; }
		public DateTime? ScreeningDateTo { get; set; }
		public SubjectSearchType SearchType { get; set; }
		public int? SiteId { get; set; }
		public int? VariableGroupId { get; set; }
		public int? VariableId { get; set; }
		public SearchFilterOperator VariableOperator { get; set; }
		public string VariableValue { get; set; }

		/// <summary>
		/// The customer and user ids come from the caller, not from the model. The variable filters
		/// are renamed on the way: VariableGroupId becomes FilterByVariableGroupId, VariableId
		/// becomes FilterByVariableId, VariableValue becomes FilterByValue and VariableOperator
		/// becomes FilterOperator, while the other fields keep their names.
		/// </summary>
		public SubjectSearchParameters ToParameters(int customerId, int userId)
		{
			return new SubjectSearchParameters(customerId, userId)
			{
				EnrollmentDateFrom = EnrollmentDateFrom,
				EnrollmentDateTo = EnrollmentDateTo,
				FirstName = FirstName,
				LastName = LastName,
				ProjectId = ProjectId,
				ProjectSpecificId = ProjectSpecificId,
				ReferenceId = ReferenceId,
				ScreeningDateFrom = ScreeningDateFrom,
				ScreeningDateTo = ScreeningDateTo,
				SearchType = SearchType,
				SiteId = SiteId,
				FilterByVariableGroupId = VariableGroupId,
				FilterByVariableId = VariableId,
				FilterByValue = VariableValue,
				FilterOperator = VariableOperator
			};
		}
	}
}

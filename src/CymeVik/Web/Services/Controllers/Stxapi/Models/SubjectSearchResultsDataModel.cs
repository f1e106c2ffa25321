/*
 * Exposes one subject search hit to the API. Identity, names, customer, project, site, enrollment
 * and screening dates, completion status and the photo flag are copied field by field from the
 * business search result.
 */
using System.Web;
using CymeVik.Core.Value;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.DataTypes;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models {
	public class SubjectSearchResultsDataModel {
		public int CustomerId { get; set; }
		public string CustomerName { get; set; }
		public DataCompletionStatus DataCompletionStatus { get; set; }
		public CymeVikDateTime EnrollmentDate { get; set; }
		public string FirstName { get; set; }
		public string LastName { get; set; }
		public bool HasPhoto { get; set; }
		public int? ProjectId { get; set; }
		public string ProjectName { get; set; }
		public string ProjectSpecificId { get; set; }
		public string ReferenceId { get; set; }
		public CymeVikDateTime ScreeningDate { get; set; }
		public int? SiteId { get; set; }
		public string SiteName { get; set; }
		public int SubjectId { get; set; }

		/// <summary>
		/// Leaves every property at its default so an instance can be filled through the setters.
		/// </summary>
		public SubjectSearchResultsDataModel() {
		}

		/// <summary>
		/// ProjectId and SiteId are nullable on both sides, so a missing value passes through as
		/// null rather than becoming 0.
		/// </summary>
		public SubjectSearchResultsDataModel(SubjectSearchResult searchResult) {
			CustomerId = searchResult.CustomerId;
			CustomerName = searchResult.CustomerName;
			DataCompletionStatus = searchResult.DataCompletionStatus;
			EnrollmentDate = searchResult.EnrollmentDate;
			FirstName = searchResult.FirstName;
			LastName = searchResult.LastName;
			HasPhoto = searchResult.HasPhoto;
			ProjectId = searchResult.ProjectId;
			ProjectName = searchResult.ProjectName;
			ProjectSpecificId = searchResult.ProjectSpecificId;
			ReferenceId = searchResult.ReferenceId;
			ScreeningDate = searchResult.ScreeningDate;
			SiteId = searchResult.SiteId;
			SiteName = searchResult.SiteName;
			SubjectId = searchResult.SubjectId;
		}
	}
}

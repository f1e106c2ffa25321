/*
 * Carries one ProjectSubjectSummary out through the API as flat properties. The copying
 * constructor takes each value from the business object. The parameterless one leaves every
 * property at its default, to be filled through the setters.
 */
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations
{
	/// <summary>
	/// A subject's enrollment in one project: status, site and dates.
	/// </summary>
	public class ProjectSubjectSummaryModel
	{
		public int ProjectId { get; set; }
		public int SubjectId { get; set; }
		public int SiteId { get; set; }
		public string ProjectName { get; set; }
		public string ProjectNameForSubjects { get; set; }
		public string ProjectSpecificId { get; set; }
		public string RandomizationId { get; set; }
		public DataCompletionStatus DataCompletionStatus { get; set; }
		public EnrollmentStatus EnrollmentStatus { get; set; }
		public CymeVikDate EnrollmentDate { get; set; }
		public CymeVikDate ScreeningDate { get; set; }
		public bool SubjectNameShown { get; set; }

		public ProjectSubjectSummaryModel()
		{
		}

		/// <summary>
		/// Copies all twelve values one to one, with no checks or conversion, so summary must not
		/// be null. The statuses and dates keep the types the business object uses.
		/// </summary>
		public ProjectSubjectSummaryModel(ProjectSubjectSummary summary)
		{
			ProjectId = summary.ProjectId;
			SubjectId = summary.SubjectId;
			SiteId = summary.SiteId;
			ProjectName = summary.ProjectName;
			ProjectNameForSubjects = summary.ProjectNameForSubjects;
			ProjectSpecificId = summary.ProjectSpecificId;
			RandomizationId = summary.RandomizationId;
			DataCompletionStatus = summary.DataCompletionStatus;
			EnrollmentStatus = summary.EnrollmentStatus;
			EnrollmentDate = summary.EnrollmentDate;
			ScreeningDate = summary.ScreeningDate;
			SubjectNameShown = summary.SubjectNameShown;
		}
	}
}

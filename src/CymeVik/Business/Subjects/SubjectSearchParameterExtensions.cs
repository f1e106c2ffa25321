/*
 * Builds a total row for a project from a sequence of site summaries. Screened, Enrolled,
 * MaxEnrollment, Unknown, Incomplete and Complete are summed into a new row marked IsTotalRow. For
 * example, two sites with Enrolled 3 and 5 give a total Enrolled of 8.
 */
using CymeVik.Business.ProjectsNS;

namespace CymeVik.Business.Subjects {
	public static class SubjectSearchParameterExtensions {
		public static ProjectSiteSummary CreateTotalRow(this System.Collections.Generic.IEnumerable<ProjectSiteSummary> siteSummaryList, int projectId, string siteName) {
			var totalRow = new ProjectSiteSummary();
			totalRow.ProjectId = projectId;
			totalRow.SiteName = siteName;
			totalRow.Initialize();
			totalRow.IsTotalRow = true;
			// MaxEnrollment is set to 0 after Initialize, so only the sum of the sites counts. An
			// empty sequence leaves it at 0.
			totalRow.MaxEnrollment = 0;
			foreach (var summary in siteSummaryList) {
				totalRow.Screened += summary.Screened;
				totalRow.Enrolled += summary.Enrolled;
				totalRow.MaxEnrollment += summary.MaxEnrollment;
				totalRow.Unknown += summary.Unknown;
				totalRow.Incomplete += summary.Incomplete;
				totalRow.Complete += summary.Complete;
			}
			return totalRow;
		}
	}
}

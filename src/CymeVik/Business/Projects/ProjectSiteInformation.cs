/*
 * Carries a project id and name, a flag for showing name information, and a site id; the
 * constructor sets all four, and each stays writable.
 */
namespace CymeVik.Business.Projects {
    public class ProjectSiteInformation {
		public int ProjectId { get; set; }
		public string ProjectName { get; set; }

		public bool ShowNameInformation { get; set; }
		public int SiteId { get; set; }

		public ProjectSiteInformation(int projectId, string projectName, bool showNameInformation, int siteId) {
			ProjectId = projectId;
			ProjectName = projectName;
			ShowNameInformation = showNameInformation;
			SiteId = siteId;
		}
	}
}

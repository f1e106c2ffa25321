/*
 * Builds links to the report viewer. Each creator sets ReportType to tell the viewer which kind of
 * report it opens, adds the report id as EntityId and the name and description, and adds the ids
 * that kind needs: a project, a subject with project and encounter, or a workspace with a role.
 * RootUrlCreator gives the bare viewer page with no parameters.
 */
using CymeVik.Business.Config;
using CymeVik.Business.Reports;
using CymeVik.Business.Security;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Navigation.Pages {
    using CymeVik.Common.Core.Enums;

    public class ViewReportPageLink : PageLink {
		public ViewReportPageLink(string url, string pageId) : base( url, pageId) { }

		public UrlCreator RootUrlCreator() {
			// An empty collection still carries the EncryptParameters setting.
			return this.UrlCreator( new ParameterCollection( ApplicationContext.CymeVikSettings.EncryptParameters));
		}
        
		public UrlCreator StandardReport(int projectId, int reportId, string name, string description) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("ProjectId", projectId);
			parameters.Add("EntityId", reportId);
			parameters.Add("ReportType", ReportType.Standard);
			parameters.Add("Name", name);
			parameters.Add("Description", description);
			return this.UrlCreator( parameters);
		}

		public UrlCreator SubjectReport(int subjectId, int projectId, int encounterId, int reportId, string name, string description) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("SubjectId", subjectId);
			parameters.Add("ProjectId", projectId);
			parameters.Add("EntityId", reportId);
			parameters.Add("EncounterId", encounterId);
			parameters.Add("ReportType", ReportType.SubjectReport);
			parameters.Add("Name", name);
			parameters.Add("Description", description);
			return this.UrlCreator( parameters);
		}

		public UrlCreator WorkspaceReport(int workspaceId, int reportId, UserRole role, string name, string description) {
			var parameters = new ParameterCollection(ApplicationContext.CymeVikSettings.EncryptParameters);
			parameters.Add("WorkspaceId", workspaceId);
			parameters.Add("EntityId", reportId);
			parameters.Add("ReportType", ReportType.Workspace);
			// Only the role's id goes into the URL; a null role throws here.
			parameters.Add("RoleId", role.RoleId);
			parameters.Add("Name", name);
			parameters.Add("Description", description);
			return this.UrlCreator( parameters);
		}
	}
}

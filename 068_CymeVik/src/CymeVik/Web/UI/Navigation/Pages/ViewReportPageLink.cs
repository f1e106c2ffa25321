/*
 * Builds the report viewer link, with one method per report kind. Each method fills a
 * ParameterCollection with the report's ids, a ReportType and its name and description, then hands
 * it to the inherited UrlCreator overload.
 */
using CymeVik.Business.Primitives;
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core.Collections;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Web.UI.Navigation.Pages
{
    public class ViewReportPageLink : PageLink
    {
        public ViewReportPageLink(string url, string pageId) : base(url, pageId)
        {
        }

        /// <summary>
        /// The empty collection yields a creator carrying no report parameters.
        /// </summary>
        public UrlCreator RootUrlCreator() {
            return UrlCreator(new ParameterCollection());
        }

        public UrlCreator StandardReport(int projectId, int reportId, string name, string description) {
            ParameterCollection parameters = new ParameterCollection();

            parameters.Add("ProjectId", projectId);
            parameters.Add("EntityId", reportId);
            parameters.Add("ReportType", ReportType.Standard);
            parameters.Add("Name", name);
            parameters.Add("Description", description);

            return base.UrlCreator(parameters);
        }

        /// <summary>
        /// The argument order differs from the order the parameters are added. encounterId comes
        /// before reportId in the call but is added after "EntityId".
        /// </summary>
        public UrlCreator SubjectReport(int subjectId, int projectId, int encounterId, int reportId, string name, string description)
        {
            ParameterCollection parameters = new ParameterCollection();
            
            parameters.Add("SubjectId", subjectId);
            parameters.Add("ProjectId", projectId);
            parameters.Add("EntityId", reportId);
            parameters.Add("EncounterId", encounterId);
            // Subject reports are marked Intervalic and are the only kind that carries EncounterId
            // and SubjectId.
            parameters.Add("ReportType", ReportType.Intervalic);
            parameters.Add("Name", name);
            parameters.Add("Description", description);


            return base.UrlCreator(parameters);
        }

        public UrlCreator WorkspaceReport(int workspaceId, int reportId, UserRoleEnum role, string name, string description)
        {
            ParameterCollection parameters = new ParameterCollection();

            parameters.Add("WorkspaceId", workspaceId);
            parameters.Add("EntityId", reportId);
            parameters.Add("ReportType", ReportType.WorkspacFacing);
            // The role goes in as its IntValue rather than the role object. Only workspace reports
            // carry a RoleId.
            parameters.Add("RoleId", role.IntValue);            
            parameters.Add("Name", name);
            parameters.Add("Description", description);


            return base.UrlCreator(parameters);
        }
    }
}

/*
 * Writes one project into a new XML document under a project-type root node, together with its
 * sites, variable groups, intervals, subject report templates and users. Sites go under the root
 * node, and everything else goes under the project element that ProjectDataExport returns.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.SystemData;
using CymeVik.Business.ImportExport.VariableGroups;

namespace CymeVik.Business.ImportExport.Projects
{
	public class ProjectExporter
	{ 
        public static XmlDocument Export(int userId, int customerId, int projectId)
        {
            var doc = new XmlDocument();
            
            var cymeVikNode = ImportExportUtils.CreateCymeVikNode(doc, ImportExportType.Project);

            var siteExporter = new SiteDataExport(projectId);
            siteExporter.ExportData(doc, cymeVikNode);

            var variableGroupExporter = new VariableGroupExporter(userId, customerId);
            var projectExporter = new ProjectDataExport(userId, customerId, projectId);
            var projectNode = projectExporter.ExportData(doc, cymeVikNode, variableGroupExporter);
            // Variable groups are written before intervals, because the interval exporter resolves
            // export IDs through this exporter's lookup methods.
            variableGroupExporter.ExportProjectData(projectId, doc, projectNode);

            var intervalExporter = new IntervalDataExport(userId, customerId, projectId, 
                variableGroupExporter.GetExportId, variableGroupExporter.GetExportIdForVariable);
            intervalExporter.ExportData(doc, projectNode);

            var subjectReportTemplateExporter = new SubjectReportTemplateDataExport(customerId, projectId);
            subjectReportTemplateExporter.ExportData(doc, projectNode);

            var userExporter = new UserDataExport(userId, projectId);
            userExporter.ExportData(doc, projectNode);

            return doc;
        }
	}
}

/*
 * Builds a project export as one XmlDocument by running the exporters in a fixed order. Sites are
 * written under the root element, and the project element returned by ProjectDataExport then
 * receives variable groups, intervals, report templates and users. The variable group exporter
 * runs before the interval exporter because its GetExportId method is passed to the interval
 * exporter's constructor.
 */
using System.Xml;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.ImportExport.SystemData;
using CymeVik.Business.ImportExport.VariableGroups;

namespace CymeVik.Business.ImportExport.Projects
{
    public class ProjectExporter
    {
    	/// <summary>
    	/// Returns the document without saving it anywhere.
    	/// </summary>
    	public static XmlDocument Export(int userId, int customerId, int projectId) 
		{
			XmlDocument document = new XmlDocument();
            XmlElement cymeVikNode = ImportExportUtils.CreateCymeVikNode(document, ImportExportType.Project);

            SiteDataExport siteExport = new SiteDataExport(projectId);
            siteExport.ExportData(document, cymeVikNode);

            ProjectDataExport projectExport = new ProjectDataExport(userId, customerId, projectId);
            XmlElement projectNode = projectExport.ExportData(document, cymeVikNode);

            VariableGroupExporter variableGroupExporter = new VariableGroupExporter(userId, customerId);
            variableGroupExporter.ExportProjectData(projectId, document, projectNode);

            // GetExportId is passed as a delegate, so the interval export sees the ids that
            // ExportProjectData has just produced.
            IntervalDataExport intervalExport = new IntervalDataExport(userId, customerId, projectId,
                variableGroupExporter.GetExportId);
            intervalExport.ExportData(document, projectNode);

            SubjectReportTemplateDataExport reportTemplatesExport = new SubjectReportTemplateDataExport(customerId, projectId);
            reportTemplatesExport.ExportData(document, projectNode);

            UserDataExport userDataExport = new UserDataExport(userId, customerId, projectId);
            userDataExport.ExportData(document, projectNode);

            return document;
		}
    }
}

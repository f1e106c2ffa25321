/*
 * Turns a stored workspace report definition into a CymeVikReport. The header template is used as
 * stored, and the caller's processor builds the body from the definition's executable template.
 * The footer template is wrapped in an HTML paragraph aligned as the definition says.
 */
using CymeVik.Business.Managers;
using CymeVik.Business.Pdf;
using CymeVik.Business.Reports;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Reports;

namespace CymeVik.Business.Services.Impl
{
	/// <summary>
	/// Workspace services class.  Contains methods related to reports and panels.
	/// </summary>
	public class WorkspaceServices : IWorkspaceServices
	{
		public CymeVikReport GenerateReport(int reportDefinitionId, IWorkspaceReportProcessor processor)
		{
			// Get the reportDefinition from the database
			var reportDefinition = WorkspaceManager.GetReportDefinition(reportDefinitionId, false);

			var headerTxt = reportDefinition.HeaderTemplate;

			// Execute the RLS string and build the body content
			var bodyTxt = processor.ProcessTemplate(reportDefinition.ExecutableTemplate);
			var footerTxt = GetFooterText(reportDefinition);
			var layout = new PageLayout(reportDefinition);

			return new CymeVikReport(reportDefinitionId, reportDefinition.Name, reportDefinition.Description, bodyTxt, headerTxt, footerTxt, layout, ReportDefinition.Scripts, ReportDefinition.StyleSheets);
		}

		private static string GetFooterText(ReportDefinition reportDefinition)
		{
			var align = "center";
			// Center is the default. Any alignment other than Left or Right keeps it.
			if (reportDefinition.FooterHorizontalTextAlignment == HorizontalTextAlign.Left) align = "left";
			if (reportDefinition.FooterHorizontalTextAlignment == HorizontalTextAlign.Right) align = "right";

			// Example: a Right-aligned footer "Page 1" becomes <p style='text-align:right'>Page
			// 1</p>.
			var footerTxt = "<p style='text-align:" + align + "'>" + reportDefinition.FooterTemplate + "</p>";
			return footerTxt;
		}
	}
}

/*
 * Handles workspace user assignments, workspace lists and report generation. GenerateReport loads
 * a report definition and makes sure its executable template exists, rebuilding and saving it when
 * empty. It then lets the supplied processor transform that template and wraps the footer in an
 * aligned paragraph. Finally it packages every part with a page layout and the shared scripts and
 * style sheets.
 */
using System.Collections.Generic;
using SpreadsheetGear;
using CymeVik.Business.Data.Dao.Workspaces;
using CymeVik.Business.Managers;
using CymeVik.Business.Pdf;
using CymeVik.Business.Reports;
using CymeVik.Business.Workspaces;
using CymeVik.Business.Workspaces.Reports;
using CymeVik.Common.Core;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services.Impl
{
	public class WorkspaceServices : IWorkspaceServices
	{
		#region IWorkspaceServices Members

		public void AddUserAssignment(int userId, int workspaceId)
		{
			WorkspaceUserDAO.AddUserAssignment(userId, workspaceId);
		}

		public void DeleteUserAssignment(int userId, int workspaceId)
		{
			// The DAO takes the workspace id first, then the user id.
			WorkspaceUserDAO.Delete(workspaceId, userId);
		}

		public IEnumerable<Workspace> GetCustomerWorkspaces(int customerId)
		{
			return WorkspaceDAO.GetCustomerList(customerId);
		}

		public IEnumerable<Workspace> GetUserWorkspaces(int userId)
		{
			return WorkspaceDAO.GetUserList(userId);
		}

		public CymeVikReport GenerateReport(int reportDefinitionId, IWorkspaceReportProcessor processor)
		{
			var reportDefinition = WorkspaceManager.GetReportDefinition(reportDefinitionId, false);
			// Must run before ExecutableTemplate is read below, since an empty template is rebuilt
			// here.
			ResaveReportIfNeeded(reportDefinition);

			var headerTemplate = reportDefinition.HeaderTemplate;
			var reportTemplate = processor.ProcessTemplate(reportDefinition.ExecutableTemplate);
			var footerTemplate = GetFooterText(reportDefinition);

			var layout = new PageLayout(reportDefinition);
			return new CymeVikReport(reportDefinitionId, reportDefinition.Name, reportDefinition.Description, reportTemplate, headerTemplate, footerTemplate, layout, ReportDefinition.Scripts, ReportDefinition.StyleSheets);
		}

		private static string GetFooterText(ReportDefinition reportDefinition)
		{
			// Example: Right yields "<p style='text-align:right'>" before the footer text; any
			// alignment other than Left or Right stays center.
			var alignment = "center";
			if (reportDefinition.FooterHorizontalTextAlignment == HorizontalTextAlign.Left)
				alignment = "left";
			else if (reportDefinition.FooterHorizontalTextAlignment == HorizontalTextAlign.Right)
				alignment = "right";
			return "<p style='text-align:" + alignment + "'>" + reportDefinition.FooterTemplate + "</p>";
		}

		private static void ResaveReportIfNeeded(ReportDefinition report)
		{
			if (!string.IsNullOrEmpty(report.ExecutableTemplate))
				return;

			using (var context = new SqlContext(true))
			{
				// Failures in the rebuild or the save go to the context's HandleException rather
				// than straight to the caller.
				try
				{
					report.RecreateExecutableTemplate(context);
					ReportDefinitionDAO.Save(report, null);
				}
				catch (System.Exception ex)
				{
					context.HandleException(ex);
				}
			}
		}

		#endregion
	}
}

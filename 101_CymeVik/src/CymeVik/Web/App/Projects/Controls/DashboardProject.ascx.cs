/*
 * Builds a project dashboard from two data sources. DataBind loads the user's custom reports for
 * the current project and the per-site summaries for ProjectId. It then prepends a computed total
 * row to the summaries and binds both list views. ProjectEnrollmentSummary reads that stored total
 * row, so it only has content after DataBind has run. The post-sort hook moves the total row back
 * to the top after any sort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using CymeVik.Business.App;
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services;
using CymeVik.Business.Subjects;
using CymeVik.Business.Walk;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Net.Messages;
using CymeVik.Core.Value;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Entities.Clinical;

namespace CymeVik.Web.App.Projects.Controls
{
    public partial class DashboardProject : BaseUserControl, IListUserControl
    {
        protected ProjectSiteSummaryListView ProjectSiteSummaryListView;
        protected WorkspaceDescriptiveEntityListView ReportsListView;
        protected EntityNameSecureLink EntityNameSecureLink1;

        protected string ProjectEnrollmentSummary
        {
            get
            {
                // Returns an empty string until DataBind has set TotalRow, for example on a render
                // with no project.
                if (ProjectId == null || TotalRow == null) return "";

                int? maxEnrollment = Dashboard.GetMaxEnrollment(Project);
                string maxEnrollmentString = (maxEnrollment == null) ? "-" : maxEnrollment.ToString();
                string summary = TotalRow.Enrolled + " / " + maxEnrollmentString;

                // calculate percentage
                double? percentage = ((double)TotalRow.Enrolled / maxEnrollment) * 100;
                // The division is lifted over a nullable, so a missing maximum makes the
                // percentage null and it is left out. For example, 30 enrolled of 120 gives "30 /
                // 120 (25%)", while 30 with no maximum gives "30 / -".
                if (percentage != null)
                {
                    summary += " (" + Math.Round((double)percentage) + "%)";
                }
                return summary;
            }
        }

        protected IUserRoleServices RoleServices
        {
            get { return CymeVik.Business.Services.Locator.ServiceLocator<IUserRoleServices>.Instance; }
        }

        protected ProjectSiteSummary TotalRow { get; set; }

		public override void DataBind()
		{
			var session = ContextManager.Current.SessionManager;
			if (ContextManager.Current.CurrentProject != null)
			{
				ReportsListView.DataSource = ReportManager.GetCustomReports(session.AuthorizationContext.UserId, ContextManager.Current.CurrentProject.ProjectId);
			}

			int? projectId = ProjectId;
			if (projectId != null)
			{
				var summaries = ProjectManager.GetProjectSiteSummary(UserId, ProjectId.Value);
				// The total row is kept in TotalRow for the enrollment summary and inserted at
				// index 0 so it renders first.
				TotalRow = summaries.CreateTotalRow(ProjectId.Value, "TOTAL");
				summaries.Insert(0, TotalRow);

				ProjectSiteSummaryListView.DataSource = summaries;
			}

			base.DataBind();
		}

		public string GetRowClass(ProjectSiteSummary summary)
		{
			if (summary.IsTotalRow) return "TotalRow";
			return "";
		}

		protected bool CanSearchForSubject(ProjectSiteSummary item)
		{
			// Checks the three subject roles against the row's own project and site, so the result
			// can differ from row to row.
			bool allowed = Env.AuthorizationContext.HasRole(item.ProjectId, item.SiteId, SystemRole.SubjectAdministration, SystemRole.SubjectManagement, SystemRole.SubjectManagementReader);
			return allowed;
		}

		protected string GetErrorStatus(int quantity)
		{
			// Any positive count gets the error style, and zero gets none.
			return quantity > 0 ? "StatusError" : "";
		}

		protected IEnumerable<ProjectSiteSummary> ProjectSiteSummaryListView_PostSort(IEnumerable<ProjectSiteSummary> enumerable)
		{
			var result = enumerable.ToList();
			// SingleOrDefault throws if more than one total row is present.
			var total = result.Where(s => s.IsTotalRow).SingleOrDefault();
			if (total != null)
			{
				result.Remove(total);
				result.Insert(0, total);
			}
			return result;
		}
	}
}

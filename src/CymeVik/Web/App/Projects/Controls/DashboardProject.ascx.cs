/*
 * Shows a per-site enrollment table for the current project, with a total row held at the top,
 * plus the user's custom reports. DataBind loads the site summaries, builds TotalRow from them and
 * inserts it first. ProjectEnrollmentSummary then reads TotalRow and the limit from
 * Dashboard.GetMaxEnrollment, so it returns an empty string until DataBind has run. After the list
 * view sorts, PostSort moves the total row back to the top.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Security;
using CymeVik.Business.ProjectsNS;
using System.Collections;

namespace CymeVik.Web.App.Projects.Controls
{
    public class DashboardProject : BaseUserControl, IListUserControl
    {
        protected CymeVik.Web.UI.App_Code.ProjectSiteSummaryListView ProjectSiteSummaryListView;
        protected CymeVik.Web.UI.App_Code.WorkspaceDescriptiveEntityListView ReportsListView;
        protected CymeVik.Web.UI.Controls.Buttons.EntityNameSecureLink EntityNameSecureLink1;

        protected String ProjectEnrollmentSummary
        {
            get
            {
                if (ProjectId == null || TotalRow == null) return "";

                int? maxEnrollment = Dashboard.GetMaxEnrollment(Project);

                string maxEnrollmentText = !maxEnrollment.HasValue ? "-" : maxEnrollment.ToString();

                string summary = TotalRow.Enrolled + " / " + maxEnrollmentText;

                // Nullable arithmetic makes pct null when there is no limit, so the percentage is
                // left out; 30 enrolled of 120 gives "30 / 120 (25%)", and 30 enrolled with no
                // limit gives "30 / -".
                var pct = (double?)TotalRow.Enrolled / (double?)maxEnrollment * 100;
                if (pct != null) summary += " (" + Math.Round(pct.Value) + "%)";

                return summary;
            }
        }

        protected ProjectSiteSummary TotalRow { get; set; }

        public override void DataBind()
        {
            if(ContextManager.Current.CurrentProject != null){
              // Reports are loaded only when a current project exists.
              ReportsListView.DataSource = ReportManager.GetCustomReports(CymeVikPrincipal.Current.UserId, ContextManager.Current.CurrentProject.ProjectId);
            }
                      
            if (ProjectId != null)
            {
                List<ProjectSiteSummary> summaryList = ProjectManager.GetProjectSiteSummary(UserId, ProjectId.Value);
                // The total is computed before it is inserted into the list, so it sums only the
                // site rows and never counts itself.
                TotalRow = CreateTotalRow(summaryList, ProjectId.Value, "TOTAL");
                summaryList.Insert(0, TotalRow);

                ProjectSiteSummaryListView.DataSource = summaryList;
            }

            base.DataBind();
        }

        public string GetRowClass(ProjectSiteSummary summary)
        {
            // Lets the markup style the total row apart from the site rows.
            if (summary.IsTotalRow)
            {
                return "TotalRow";
            }
            else
                return "";
        }

        /// <summary>
        /// Determines whether this should display a search link for the provided project and site
        /// </summary>
        protected bool CanSearchForSubject(ProjectSiteSummary item)
        {
            // Shows the link when the user has SubjectManagementReader or SubjectManagement for the row's
            // project and site.
            return CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(true, true, true, CustomerId, null, item.ProjectId, item.SiteId, null, UserPermission.SubjectManagementReader, UserPermission.SubjectManagement);
        }

        /// <summary>
        /// Positive counts such as 2 give the StatusError class; zero gives an empty string.
        /// </summary>
        protected string GetErrorStatus(int quantity)
        {
            if (quantity > 0) return "StatusError";
            else return "";
        }

        protected IEnumerable<ProjectSiteSummary> ProjectSiteSummaryListView_PostSort(IEnumerable<ProjectSiteSummary> enumerable)
        {
            List<ProjectSiteSummary> list = enumerable.ToList();
            // SingleOrDefault throws if more than one total row is present; if there is none, the
            // sorted list is returned in its sorted order.
            ProjectSiteSummary total = list.Where(s => s.IsTotalRow).SingleOrDefault();
            if (total != null)
            {
                list.Remove(total);
                // Sorting would otherwise move the total row in among the sites, so it is put back
                // at index 0.
                list.Insert(0, total);
            }
            return list;
        }

        public static ProjectSiteSummary CreateTotalRow(IEnumerable<ProjectSiteSummary> siteSummaryList, int projectId, string siteName)
        {
            ProjectSiteSummary row = new ProjectSiteSummary();
            row.ProjectId = projectId;
            row.SiteName = siteName;
            row.Initialize();
            row.IsTotalRow = true;

            // Add up all the counts
            row.MaxEnrollment = 0;
            // Each counter is added across every site row; for two sites with 5 and 7 enrolled,
            // the total row shows 12. Fields not summed here keep the values set by Initialize.
            foreach (ProjectSiteSummary siteSummary in siteSummaryList)
            {
                row.Screened                          += siteSummary.Screened;
                row.Enrolled                          += siteSummary.Enrolled;
                row.MaxEnrollment                     += siteSummary.MaxEnrollment;
                row.Unknown                           += siteSummary.Unknown;
                row.Incomplete                        += siteSummary.Incomplete;
                row.Complete                          += siteSummary.Complete;
            }

            return row;
        }
    }
}

/*
 * Binds one enrollment summary per project returned for the current customer and user, setting
 * each summary's enrollment limit before the list view binds.
 */
using CymeVik.Business.Managers;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.App_Code;
using CymeVik.Web.UI.Controls.Buttons;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Security;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Core.Caches;
using System.Web.UI.HtmlControls;
using CymeVik.Common.Core.Enums;
using System.Web.UI.WebControls;
using System.Web.UI;
using CymeVik.Common.Core.Applications;

namespace CymeVik.Web.App.Projects.Controls
{
    public class DashboardAllProjects : BaseUserControl, IListUserControl
    {
        protected CymeVik.Web.UI.App_Code.ProjectEnrollmentSummaryListView ProjectEnrollmentSummaryListView;

        /// <summary>
        /// Datas the bind.
        /// </summary>
        public override void DataBind()
        {
            CymeVikPrincipal principal = CymeVikPrincipal.Current;

            List<ProjectEnrollmentSummary> projectEnrollmentSummaries = ProjectManager.GetProjectEnrollmentSummary(principal.Session.CustomerId, principal.UserId);

            foreach(ProjectEnrollmentSummary projectEnrollmentSummary in projectEnrollmentSummaries)
            {
                // Users holding the first ProjectManagement permission on the project get the
                // project-wide limit from Dashboard.GetMaxEnrollment, which can be null; all other
                // users see the site-level limit already in the summary.
                if (principal.SecurityContext.HasPermissions(null, projectEnrollmentSummary.ProjectId, null, UserRole.ProjectManagement.Permissions.First()))
                {
                    projectEnrollmentSummary.ProjectMaxEnrollment = Dashboard.GetMaxEnrollment(ProjectValueCache.GetValue(projectEnrollmentSummary.ProjectId));
                }
                else
                {
                    projectEnrollmentSummary.ProjectMaxEnrollment = projectEnrollmentSummary.SiteMaxEnrollment;
                }
            }

            ProjectEnrollmentSummaryListView.DataSource = projectEnrollmentSummaries;

            // The data source has to be set before base.DataBind so that the list view binds the
            // updated limits.
            base.DataBind();
        }

        /// <summary>
        /// Returns the StatusError class name for any positive count, so 3 gives "StatusError" and
        /// 0 or a negative number gives an empty string.
        /// </summary>
        protected string GetErrorStatus(int quantity)
        {
            if (quantity > 0) return "StatusError";
            else return "";
        }
    }
}

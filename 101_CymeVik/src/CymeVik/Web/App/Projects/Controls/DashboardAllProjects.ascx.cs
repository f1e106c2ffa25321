/*
 * Dashboard listing enrollment summaries for the projects returned for the current customer and
 * user. DataBind loads the summaries and overwrites each row's project maximum enrollment
 * according to the user's role. It then hands the list to the list view and binds. Helper methods
 * used by the markup decide per row whether subject search is offered and which status marker to
 * emit.
 */
namespace CymeVik.Web.App.Projects.Controls
{
    using System.Collections.Generic;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using CymeVik.Business.ProjectsNS;
    using CymeVik.Business.Services;
    using CymeVik.Common.Core.Utils;
    using CymeVik.Web.App.Data;
    using CymeVik.Web.UI.Controls.Buttons;
    using CymeVik.Web.UI.Controls.EntityDescription;
    using CymeVik.Web.UI.Controls.Messages;
    using CymeVik.Web.UI.Controls.Validators;
    using CymeVik.Web.UI.Core.UserControls;
    using Telerik.Web.UI;
    using CymeVik.Core.Caches;
    using CymeVik.Core.Value;
    using CymeVik.Data.Xsd;
    using CymeVik.Web.UI.Core;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Common.Core.Security;

    public class DashboardAllProjects : BaseUserControl, IListUserControl
    {
        protected CymeVik.Web.UI.App_Code.ProjectEnrollmentSummaryListView ProjectEnrollmentSummaryListView;

        protected IUserRoleServices RoleServices
        {
            get
            {
                return Locator.ServiceLocator<IUserRoleServices>.Instance;
            }
        }

        /// <summary>
        /// Project managers see the project-level ceiling from Dashboard.GetMaxEnrollment. Everyone
        /// else gets the site ceiling copied into the project field, so each user sees the limit at
        /// their own level.
        /// </summary>
        public override void DataBind()
        {
            List<ProjectEnrollmentSummary> items = ProjectManager.GetProjectEnrollmentSummary(Env.CustomerId, Env.UserId);

            foreach (ProjectEnrollmentSummary item in items)
            {
                bool isAdmin = Env.AuthorizationContext.HasRole(item.ProjectId, null, SystemRole.ProjectManagement);
                if (isAdmin)
                {
                    ProjectValue project = ProjectValueCache.GetValue(item.ProjectId);
                    item.ProjectMaxEnrollment = Dashboard.GetMaxEnrollment(project);
                }
                else
                {
                    item.ProjectMaxEnrollment = item.SiteMaxEnrollment;
                }
            }
            ProjectEnrollmentSummaryListView.DataSource = items;
            // The data source has to be assigned before base.DataBind runs the binding.
            base.DataBind();
        }

        protected bool CanSearchForSubject(ProjectSiteSummary item)
        {
            // Checks the user's roles for this row's project and site against the subject
            // administration, management and management-reader roles.
            return Env.AuthorizationContext.HasRole(item.ProjectId, item.SiteId, SystemRole.SubjectAdministration, SystemRole.SubjectManagement, SystemRole.SubjectManagementReader);
        }

        protected string GetErrorStatus(int quantity)
        {
            // Any positive quantity yields the StatusError marker; zero or a negative quantity
            // yields an empty string.
            return quantity > 0 ? "StatusError" : "";
        }
    }
}

/*
 * Project dashboard control whose shown logic works out the enrollment ceiling to display for a
 * project; the all-projects dashboard calls it for each project the user manages.
 */
namespace CymeVik.Web.App.Projects.Controls
{
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using CymeVik.Business.ProjectsNS;
    using CymeVik.Business.Services;
    using CymeVik.Web.App.Data;
    using CymeVik.Web.UI.Controls.Messages;
    using CymeVik.Web.UI.Controls.Validators;
    using CymeVik.Web.UI.Core.UserControls;
    using CymeVik.Core.Caches;
    using CymeVik.Core.Value;
    using CymeVik.Web.UI.Core;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Common.Core.Security;
    using CymeVik.Common.Core.Extensions;

    public class Dashboard : BaseUserControl, IListUserControl
    {
        protected CymeVik.Web.UI.Controls.EntityDescriptionPanel EntityDescriptionPanel1;

        /// <summary>
        /// Customers with a license get the project's own MaxEnrollment, which may be null. Without
        /// a customer license, only project-management users get a value, and it falls back to the
        /// license's subject count: MaxEnrollment null and NumberOfSubjects 100 gives 100. Other
        /// users get null.
        /// </summary>
        public static int? GetMaxEnrollment(ProjectValue project)
        {
            int? enrollment = null;
            CustomerValue customer = CustomerCache.GetValue(Env.CustomerId);
            if (customer.CustomerLicense != null)
            {
                enrollment = project.MaxEnrollment;
            }
            else
            {
                bool isAdmin = Env.AuthorizationContext.HasRole(project.ProjectId, null, SystemRole.ProjectManagement);
                if(isAdmin)
                {
                    enrollment = project.MaxEnrollment ?? project.CymeVikLicense.NumberOfSubjects;
                }
            }
            return enrollment;
        }
    }
}

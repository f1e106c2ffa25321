using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CymeVik.Business.Config;
using CymeVik.Business.Managers;
using CymeVik.Business.Security;
using CymeVik.Business.Subjects;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.Customers;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Caches;
using CymeVik.Core.Value;
using CymeVik.Data.Core;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.UserControls;
using CymeVik.Web.UI.Security;
using CymeVik.Business.ProjectsNS;
using CymeVik.Web.UI.Utils;
using CymeVik.Common.Core.Encryption;
using CymeVik.Common.Core.License;
using ProjectValue = CymeVik.Core.Value.ProjectValue;

namespace CymeVik.Web.App.Projects.Controls
{
    public class Dashboard : BaseUserControl, IListUserControl
    {
        protected CymeVik.Web.UI.Controls.EntityDescriptionPanel EntityDescriptionPanel1;

        /// <summary>
        /// Returns the enrollment limit to show, or null when there is none. With a customer
        /// license this is the project's MaxEnrollment. Otherwise only users with
        /// ProjectManagement on the project get a value. Everyone else gets null.
        /// </summary>
        public static int? GetMaxEnrollment(ProjectValue project)
        {
            int? count = null;

            CymeVikPrincipal principal = CymeVikPrincipal.Current;

            CustomerValue customer = CustomerCache.GetValue(principal.Session.CustomerId);

            if (customer.CustomerLicense != null)
            {
                count = project.MaxEnrollment;
            }
            else
            {
                UserSecurityContext userSecurityContext = principal.SecurityContext;

                if (userSecurityContext.HasPermissions(principal.Session.CustomerId, project.ProjectId, null, UserPermission.ProjectManagement))
                {
                    CymeVikLicense license = project.CymeVikLicense;
                    // Falls back to the license's subject count. For example, no MaxEnrollment and
                    // a license of 200 gives 200. No license gives null.
                    count = project.MaxEnrollment ?? license?.NumberOfSubjects;
                }
            }

            return count;
        }

        /// <summary>
        /// Encrypts the model parameter.
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        protected string EncryptModelParameter(String parameterName, String value)
        {
            // When EncryptParameters is off, the value is returned unchanged. The salt is chosen
            // by parameter name.
            if (ApplicationContext.CymeVikSettings.EncryptParameters)
            {
                return EncryptionUtils.EncryptModelParameter(EncryptedValueWhiteList.GetSalt(parameterName), value, null);
            }
            else
            {
                return value;
            }
        }
    }
}

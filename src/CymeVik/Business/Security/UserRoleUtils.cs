/*
 * Decides, from cached customer and project settings, whether a user's role assignments let them
 * see or edit subject names. Both methods scan the assignments for one with a matching customer
 * and both a project and a site, then read that project's cached IsSubjectNameShown flag. The
 * first such project returns true.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using System.Collections.Generic;

namespace CymeVik.Business.Security
{
    public static class UserRoleUtils
    {
        public static bool ShowNameForSubjectsNotInProject(int customerId, IList<UserRoleAssignment> roles)
        {
            //If the customer has a preference to hide inaccessible variables, return false
            if (ServiceLocator<ICacheServices>.Instance.GetCustomerValue(customerId).HideInaccessibleUniversalVariables)
            {
                return false;
            }

            foreach (UserRoleAssignment assignment in roles)
            {
                // Assignments with no CustomerId are skipped, so a customer-less assignment never
                // grants this.
                if (assignment.CustomerId.HasValue && assignment.CustomerId.Value == customerId)
                {
                    if (assignment.ProjectId.HasValue && assignment.SiteId.HasValue)
                    {
                        if (ServiceLocator<ICacheServices>.Instance.GetProjectValue(assignment.ProjectId.Value).IsSubjectNameShown)
                        {
                            return true;
                        }
                    }
                }
            }
            // An empty roles list, or no qualifying assignment, yields false.
            return false;
        }

        public static bool CanEditSubjectName(int customerId, IList<UserRoleAssignment> roles)
        {
            foreach (UserRoleAssignment assignment in roles)
            {
                if (assignment.CustomerId.HasValue && assignment.CustomerId.Value == customerId)
                {
                    // This check ignores the customer's hide preference and also requires the
                    // SubjectManagement role.
                    if (assignment.ProjectId.HasValue && assignment.SiteId.HasValue && assignment.Role == CymeVik.Common.Core.Enums.UserRole.SubjectManagement)
                    {
                        if (ServiceLocator<ICacheServices>.Instance.GetProjectValue(assignment.ProjectId.Value).IsSubjectNameShown)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}

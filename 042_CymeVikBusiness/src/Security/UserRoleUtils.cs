/*
 * Decides from a user's role assignments whether subject names may be shown or edited, using
 * cached customer and project settings from the service locator. Only assignments carrying both a
 * project and a site count, and the first qualifying project with subject names shown makes the
 * answer true.
 */
using System.Collections.Generic;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Entities;
using CymeVik.Core.Value;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Security
{
  public static class UserRoleUtils
  {
    public static bool ShowNameForSubjectsNotInProject(int customerId, IList<UserRoleAssignment> roles)
    {
      // The customer-level setting overrides every role: when it is set, the answer is false
      // without looking at the roles.
      bool isHideEnabled = ServiceLocator<ICacheServices>.Instance.GetCustomerValue(customerId).HideInaccessibleUniversalVariables;
      if (isHideEnabled)
        return false;

      foreach (UserRoleAssignment role in roles)
      {
        if (!role.ProjectId.HasValue || !role.SiteId.HasValue) continue;
        ProjectValue projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(role.ProjectId.Value);
        if (projectValue.IsSubjectNameShown)
          return true;
      }
      return false;
    }

    public static bool CanEditSubjectName(IList<UserRoleAssignment> roles)
    {
      foreach (UserRoleAssignment role in roles)
      {
        if (!role.ProjectId.HasValue || !role.SiteId.HasValue || role.Role != UserRole.ReadUpdateUserSite) continue;
        ProjectValue projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(role.ProjectId.Value);
        if (projectValue.IsSubjectNameShown)
          return true;
      }
      return false;
    }
  }
}

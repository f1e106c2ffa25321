/*
 * Checks that the current user may work with variables. For a project, any project-level access is
 * enough; with no project, the caller needs DefineSubjects on the customer. A failed check throws
 * WebApiException naming the role that was required.
 */
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi.Variables
{
    public static class VariableSecurity
    {
        public static void Verify(int customerId, int? projectId)
        {
            if (projectId.HasValue)
            {
                if (!CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(true, true, false, customerId,
                    projectId: projectId.Value, permissions: UserPermission.AnyProjectAccess))
                    throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError(new[] { UserRole.AnyProjectRole }));
            }
            else
            {
                if (!CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(true, false, false, customerId,
                    permissions: UserPermission.DefineSubjects))
                    throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError(new[] { UserRole.SystemSetup }));
            }
        }
    }
}

/*
 * Web API endpoints that read, replace and delete a user's system-level role assignments, with no
 * customer or project in the routes. Writes pass the caller's id from CymeVikPrincipal to the
 * authorization service as the actor. Patch then clears the user's entry in the web API login
 * result cache, rather than calling the authentication service as the customer and project
 * controllers do.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Authorizations
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Web.Http;
    using CymeVik.Business.Services;
    using CymeVik.Business.Services.Locator;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Common.Core.Errors;
    using CymeVik.Common.Core.Security;
    using CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations;
    using CymeVik.Web.Services.Core;
    using CymeVik.Web.UI.Core;
    using CymeVik.Web.UI.Security;

    public class SystemAuthorizationsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.SystemSetup)]
        [Route("users/{userId:int}/authorizations/")]
        public void Delete(int userId)
        {
            var currentUserId = CymeVikPrincipal.Current.UserId;

            ServiceLocator<IAuthorizationServices>.Instance.Delete(currentUserId, userId);
        }

        [CymeVikAuthorize(UserPermission.AdministratorGlobalView, UserPermission.SystemSetup)]
        [Route("users/{userId:int}/authorizations/")]
        public IEnumerable<RoleAuthorizationGetModel> Get(int userId)
        {
            var assignments = ServiceLocator<IAuthorizationServices>.Instance.GetSystemAuthorizations(userId);

            return assignments
                .Select(a =>
                {
                    return new RoleAuthorizationGetModel(a);
                });
        }

        [CymeVikAuthorize(UserPermission.SystemSetup)]
        [Route("users/{userId:int}/authorizations/")]
        public void Patch(int userId, IEnumerable<RoleAuthorizationPatchModel> models)
        {
            // A single role whose system definition is not of the System type rejects the request
            // before any update.
            if (models.Any(m => UserRole.GetSystemRole(m.Role).RoleType != RoleType.System))
            {
                throw new WebApiException(ErrorDefinition.General.UnexpectedError.ToError("Cannot call this Patch method for non-System level roles"));
            }

            var currentUserId = CymeVikPrincipal.Current.UserId;

            // ToBusinessObject is called without customer or project arguments, matching routes
            // that carry neither.
            var assignmentsForUpdate = models
                .Select(a => a.ToBusinessObject());

            ServiceLocator<IAuthorizationServices>.Instance.UpdateAuthorizations(currentUserId, userId, assignmentsForUpdate);

            CymeVikWebApiCache.Instance.ClearLoginResultCache(userId);
        }
    }
}

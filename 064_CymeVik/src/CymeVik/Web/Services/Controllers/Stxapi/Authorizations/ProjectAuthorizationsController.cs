/*
 * Web API endpoints that read, replace and delete a user's project-level role assignments, with
 * Site roles handled alongside Project roles. Reads come from the authorization service and are
 * mapped lazily. Assignments whose RoleType is not Project become SiteAuthorizationGetModel, and
 * the rest become RoleAuthorizationGetModel. GetList narrows the user's full list by route
 * customer and by what the caller may administer. Writes record the caller's id as the actor, and
 * Patch clears the target user's authentication cache afterwards.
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
    using CymeVik.Web.UI.Security;

    public class ProjectAuthorizationsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.Administrator, UserPermission.Authorizations)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/users/{userId:int}/authorizations/")]
        public void Delete(int customerId, int projectId, int userId)
        {
            var currentUserId = CymeVikPrincipal.Current.UserId;

            // Passing projectId limits the deletion to this project, whereas the customer
            // controller passes null here.
            ServiceLocator<IAuthorizationServices>.Instance.Delete(currentUserId, userId, customerId, projectId);
        }

        [CymeVikAuthorize(UserPermission.AdministratorGlobalView, UserPermission.Administrator, UserPermission.Authorizations)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/users/{userId:int}/authorizations/")]
        public IEnumerable<RoleAuthorizationGetModel> Get(int customerId, int projectId, int userId)
        {
            var assignments = ServiceLocator<IAuthorizationServices>.Instance.GetProjectAuthorizations(userId, customerId, projectId);

            return assignments
                .Select(v =>
                {
                    // The cast gives both branches of the conditional the base type, so the
                    // sequence stays IEnumerable<RoleAuthorizationGetModel> while still carrying
                    // site models.
                    return v.RoleType != RoleType.Project
                        ? (RoleAuthorizationGetModel)new SiteAuthorizationGetModel(v)
                        : new RoleAuthorizationGetModel(v);
                });
        }

        /// <summary>
        /// Two routes reach this action. On the one without a customerId segment, the parameter
        /// keeps its null default and no customer filter applies.
        /// </summary>
        [CymeVikAuthorize(UserPermission.AdministratorGlobalView, UserPermission.Administrator, UserPermission.Authorizations, RequireCustomer = false, RequireProject = false)]
        [Route("customers/projects/users/{userId:int}/authorizations/")]
        [Route("customers/{customerId:int}/projects/users/{userId:int}/authorizations/")]
        public IEnumerable<RoleAuthorizationGetModel> GetList(int userId, int? customerId = null)
        {
            var securityContext = CymeVikPrincipal.Current.SecurityContext;

            var assignments = ServiceLocator<IAuthorizationServices>.Instance.GetProjectAuthorizationsList(userId);

            if (securityContext.UserId != userId)
            {
                // For another user, an assignment is kept only if it matches the route customer
                // when one is given. The caller must also have Administrator on that assignment's
                // customer and project, or Authorizations on its customer. These permission checks
                // run per assignment when the result is enumerated.
                assignments = assignments.Where(a => (!customerId.HasValue || a.CustomerId == customerId) && (securityContext.HasPermissions(a.CustomerId, a.ProjectId, null, UserPermission.Administrator) || securityContext.HasPermissions(a.CustomerId, null, null, UserPermission.Authorizations)));
            }
            else
            {
                // The route's customerId, when given, limits the list to that customer for
                // callers viewing themselves as well as for other users.
                if (customerId.HasValue)
                {
                    assignments = assignments.Where(a => a.CustomerId == customerId);
                }
            }

            return assignments
                .Select(v =>
                {
                    return v.RoleType != RoleType.Project
                        ? (RoleAuthorizationGetModel)new SiteAuthorizationGetModel(v)
                        : new RoleAuthorizationGetModel(v);
                });
        }
        [CymeVikAuthorize(UserPermission.Administrator, UserPermission.Authorizations)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/users/{userId:int}/authorizations/")]
        public void Patch(int customerId, int projectId, int userId, IEnumerable<SiteAuthorizationPatchModel> model)
        {
            var currentUserId = CymeVikPrincipal.Current.UserId;

            // The projection is lazy, so ToBusinessObject runs once for the role-type check below
            // and again when UpdateAuthorizations enumerates the sequence.
            var assignmentsForUpdate = model
                .Select(v => v.ToBusinessObject(customerId, projectId));

            // The check reads RoleType from the converted objects, so it has to follow the
            // projection. Any role other than Project or Site rejects the whole request before the
            // update.
            if (assignmentsForUpdate.Any(a => a.RoleType != RoleType.Project && a.RoleType != RoleType.Site))
            {
                throw new WebApiException(ErrorDefinition.General.UnexpectedError.ToError("Cannot call this Patch method for non-Project level roles"));
            }

            ServiceLocator<IAuthorizationServices>.Instance.UpdateAuthorizations(currentUserId, userId, assignmentsForUpdate);

            //Clear the current authentication cache for the user since the changes could impact who can log in now... 
            //If this user is currently logged in, this will fire an event to log them out (on next web action they make). 
            ServiceLocator<IAuthenticationServices>.Instance.ClearAuthenticationCache(userId);
        }
    }
}

/*
 * Web API endpoints that read, replace and delete a user's customer-level role assignments. Each
 * action takes the customer and user from the route and hands the work to the authorization
 * service instance from the locator. Returned assignments are mapped to RoleAuthorizationGetModel
 * lazily, so the models are built only when the response is enumerated. Writes record the calling
 * user's id from CymeVikPrincipal as the actor, and Patch clears the target user's authentication
 * cache after updating.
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

    public class CustomerAuthorizationsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.Customer, UserPermission.SystemSetup)]
        [Route("customers/{customerId:int}/users/{userId:int}/authorizations/")]
        public void Delete(int customerId, int userId)
        {
            var currentUserId = CymeVikPrincipal.Current.UserId;

            // The null final argument leaves out a project, unlike the project controller, which
            // passes its projectId in this position.
            ServiceLocator<IAuthorizationServices>.Instance.Delete(currentUserId, userId, customerId, null);
        }

        [CymeVikAuthorize(UserPermission.AdministratorGlobalView, UserPermission.Customer, UserPermission.SystemSetup)]
        [Route("customers/{customerId:int}/users/{userId:int}/authorizations/")]
        public IEnumerable<RoleAuthorizationGetModel> Get(int customerId, int userId)
        {
            var assignments = ServiceLocator<IAuthorizationServices>.Instance.GetCustomerAuthorizations(userId, customerId);

            return assignments
                .Select(a =>
                {
                    return new RoleAuthorizationGetModel(a);
                });
        }

        [CymeVikAuthorize(UserPermission.AdministratorGlobalView, UserPermission.Customer, UserPermission.SystemSetup, RequireCustomer = false)]
        [Route("customers/users/{userId:int}/authorizations/")]
        public IEnumerable<RoleAuthorizationGetModel> GetList(int userId)
        {
            var securityContext = CymeVikPrincipal.Current.SecurityContext;

            var assignments = ServiceLocator<IAuthorizationServices>.Instance.GetCustomerAuthorizationsList(userId);

            // Callers looking at their own list get it unfiltered. For another user, a caller whom
            // HasPermissions with all-null scope arguments denies SystemSetup sees only customers
            // where they hold a SystemSetup role assignment. For example, a caller with that role
            // on customer 5 alone gets only the user's customer 5 entries.
            if (securityContext.UserId != userId)
            {
                if (!securityContext.HasPermissions(null, null, null, UserPermission.SystemSetup))
                {
                    var systemSetupAssignments = securityContext.RoleAssignments.Where(r => r.Role == UserRole.SystemSetup);

                    assignments = assignments.Where(a => systemSetupAssignments.Any(s => s.CustomerId == a.CustomerId));
                }
            }

            return assignments
                .Select(a =>
                {
                    return new RoleAuthorizationGetModel(a);
                });
        }

        [CymeVikAuthorize(UserPermission.Customer, UserPermission.SystemSetup)]
        [Route("customers/{customerId:int}/users/{userId:int}/authorizations/")]
        public void Patch(int customerId, int userId, IEnumerable<RoleAuthorizationPatchModel> models)
        {
            // A single role outside the Customer role type rejects the whole request before
            // anything is updated. An empty list passes this check and reaches
            // UpdateAuthorizations with no assignments.
            if (models.Any(m => UserRole.GetSystemRole(m.Role).RoleType != RoleType.Customer))
            {
                throw new WebApiException(ErrorDefinition.General.UnexpectedError.ToError("Cannot call this Patch method for non-Customer roles"));
            }

            var currentUserId = CymeVikPrincipal.Current.UserId;

            // Each model is scoped to the route's customerId. The projection is lazy and runs when
            // UpdateAuthorizations enumerates it.
            var assignmentsForUpdate = models.Select(a => a.ToBusinessObject(customerId));

            ServiceLocator<IAuthorizationServices>.Instance.UpdateAuthorizations(currentUserId, userId, assignmentsForUpdate);

            //Clear the current authentication cache for the user since the changes could impact who can log in now... 
            //If this user is currently logged in, this will fire an event to log them out (on next web action they make). 
            ServiceLocator<IAuthenticationServices>.Instance.ClearAuthenticationCache(userId);
        }
    }
}

/*
 * Exposes Web API endpoints for reading, listing, creating, updating and deleting user accounts
 * under customer, project and portal routes, with roles checked by CymeVikAuthorize on each
 * action. Every action resolves its services through ServiceLocator, turns an AccountModel into a
 * business object, and calls the service with the current principal's UserId as the acting user.
 * Responses carry the new or updated entity's id and LastUpdateDate, read from that same business
 * object after the service call. The portal account POST is the one action marked Secure = false,
 * and the portal's own settings decide whether it may create an account. Patch applies an unlock
 * and a password change, then returns the account by calling this controller's Get.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Models;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Security;
using UserRole = CymeVik.Common.Core.Enums.UserRole;

namespace CymeVik.Web.Services.Controllers
{
    public class AccountsController : ApiController
    {
        [Route("customers/{customerId:int}/accounts/{userId:int}")]
        [CymeVikAuthorize(UserRole.CustomerAdmin, UserRole.Admin)]
        public void Delete(int customerId, int userId)
        {
            // Only userId reaches the service, and customerId does not take part in the delete.
            ServiceLocator<IUserServices>.Instance.Delete(userId);
        }

        [Route("customers/{customerId:int}/accounts/{userId:int}")]
        [CymeVikAuthorize(UserRole.WebservicesUser, UserRole.CustomerAdmin, UserRole.Admin)]
        public AccountModel Get(int customerId, int userId)
        {
            var user = ServiceLocator<IUserServices>.Instance.Get(userId);

            return new AccountModel(user);
        }

        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/accounts/{userId:int}")]
        [CymeVikAuthorize(UserRole.WebservicesUser)]
        public AccountModel Get(int customerId, int projectId, int portalId, int userId)
        {
            // projectId and portalId play no part in the lookup, so this gives the same result as
            // the customer-level Get for the same userId.
            var user = ServiceLocator<IUserServices>.Instance.Get(userId);

            return new AccountModel(user);
        }

        [Route("accounts")]
        [CymeVikAuthorize(UserRole.Admin)]
        public IEnumerable<AccountModel> GetList()
        {
            // The GetList overloads differ only in which filters they fill: here both customer and
            // project are null, and the user type is always CustomerAdmin.
            var users = ServiceLocator<IUserServices>.Instance.GetUsers(null, null, UserType.CustomerAdmin);

            // Select is deferred, so AccountModel objects are built only when the result is
            // enumerated.
            return users.Select(v => new AccountModel(v));
        }

        
        [Route("customers/{customerId:int}/accounts/")]
        [CymeVikAuthorize(UserRole.CustomerAdmin, UserRole.Admin)]
        public IEnumerable<AccountModel> GetList(int customerId)
        {
            var users = ServiceLocator<IUserServices>.Instance.GetUsers(customerId, null, UserType.CustomerAdmin);

            return users.Select(v => new AccountModel(v));
        }

        [Route("customers/{customerId:int}/projects/{projectId:int}/accounts/")]
        [CymeVikAuthorize(UserRole.ProjectEditor, UserRole.CustomerAdmin, UserRole.Admin)]
        public IEnumerable<AccountModel> GetList(int customerId, int projectId)
        {
            var users = ServiceLocator<IUserServices>.Instance.GetUsers(customerId, projectId, UserType.CustomerAdmin);

            return users.Select(v => new AccountModel(v));
        }

        [Route("customers/{customerId:int}/accounts")]
        [CymeVikAuthorize(UserRole.CustomerAdmin, UserRole.Admin)]
        public NewEntityModel Post(int customerId, AccountModel account)
        {   
            // The route's customerId replaces any value in the body, and it must be set before
            // conversion so the business object carries it.
            account.CustomerId = customerId;
            var accountBO = account.ToBusinessObject();

            var userServices = ServiceLocator<IUserServices>.Instance;
            userServices.Update(CymeVikPrincipal.Current.UserId, accountBO);
            
            // UserId and LastUpdateDate are read from accountBO after Update, so the response gets
            // whatever values Update left on it.
            return new NewEntityModel(accountBO.UserId, accountBO.LastUpdateDate);
        }

        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/accounts/")]
        [CymeVikAuthorize(Secure = false)]
        public NewEntityModel Post(int customerId, int projectId, int portalId, AccountModel account)
        {
            var portal = CymeVikWebApiCache.Instance.GetPortal(portalId);
            // Self-registration needs AllowRegistration to be true and AllowAnonymousDataEntry to
            // be false; a portal with both flags true is still rejected.
            if (!portal.AllowRegistration || portal.AllowAnonymousDataEntry)
            {
                throw new WebApiException(ErrorDefinition.Legacy.PortalAccountCreationNotAllowed.ToError());
            }

            // The project comes from portal.ProjectId, not from the route's projectId.
            var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(portal.ProjectId);
            var subject = ServiceLocator<ISubjectServices>.Instance.CreateWithDefaultUser(customerId);
            // Names are copied only when the project shows subject names; otherwise the subject
            // keeps whatever CreateWithDefaultUser gave it.
            if (project.IsSubjectNameShown)
            {
                subject.FirstName = account.FirstName;
                subject.MiddleInitial = account.MiddleInitial;
                subject.LastName = account.LastName;
            }
            subject.User.Username = account.Username;
            subject.User.EmailAddress = account.EmailAddress;
            subject.User.SetAndHashPassword(account.Password);

            // The screening or enrollment check runs after the subject is built but before
            // UpdateSubjectAndAddToProject, and a non-null error stops the request there.
            var error = ServiceLocator<IProjectServices>.Instance.CanScreenOrEnrollSubject(project.ProjectId, portal.SiteId, project.AreSubjectsScreened, false);
            if (error != null)
            {
                throw new WebApiException(error);
            }

            ServiceLocator<ISubjectServices>.Instance.UpdateSubjectAndAddToProject(portal, subject, project);
            // LastUpdateDate is nullable here, and .Value throws if the update left it unset.
            return new NewEntityModel(subject.User.UserId, subject.User.LastUpdateDate.Value);
        }

        [Route("customers/{customerId:int}/accounts/{userId:int}")]
        [CymeVikAuthorize(UserRole.WebservicesUser, UserRole.CustomerAdmin, UserRole.Admin)]
        public AccountModel Patch(int customerId, int userId, AccountPatchModel patchModel)
        {
            var userServices = ServiceLocator<IUserServices>.Instance;
            // Only an explicit Locked = false unlocks the account; a null or true value does
            // nothing.
            if (patchModel.Locked.HasValue && !patchModel.Locked.Value)
            {
                userServices.UnlockAccount(userId);
            }

            // The password branch runs only when NewPassword is non-empty, so an OldPassword sent
            // alone is ignored.
            if (!string.IsNullOrEmpty(patchModel.NewPassword))
            {
                IList<CymeVikError> errors;

                var loggedInUserId = CymeVikPrincipal.Current.UserId;
                var forOwnAccount = loggedInUserId == userId; 
                if (forOwnAccount)
                {
                    // The three-argument ChangePassword is given the old password, which the user
                    // must supply to change their own password.
                    errors = userServices.ChangePassword(userId, patchModel.OldPassword, patchModel.NewPassword);
                }
                else
                {
                    // The old password is required for changing a password for a different account UNLESS the authenticated user
                    // is a customer or system administrator.        
                    var allowedUserRoles = new[] { UserRole.CustomerAdmin, UserRole.Admin };
                    // The check is scoped to the route's customerId, so admin rights for some
                    // other customer do not count.
                    var hasAllowedUserRole = CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(false, false, customerId, null, null, null, null, allowedUserRoles);
                    if (!hasAllowedUserRole)
                    {
                        throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError(allowedUserRoles));
                    }

                    // This overload takes the acting user and the target user, and it needs no old
                    // password.
                    errors = ServiceLocator<IUserServices>.Instance.ChangePassword(loggedInUserId, userId, patchModel.NewPassword);
                }

                // Validation errors from either path are thrown together as a single
                // WebApiException.
                if (errors.Count > 0)
                {
                    throw new WebApiException(errors);
                }
            }

            // Reloads the account through Get, so the response shows the state after the unlock
            // and the password change.
            return Get(customerId, userId);
        }

        [Route("customers/{customerId:int}/accounts/{userId:int}")]
        [CymeVikAuthorize(UserRole.WebservicesUser, UserRole.CustomerAdmin, UserRole.Admin)]
        public UpdatedEntityModel Put(int customerId, int userId, AccountModel account)
        {
            // Route values replace the body's customer and user ids, so the body cannot point the
            // update at another record.
            account.CustomerId = customerId;
            account.Id = userId;
            var accountBO = account.ToBusinessObject();

            var principal = CymeVikPrincipal.Current;
            var userServices = ServiceLocator<IUserServices>.Instance;
            userServices.Update(principal.UserId, accountBO);

            var updatedEntityModel = new UpdatedEntityModel(accountBO.LastUpdateDate);

            // If we have the same user, need to update the security context
            var updatingUser = userId == principal.UserId;
            // When users edit themselves, Username and AbVersion are copied onto the current
            // principal's security context so it matches the saved account.
            if (updatingUser)
            {
                var context  = principal.SecurityContext;
                context.Username = account.Username;
                context.AbVersion = account.AbVersion;
            }

            return updatedEntityModel;
        }

        [Route("customers/{customerId:int}/projects/{projectId:int}/portals/{portalId:int}/accounts/{userId:int}")]
        [CymeVikAuthorize(UserRole.WebservicesUser)]
        public UpdatedEntityModel Put(int customerId, int projectId, int portalId, int userId, AccountModel account)
        {
            account.CustomerId = customerId;
            account.Id = userId;
            // This overload passes projectId into the conversion, while portalId plays no part.
            var accountBO = account.ToBusinessObject(projectId);

            var userServices = ServiceLocator<IUserServices>.Instance;
            userServices.Update(CymeVikPrincipal.Current.UserId, accountBO);

            return new UpdatedEntityModel(accountBO.LastUpdateDate);
        }
    }
}

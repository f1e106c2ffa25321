/*
 * Changes the signed-in user's selected customer. It checks that the caller holds
 * ChangeSelectedSite for the requested customer, updates the in-memory session, then persists the
 * choice through the user services.
 */
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    /// <summary>
    ///     Used to update the Session.CustomerId.
    /// </summary>
    public class UserSelectedCustomerController : ApiController
    {
        /// <summary>
        ///     PUT: users/{userId}/selectedCustomer
        /// </summary>
        [CymeVikAuthorize(UserPermission.ChangeSelectedSite)]
        [Route("users/{userId:int}/selectedCustomer")]
        public void Put(int userId, UserSelectedCustomerModel model)
        {
            var principal = CymeVikPrincipal.Current;
            var requiredPermissions = new[] { UserPermission.ChangeSelectedSite };
            // This check is scoped to model.Id as the customer, so the permission must hold for
            // the customer being selected; otherwise NotAuthorizedException lists the permission.
            if (!principal.SecurityContext.HasPermissions(model.Id, null, null, requiredPermissions))
            {
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), permissions: requiredPermissions);
            }

            // The choice is stored under the session's UserId and SessionId, not the route's
            // userId, and the in-memory session is updated first.
            var session = principal.Session;
            session.CustomerId = model.Id;
            ServiceLocator<IUserServices>.Instance.SetSelectedCustomer(session.UserId, session.SessionId, model.Id);
        }
    }
}

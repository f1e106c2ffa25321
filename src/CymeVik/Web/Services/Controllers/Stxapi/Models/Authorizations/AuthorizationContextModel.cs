/*
 * Describes the authorization context of a signed-in session: the session, customer, portal,
 * project, subject and user ids, together with the user's role assignments. The parameterless
 * constructor leaves every value at its default. The other constructor builds everything from a
 * login result, a session and role assignments.
 */
using System.Collections.Generic;
using System.Linq;


using BusinessCustomer = CymeVik.Business.Customers.Customer;
using BusinessPortal = CymeVik.Business.Portals.Portal;
using CymeVik.Common.Core.Security;
using CymeVik.Web.Services.Models;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations
{
    public class AuthorizationContextModel
    {
        public int SessionId { get; set; }

        public int CustomerId { get; set; }

        public int? PortalId { get; set; }

        public int? AuthorizedProjectId { get; set; }

        public int? SubjectId { get; set; }

        public int UserId { get; set; }

        public IList<UserRoleAssignmentModel> Roles { get; set; }

        public AuthorizationContextModel()
        {
        }

        /// <summary>
        /// Roles is filled from userRoleAssignments; every other value comes from the session
        /// except SubjectId, which comes from the login result.
        /// </summary>
        public AuthorizationContextModel(LoginResult result, Session session, IEnumerable<UserRoleAssignment> userRoleAssignments)
        {
            SessionId = session.SessionId;
            CustomerId = session.CustomerId;
            AuthorizedProjectId = session.AuthorizedProjectId;
            PortalId = session.PortalId;
            UserId = session.UserId;
            SubjectId = result.UsersSubjectId;
            // ToList enumerates the role assignments once, here, so the model holds its own list
            // of UserRoleAssignmentModel objects.
            Roles = userRoleAssignments.Select(v => new UserRoleAssignmentModel(v)).ToList();
        }
    }
}

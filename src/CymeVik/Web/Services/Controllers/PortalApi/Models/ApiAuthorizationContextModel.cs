/*
 * Gathers, from a login result and its session, the ids a portal caller is authorized under:
 * session, customer, portal, authorized project and user, plus the subject id from the login
 * result and the user's role assignments turned into models. The parameterless constructor leaves
 * every value at its default, with Roles null.
 */
using CymeVik.Business.Portals;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Security;
using CymeVik.Web.Services.Models;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiAuthorizationContextModel
    {
        public int SessionId { get; set; }
        public int CustomerId { get; set; }
        public int? PortalId { get; set; }
        public int? ProjectId { get; set; }
        public int? SubjectId { get; set; }
        public int UserId { get; set; }
        public IList<UserRoleAssignmentModel> Roles { get; set; }

        public ApiAuthorizationContextModel() { }

        public ApiAuthorizationContextModel(LoginResult result, Session session, IEnumerable<UserRoleAssignment> userRoleAssignments) {
            this.SessionId = session.SessionId;
            this.CustomerId = session.CustomerId;
            this.PortalId = session.PortalId;
            this.ProjectId = session.AuthorizedProjectId;
            this.UserId = session.UserId;
            this.SubjectId = result.UsersSubjectId;
            // ToList copies the roles when the model is built, so later changes to the source
            // sequence do not show here.
            this.Roles = userRoleAssignments.Select(v => new UserRoleAssignmentModel(v)).ToList();
        }
    }
}

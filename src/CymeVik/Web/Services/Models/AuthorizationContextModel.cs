/*
 * Captures who is authorized and in what scope after a login. Customer, portal, project, user and
 * session ids come from the `Session`, and the subject id comes from the `LoginResult`. Each
 * supplied role assignment becomes a `UserRoleAssignmentModel`.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Common.Core.Security;

namespace CymeVik.Web.Services.Models
{
  public class AuthorizationContextModel
  {
    #region Public Properties

    public int SessionId { get; set; }
    public int CustomerId { get; set; }
    public int? PortalId { get; set; }
    public int? ProjectId { get; set; }
    public int? SubjectId { get; set; }
    public int UserId { get; set; }
    public IList<UserRoleAssignmentModel> Roles { get; set; }

    #endregion

    #region Constructors

    /// <summary>
    /// With this constructor `Roles` stays null until it is assigned.
    /// </summary>
    public AuthorizationContextModel()
    {
    }

    /// <summary>
    /// Scope ids come from the session and SubjectId comes from the login result. The role
    /// assignments passed in are copied into Roles.
    /// </summary>
    public AuthorizationContextModel(LoginResult result, Session session, List<UserRoleAssignment> userRoleAssignments)
    {
      this.SessionId = session.SessionId;
      this.CustomerId = session.CustomerId;
      this.PortalId = session.PortalId;
      // The project scope is the session's authorized project, and it can be null.
      this.ProjectId = session.AuthorizedProjectId;
      this.UserId = session.UserId;

      this.SubjectId = result.UsersSubjectId;
      // `Select` plus `ToList` builds a new list, so later changes to the passed-in list do not
      // show here; a null list makes `Select` throw `ArgumentNullException`.
      this.Roles = userRoleAssignments.Select(v => new UserRoleAssignmentModel(v)).ToList();
    }
    #endregion
  }
}

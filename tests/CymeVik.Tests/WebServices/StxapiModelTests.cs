/*
 * Checks that four authorization context models, each built from the same login result, session
 * and assignments, carry exactly the one role assignment, and that a user model turns into a
 * business object keyed by the route id instead of its own id.
 */
using System;
using System.Collections.Generic;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Business.UserNS;
using UserRole = CymeVik.Common.Core.Enums.UserRole;
using CymeVik.Common.Core.Security;
using CymeVik.Web.Services.Models;
using Xunit;

namespace CymeVik.Tests.WebServices
{
    /// <summary>
    /// The web API's request and response models as the controllers build them.
    /// </summary>
    public class StxapiModelTests
    {
        [Fact]
        public void The_authorization_context_after_login_carries_the_users_role_assignments()
        {
            var result = new LoginResult("ann", DateTime.Now, new UserLogin());
            var session = new Session(9, 4, 1, null, DateTime.Now, 20, DateTime.Now, DateTime.Now, "127.0.0.1", 7);
            // One ProjectManagement assignment scoped to project 7; each model must expose that
            // role id and project id unchanged.
            var assignments = new List<UserRoleAssignment> { new UserRoleAssignment(UserRole.ProjectManagement, 1, projectId: 7) };

            // The four model types live in separate namespaces, so one loop checks them all
            // against the same expectations.
            foreach (var roles in new[]
            {
                new AuthorizationContextModel(result, session, assignments).Roles,
                new CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations.AuthorizationContextModel(result, session, assignments).Roles,
                new CymeVik.Web.Services.Controllers.Api.Models.ApiAuthorizationContextModel(result, session, assignments).Roles,
                new CymeVik.Web.Services.Controllers.PortalApi.Models.ApiAuthorizationContextModel(result, session, assignments).Roles,
            })
            {
                var role = Assert.Single(roles);
                Assert.Equal(UserRole.ProjectManagement.RoleId, role.RoleId);
                Assert.Equal(7, role.ProjectId);
            }
        }

        [Fact]
        public void A_user_body_saves_to_the_route_user_or_as_a_new_user_whatever_id_it_carries()
        {
            var body = new CymeVik.Web.Services.Controllers.Stxapi.Models.UserModel { Id = 9, Username = "ann" };

            // The body's Id 9 is ignored: route id 4 becomes the UserId, and with no route id the
            // object counts as an insert.
            Assert.Equal(4, body.ToBusinessObject(4).UserId);
            Assert.True(body.ToBusinessObject(null).IsInsert());
        }
    }
}

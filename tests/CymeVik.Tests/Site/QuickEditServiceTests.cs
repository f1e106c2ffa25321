/*
 * Checks that the quick edit service refuses variable groups for a customer outside the signed-in
 * user's role assignments, while the user's own customer is not refused.
 */
using System.Collections.Generic;
using System.Threading;
using CymeVik.Business.Security;
using CymeVik.Business.Sessions;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Security;
using CymeVik.Tests.WebUI;
using CymeVik.Web.App;
using CymeVik.Web.UI.Security;
using Xunit;

namespace CymeVik.Tests.Site
{
    public class QuickEditServiceTests
    {
        [Fact]
        public void GetVariableGroupsRefusesACustomerTheSignedInUserHasNoAccessTo()
        {
            // WebHost.Request sets the request, settings and service locator statics and installs
            // a signed-out principal, which the principal set below replaces.
            WebHost.Request();
            var session = new Session(9, 4, 1, null, System.DateTime.Now, 20, System.DateTime.Now, System.DateTime.Now, "127.0.0.1", null);
            // The only assignment is SystemSetup on customer 1, so customer 2 in the first call
            // lies outside every assignment the user holds.
            var roles = new List<UserRoleAssignment> { new UserRoleAssignment(CymeVik.Common.Core.Enums.UserRole.SystemSetup, customerId: 1) };
            Thread.CurrentPrincipal = new CymeVikPrincipal(session, new UserSecurityContext(4, UserType.Normal, "jdoe", roles, null));

            Assert.Throws<NotAuthorizedException>(() => new QuickEditService().GetVariableGroups(2, null, VariableGroupCategory.Project));
            // The user's own customer goes on to the database, which is not here.
            Assert.IsNotType<NotAuthorizedException>(Record.Exception(() => new QuickEditService().GetVariableGroups(1, null, VariableGroupCategory.Project)));
        }
    }
}

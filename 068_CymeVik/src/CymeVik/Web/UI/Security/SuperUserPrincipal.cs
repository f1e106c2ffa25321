/*
 * Represents a SuperAdmin caller whose session and user context are built in place rather than
 * loaded, and keeps the supplied username and password on the principal.
 */
using System.Collections.Generic;
using System.Security.Claims;
using System.Security.Principal;
using CymeVik.Business;

namespace CymeVik.Web.UI.Security
{   
    public class SuperUserPrincipal : CymeVikPrincipal
    {
        public string Username { get; private set; }
        public string Password { get; private set; }

        public SuperUserPrincipal(string username, string password)
            : base(
                // Session
                new CymeVik.Business.Sessions.Session(-1, int.MaxValue, 0, "127.0.0.1"),
                // User
                new UserSecurityContext(-1, int.MaxValue, CymeVik.Common.Core.Enums.UserType.SuperAdmin, username, new List<Business.Security.UserRoleAssignment>())
            )
        {
            Username = username;
            Password = password;
        }
    }
}

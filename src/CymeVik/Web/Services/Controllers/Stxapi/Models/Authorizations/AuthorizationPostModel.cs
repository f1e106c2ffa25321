/*
 * Carries sign-in credentials: a username and password, optionally a portal code and reference id,
 * and a WindowsAdmin flag. The constructors fill shorter or longer subsets of these values. Any
 * value a constructor does not take stays null, and every constructor leaves WindowsAdmin false.
 */
using Newtonsoft.Json;

using CymeVik.Web.Services.Controllers.Stxapi.Models.Core;

using CymeVik.Business;
using CymeVik.Business.Core;
using CymeVik.Business.Customers;
using CymeVik.Business.Portals;
using CymeVik.Business.Sessions;

using CymeVik.Common.Core.Security;
using CymeVik.Web.Services.Models;
using CymeVik.Business.Security;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations
{
    public class AuthorizationPostModel
    {
        public string Password { get; set; }

        public string PortalCode { get; set; }

        public string ReferenceId { get; set; }

        public string Username { get; set; }

        public bool WindowsAdmin { get; set; }

        /// <summary>
        /// Leaves every property at its default, with the strings null and WindowsAdmin false.
        /// </summary>
        public AuthorizationPostModel()
        {
        }

        public AuthorizationPostModel(string portalCode, string referenceId, string username, string password)
        {
            this.PortalCode = portalCode;
            this.ReferenceId = referenceId;
            this.Username = username;
            this.Password = password;
        }

        /// <summary>
        /// Takes a portal code without a reference id, so ReferenceId stays null.
        /// </summary>
        public AuthorizationPostModel(string portalCode, string username, string password)
        {
            this.PortalCode = portalCode;
            this.Username = username;
            this.Password = password;
        }

        /// <summary>
        /// Takes the username and password only, so PortalCode and ReferenceId stay null.
        /// </summary>
        public AuthorizationPostModel(string username, string password)
        {
            this.Username = username;
            this.Password = password;
        }
    }
}

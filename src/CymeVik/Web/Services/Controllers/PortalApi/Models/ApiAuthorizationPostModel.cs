/*
 * Login request body with a username and password, an optional portal code and reference id, and a
 * WindowsAdmin flag.
 */
using System.Web;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiAuthorizationPostModel
    {
        public string Password { get; set; }
        public string PortalCode { get; set; }
        public string ReferenceId { get; set; }
        public string Username { get; set; }
        public bool WindowsAdmin { get; set; }

        /// <summary>
        /// Lets a serializer create an empty instance before it fills the properties from the
        /// request.
        /// </summary>
        public ApiAuthorizationPostModel() { 
        }

        /// <summary>
        /// Each overload sets only the fields it takes; the others stay null, and WindowsAdmin
        /// stays false.
        /// </summary>
        public ApiAuthorizationPostModel(string portalCode, string referenceId, string username, string password) {
            this.PortalCode = portalCode;
            this.ReferenceId = referenceId;
            this.Username = username;
            this.Password = password;
        }

        public ApiAuthorizationPostModel(string portalCode, string username, string password) {
            this.PortalCode = portalCode;
            this.Username = username;
            this.Password = password;
        }

        public ApiAuthorizationPostModel(string username, string password) {
            this.Username = username;
            this.Password = password;
        }

    }
}

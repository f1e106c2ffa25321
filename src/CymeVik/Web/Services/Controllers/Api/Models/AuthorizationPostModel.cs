/*
 * Holds sign-in fields a client posts: credentials, an optional reference id, project and code,
 * and a remember-device flag.
 */
namespace CymeVik.Web.Services.Controllers.Api.Models
{
    public class AuthorizationPostModel
    {
        public string Username { get; set; }

        public string Password { get; set; }

        public string ReferenceId { get; set; }

        public int? ProjectId { get; set; }

        public string AuthenticationCode { get; set; }

        public bool RememberDevice { get; set; }
    }
}

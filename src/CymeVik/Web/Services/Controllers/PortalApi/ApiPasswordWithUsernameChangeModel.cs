/*
 * Request body that pairs a username and current Password with the NewPassword to set.
 */
namespace CymeVik.Web.Services.Controllers.PortalApi
{
    public class ApiPasswordWithUsernameChangeModel
    {
        public string Username { get; set; }
        public string NewPassword { get; set; }
        public string Password { get; set; }
    }
}

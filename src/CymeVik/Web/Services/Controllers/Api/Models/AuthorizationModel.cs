/*
 * Carries one authorization string, set through the constructor.
 */
namespace CymeVik.Web.Services.Controllers.Api.Models
{
    public class AuthorizationModel
    {
        public string Authorization { get; set; }

        public AuthorizationModel(string authorization)
        {
            this.Authorization = authorization;
        }
    }
}

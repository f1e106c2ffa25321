/*
 * Wraps a single authorization string, which is set by the only constructor; there is no
 * parameterless constructor.
 */
namespace CymeVik.Web.Services.Controllers.Stxapi.Models.Authorizations
{
    public class AuthorizationModel
    {
        public string Authorization { get; set; }

        public AuthorizationModel(string authorization)
        {
            Authorization = authorization;
        }
    }
}

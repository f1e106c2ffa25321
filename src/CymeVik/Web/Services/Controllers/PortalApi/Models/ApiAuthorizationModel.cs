/*
 * Response body carrying a single authorization string, set through the constructor.
 */
using System.Web;

namespace CymeVik.Web.Services.Controllers.PortalApi.Models
{
    public class ApiAuthorizationModel
    {
        public string Authorization { get; set; }

        public ApiAuthorizationModel(string authorization) { 
            this.Authorization = authorization;
        }
    }
}

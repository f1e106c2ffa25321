/*
 * Request body for changing a password by giving the old one and the new one.
 */
using System.Web;

namespace CymeVik.Web.Services.Controllers.PortalApi
{
    public class ApiPasswordChangeModel
    {

        public string NewPassword { get; set; }
        public string OldPassword { get; set; }
    }
}

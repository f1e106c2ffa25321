/*
 * Answers DELETE, GET, HEAD, POST and PUT with fixed strings and does no other work. Each action
 * carries CymeVikAuthorize for CustomerSecurityManagement with AuthorizeThread and Secure set to
 * true and Validate set to false. Post and Put add the body string after the success text.
 */
#region

using System.Web.Http;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;

#endregion

namespace CymeVik.Web.Services.Controllers
{

    public class UnitTestSecureController : ApiController
    {
        [CymeVikAuthorize(UserPermission.CustomerSecurityManagement, AuthorizeThread = true, Secure = true, Validate = false)]
        public string Delete(int customerId, int userId, int id)
        {
            return "DELETE: success";
        }

        [CymeVikAuthorize(UserPermission.CustomerSecurityManagement, AuthorizeThread = true, Secure = true, Validate = false)]
        public string Get(int customerId, int userId, int id)
        {
            return "GET: success";
        }

        [CymeVikAuthorize(UserPermission.CustomerSecurityManagement, AuthorizeThread = true, Secure = true, Validate = false)]
        public string Head(int customerId, int userId, int id)
        {
            return "HEAD: success";
        }

        [CymeVikAuthorize(UserPermission.CustomerSecurityManagement, AuthorizeThread = true, Secure = true, Validate = false)]
        public string Post(int customerId, int userId, [FromBody] string model)
        {
            // With a null body, string concatenation treats it as empty, giving "POST: success - "
            // with nothing after it.
            return "POST: success - " + model;
        }

        [CymeVikAuthorize(UserPermission.CustomerSecurityManagement, AuthorizeThread = true, Secure = true, Validate = false)]
        public string Put(int customerId, int userId, int id, [FromBody] string model)
        {
            return "PUT: success - " + model;
        }
    }
}

/*
 * Gives the same five fixed-string verb actions, but CymeVikAuthorize for
 * CustomerSecurityManagement sits on the class with no flags set. Every action therefore shares
 * that one attribute and its default flag values.
 */
#region

using System.Web.Http;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;

#endregion

namespace CymeVik.Web.Services.Controllers
{
    [CymeVikAuthorize(UserPermission.CustomerSecurityManagement)]
    public class UnitTestSecureValidateController : ApiController
    {
        public string Delete(int customerId, int userId, int id)
        {
            return "DELETE: success";
        }

        public string Get(int customerId, int userId, int id)
        {
            return "GET: success";
        }

        public string Head(int customerId, int userId, int id)
        {
            return "HEAD: success";
        }

        public string Post(int customerId, int userId, [FromBody] string model)
        {
            // The body string is appended to the reply, so "x" posted gives "POST: success - x".
            return "POST: success - " + model;
        }

        public string Put(int customerId, int userId, int id, [FromBody] string model)
        {
            return "PUT: success - " + model;
        }
    }
}

/*
 * Returns a fixed success string for each of DELETE, GET, HEAD, POST and PUT. Neither the class
 * nor any action has a CymeVikAuthorize attribute. Every action takes customerId and userId, and
 * Post also binds a body string that its reply does not include.
 */
#region

using System.Web.Http;

#endregion

namespace CymeVik.Web.Services.Controllers
{

    public class UnitTestMissingSecurityAttributeController : ApiController
    {
        public string Delete(int customerId, int userId)
        {
            return "DELETE: success";
        }

        public string Get(int customerId, int userId)
        {
            return "GET: success";
        }

        public string Head(int customerId, int userId)
        {
            return "HEAD: success";
        }

        public string Post(int customerId, int userId, [FromBody] string name)
        {
            return "POST: success";
        }

        public string Put(int customerId, int userId)
        {
            return "PUT: success";
        }
    }
}

/*
 * Returns fixed strings for the five HTTP verbs. Every action carries CymeVikAuthorize with no
 * permission listed and AuthorizeThread, Secure and Validate all off. No action takes an id; each
 * takes customerId and userId, and only Post binds a body.
 */
#region

using System.Web.Http;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;

#endregion

namespace CymeVik.Web.Services.Controllers
{
    public class UnitTestInsecureNoValidateController : ApiController
    {
        [CymeVikAuthorize(AuthorizeThread = false, Secure = false, Validate = false)]
        public string Delete(int customerId, int userId)
        {
            return "DELETE: success";
        }

        [CymeVikAuthorize(AuthorizeThread = false, Secure = false, Validate = false)]
        public string Get(int customerId, int userId)
        {
            return "GET: success";
        }

        [CymeVikAuthorize(AuthorizeThread = false, Secure = false, Validate = false)]
        public string Head(int customerId, int userId)
        {
            return "HEAD: success";
        }

        [CymeVikAuthorize(AuthorizeThread = false, Secure = false, Validate = false)]
        public string Post(int customerId, int userId, [FromBody] string name)
        {
            return "POST: success";
        }

        /// <summary>
        /// Put, unlike Post, binds no body parameter and returns the same text for every request.
        /// </summary>
        [CymeVikAuthorize(AuthorizeThread = false, Secure = false, Validate = false)]
        public string Put(int customerId, int userId)
        {
            return "PUT: success";
        }
    }
}

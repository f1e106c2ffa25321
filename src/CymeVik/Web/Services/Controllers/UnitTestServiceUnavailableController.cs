/*
 * Test endpoints that answer 503 Service Unavailable while a shared call counter is below the
 * failCount in the route, and succeed after that. Every verb goes through ThrowIfFail, which reads
 * and increments the one static CallCount.
 */
using System.Net;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers
{
    public class UnitTestServiceUnavailableController : ApiController
    {
        /// <summary>
        /// This counter is shared by all actions and all requests, and nothing in this class resets
        /// it; because it is public, a test can set it back to 0 between runs.
        /// </summary>
        public static int CallCount;

        [Route("serviceUnavailable/{failCount:int}")]
        [CymeVikAuthorize(new UserPermission[] { }, Secure = false, AuthorizeThread = false, Validate = false)]
        public void Delete(int failCount)
        {
            ThrowIfFail(failCount);
        }

        [Route("serviceUnavailable/{failCount:int}")]
        [CymeVikAuthorize(new UserPermission[] { }, Secure = false, AuthorizeThread = false, Validate = false)]
        public string Get(int failCount)
        {
            ThrowIfFail(failCount);
            return "GET: success";
        }

        [Route("serviceUnavailable/{failCount:int}")]
        [CymeVikAuthorize(new UserPermission[] { }, Secure = false, AuthorizeThread = false, Validate = false)]
        public string Post(int failCount, [FromBody]string model)
        {
            ThrowIfFail(failCount);
            return "POST: success - " + model;
        }

        [Route("serviceUnavailable/noResult/{failCount:int}")]
        [CymeVikAuthorize(new UserPermission[] { }, Secure = false, AuthorizeThread = false, Validate = false)]
        public void PostNoResult(int failCount, [FromBody]string model)
        {
            ThrowIfFail(failCount);
        }

        [Route("serviceUnavailable/{failCount:int}")]
        [CymeVikAuthorize(new UserPermission[] { }, Secure = false, AuthorizeThread = false, Validate = false)]
        public string Put(int failCount, [FromBody]string model)
        {
            ThrowIfFail(failCount);
            return "PUT: success - " + model;
        }

        private void ThrowIfFail(int failCount)
        {
            // Post-increment compares the old count. Starting from CallCount 0 with failCount 2,
            // the first two calls see 0 and 1 and throw, and the third sees 2 and succeeds; the
            // count keeps rising on successes too.
            if (CallCount++ < failCount)
            {
                throw new HttpResponseException(Request.CreateResponse(HttpStatusCode.ServiceUnavailable));
            }
        }
   }
}

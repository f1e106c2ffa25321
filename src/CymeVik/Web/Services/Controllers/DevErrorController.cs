/*
 * Lets a caller trigger chosen failure responses on purpose. An error name, matched
 * case-insensitively, selects a 401 response, an item-level validation exception or a plain
 * exception.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers
{
    public class DevErrorController : ApiController
    {
        [CymeVikAuthorize(Secure = false, Validate = false, AuthorizeThread = false)]
        public void Get(int customerId, string error)
        {
            // Any name other than the first two, including "unhandled", ends in the same plain
            // exception, and a null error fails in ToLower before any case is chosen.
            switch (error.ToLower())
            {
                case "unauthorized":
                    throw new HttpResponseException(this.Request.CreateResponse(HttpStatusCode.Unauthorized));
                case "validation":
                    // Item-level errors
                    throw new WebApiException(new[]
                    {
                        ErrorDefinition.General.InvalidFileType.ToError("InvalidFileName1"),
                        ErrorDefinition.General.InvalidFileType.ToError("InvalidFileName1")
                    });
                case "unhandled":
                    throw new Exception("Unhandled Exception");
                default:
                    throw new Exception("Unhandled Exception");
            }
        }
    }
}

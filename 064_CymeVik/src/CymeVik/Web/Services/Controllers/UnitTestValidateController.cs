/*
 * Returns fixed strings for the five HTTP verbs. Each action's CymeVikAuthorize asks for
 * CustomerSecurityManagement with AuthorizeThread and Secure off and Validate on. The class-level
 * MapAuthorizationParameter names the "id" parameter with EntityType.None.
 */
#region

using System.Web.Http;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;

#endregion

namespace CymeVik.Web.Services.Controllers
{

    [MapAuthorizationParameter(EntityType.None, "id")]
    public class UnitTestValidateController : ApiController
    {
        [CymeVikAuthorize(UserPermission.CustomerSecurityManagement, AuthorizeThread = false, Secure = false, Validate = true)]
        public string Delete(int customerId, int userId, int id)
        {
            return "DELETE: success";
        }

        [CymeVikAuthorize(UserPermission.CustomerSecurityManagement, AuthorizeThread = false, Secure = false, Validate = true)]
        public string Get(int customerId, int userId, int id)
        {
            return "GET: success";
        }

        [CymeVikAuthorize(UserPermission.CustomerSecurityManagement, AuthorizeThread = false, Secure = false, Validate = true)]
        public string Head(int customerId, int userId, int id)
        {
            return "HEAD: success";
        }

        /// <summary>
        /// Post is the only action here without an id parameter, the parameter named by
        /// MapAuthorizationParameter on the class.
        /// </summary>
        [CymeVikAuthorize(UserPermission.CustomerSecurityManagement, AuthorizeThread = false, Secure = false, Validate = true)]
        public string Post(int customerId, int userId, [FromBody] string model)
        {
            return "POST: success - " + model;
        }

        [CymeVikAuthorize(UserPermission.CustomerSecurityManagement, AuthorizeThread = false, Secure = false, Validate = true)]
        public string Put(int customerId, int userId, int id, [FromBody] string model)
        {
            return "PUT: success - " + model;
        }
    }
}

/*
 * Gives unit tests two fixed endpoints guarded by CymeVikAuthorize2 with the same pairs of entity
 * type and access level. One is reached through route ids and the other through a posted body, and
 * each returns a constant string once authorization lets the call through.
 */
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers
{
    public class UnitTestCymeVikAuthorizeAttribute2Controller : ApiController
    {
        [CymeVikAuthorize2(EntityType.Project, AccessLevel.Edit,
                             EntityType.Project, AccessLevel.View)]
        [Route("unit-tests/customers/{customerId:int}/projects/{projectId:int}")]
        public string Get(int projectId)
        {
            return "GET: success";
        }

        [CymeVikAuthorize2(EntityType.Project, AccessLevel.Edit,
            EntityType.Project, AccessLevel.View)]
        [Route("unit-tests/projects")]
        public string Post(UnitTestSitePostModel model)
        {
            return "POST: success";
        }

        /// <summary>
        /// Body shape for the POST endpoint; its three properties bind from the request body.
        /// </summary>
        public class UnitTestSitePostModel
        {
            public int ProjectId  { get; set; }
            public int SiteId { get; set; }
            public string Name { get; set; }
        }
    }
}

/*
 * Returns one project subject as an ApiSubjectModel to callers that CymeVikAuthorize checks
 * against the ten listed permission codes.
 */
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.PortalApi
{
    [RouteBase("api")]
    public class ApiSubjectsController : ApiController
    {
        [CymeVik.Web.Services.Core.CymeVikAuthorize(CymeVik.Common.Core.Enums.UserPermission.ASND,
            CymeVik.Common.Core.Enums.UserPermission.CRSU,
            CymeVik.Common.Core.Enums.UserPermission.EDSU,
            CymeVik.Common.Core.Enums.UserPermission.VOLS,
            CymeVik.Common.Core.Enums.UserPermission.QPSU,
            CymeVik.Common.Core.Enums.UserPermission.CUSP,
            CymeVik.Common.Core.Enums.UserPermission.AASP,
            CymeVik.Common.Core.Enums.UserPermission.ETCP,
            CymeVik.Common.Core.Enums.UserPermission.VTCP,
            CymeVik.Common.Core.Enums.UserPermission.QTCP)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}")]
        public ApiSubjectModel Get(int customerId, int projectId, int subjectId)
        {
            // Only projectId and subjectId come from the route into the lookup; the first argument
            // is fixed at 0, and customerId is not passed on.
            ProjectSubject subject1 = ServiceLocator<IProjectSubjectServices>.Instance.GetSubject(0, projectId, subjectId, false);

            // The service result is wrapped directly, so whatever GetSubject returns for a missing
            // subject reaches the model constructor.
            return new ApiSubjectModel(subject1);
        }
    }
}

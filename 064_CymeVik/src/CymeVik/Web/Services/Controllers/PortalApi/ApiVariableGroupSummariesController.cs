/*
 * Lists the variable group summaries a project offers for subject data entry and converts each
 * service summary into an ApiSubjectVariableGroupSummaryModel. Access requires the VOLS permission
 * through CymeVikAuthorize.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.PortalApi
{
    [RouteBase("api")]
    public class ApiVariableGroupSummariesController : ApiController
    {
        [CymeVik.Web.Services.Core.CymeVikAuthorize(
            CymeVik.Common.Core.Enums.UserPermission.VOLS)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int?}/variablegroupsummaries")]
        public IEnumerable<ApiSubjectVariableGroupSummaryModel> Get(int customerId, int projectId, int subjectId)
        {
            // Select is deferred, so each summary is converted only when the response is
            // enumerated for serialization.
            return ServiceLocator<ISubjectServices>.Instance.GetProjectVariableGroupSummariesForSubjectDataEntry(customerId: customerId, projectId: projectId, subjectId: subjectId)
                .Select(v => new ApiSubjectVariableGroupSummaryModel(v));
        }
    }
}

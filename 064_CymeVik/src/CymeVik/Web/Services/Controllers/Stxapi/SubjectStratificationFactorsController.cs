/*
 * Returns the stratification factor values recorded for one subject in a project, each wrapped in
 * a SubjectStratificationValueModel, and requires only
 * Project_DataEntry_CanViewStratificationValues. The Select is deferred, so models are built as
 * the result is enumerated.
 */
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class SubjectStratificationFactorsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.Project_DataEntry_CanViewStratificationValues)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/stratificationFactors")]
        public System.Collections.Generic.IEnumerable<SubjectStratificationValueModel> Get(int customerId, int projectId, int subjectId)
        {
            return ServiceLocator<IProjectSubjectServices>.Instance.GetStratificationFactorValues(projectId, subjectId)
                .Select(v => new SubjectStratificationValueModel(v));
        }
    }
}

/*
 * Returns summary models for all medications of a subject within a project, as fetched from
 * ISubjectMedicationServices. The customer id is bound from the route but not used.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects;
using CymeVik.Web.Services.Core;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class SubjectMedicationSummariesController : ApiController
    {
        [CymeVikAuthorize(UserPermission.SubjectNavigation, UserPermission.SubjectNavigationRead)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/medications/summaries")]
        public IEnumerable<SubjectMedicationSummaryModel> GetList(
            int projectId, int customerId, int subjectId)
        {
            // Only the project and subject ids reach the service. Each item is wrapped lazily when
            // the response is enumerated.
            var list = ServiceLocator<ISubjectMedicationServices>.Instance.GetList(projectId, subjectId);
            return list.Select(m => new SubjectMedicationSummaryModel(m));
        }
    }
}

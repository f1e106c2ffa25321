/*
 * Returns the revision history of one subject medication as models, loaded by project and
 * medication id. The route's customer and subject segments are not bound to parameters.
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
    public class SubjectMedicationRevisionsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.SubjectNavigation, UserPermission.SubjectNavigationRead)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/medications/{subjectMedicationId:int}/revisions")]
        public IEnumerable<SubjectMedicationRevisionModel> Get(int projectId, int subjectMedicationId)
        {
            // Revisions are looked up by project and medication id only. The Select is deferred
            // until the response is written.
            var revisions = ServiceLocator<ISubjectMedicationServices>.Instance.GetRevisions(projectId, subjectMedicationId);
            return revisions.Select(v => new SubjectMedicationRevisionModel(v));
        }
    }
}

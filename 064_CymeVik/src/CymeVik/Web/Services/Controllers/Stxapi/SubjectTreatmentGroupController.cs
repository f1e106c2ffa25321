/*
 * Returns the treatment group of a subject in a project for callers with the Randomization
 * permission. It returns null when the service finds none.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System.Web.Http;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class SubjectTreatmentGroupController : ApiController
    {
        [CymeVikAuthorize(UserPermission.Randomization)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/treatment")]
        public TreatmentGroupModel Get(int customerId, int projectId, int subjectId)
        {

            var principal = CymeVikPrincipal.Current;

            // The current user's id is passed with the project and subject. The route's customer
            // id is bound but not used.
            var treatment = ServiceLocator<ISubjectServices>.Instance.GetSubjectTreatment(principal.UserId, projectId, subjectId);
            // A missing treatment leads to a null result, not an error.
            if (treatment != null)
            {
                return new TreatmentGroupModel(treatment);
            }
            return null;
        }
    }
}

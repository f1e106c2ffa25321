/*
 * Returns one subject of a project as an API model to any of the listed roles.
 */
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Api
{
    [RouteBase("api")]
    public class ApiSubjectsController : ApiController
    {
        [CymeVikAuthorize(UserRole.Admin, UserRole.CrossTraining, UserRole.CustomerEditor, UserRole.Subject,
            UserRole.Executive, UserRole.User, UserRole.RelationshipManager, UserRole.ProjectCoordinatorLevel2,
            UserRole.ProjectCoordinatorLevel1, UserRole.PrimaryInvestigator)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}")]
        public ApiSubjectModel Get(int customerId, int projectId, int subjectId)
        {
            // The subject is looked up by project and subject id, and the route's customerId is
            // not passed to the service.
            var subject = ServiceLocator<ISubjectServices>.Instance.GetSubject(0, projectId, subjectId, false);
            return new ApiSubjectModel(subject);
        }

    }
}

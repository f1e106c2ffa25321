/*
 * Lists summaries of every subject in a project for callers holding the ProjectManager role. It
 * fetches the subjects through the ISubjectServices instance held by ServiceLocator and wraps each
 * one in a SubjectSummaryModel.
 */
namespace CymeVik.Web.Services.Controllers
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Web.Http;

    using CymeVik.Business.Subjects;
    using CymeVik.Business.Services;
    using CymeVik.Business.Services.Locator;
    using CymeVik.Common.Core.Enums;
    using CymeVik.Web.Services.Core;
    using CymeVik.Web.Services.Models;
    using CymeVik.Data.Core;

    [MapAuthorizationParameter(EntityType.Project, "id")]
    public class SubjectSummariesController : ApiController
    {
        [CymeVikAuthorize(UserRole.ProjectManager)]
        public IEnumerable<SubjectSummaryModel> GetList(int customerId, int projectId)
        {
            // The cast types the null so that the call binds to the overload taking a SqlContext.
            var subjects = ServiceLocator<ISubjectServices>.Instance.GetAllSubjectsInProject(projectId, (SqlContext)null);
            return subjects.Select(s => new SubjectSummaryModel(s));
        }
    }
}

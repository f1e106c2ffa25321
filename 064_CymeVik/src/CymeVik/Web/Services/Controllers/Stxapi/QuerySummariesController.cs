/*
 * Lists the summaries of all queries for one subject in a project, mapping each item from the
 * service's list to a QuerySummaryModel.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class QuerySummariesController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ManageSubjectQueries, UserPermission.ViewSubjects, UserPermission.ViewDataCollection)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/queries/summaries")]
        public IEnumerable<QuerySummaryModel> Get(int projectId, int subjectId)
        {
            // Select is lazy, so the mapping runs when the result is enumerated rather than inside
            // this method.
            return ServiceLocator<IQueryServices>.Instance.GetList(projectId, subjectId).Select(t => new QuerySummaryModel(t));
        }
    }
}

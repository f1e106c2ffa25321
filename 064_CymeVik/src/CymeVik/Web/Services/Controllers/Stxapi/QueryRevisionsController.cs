/*
 * Returns a query's revision history, pairing each revision with the one before it in time and
 * listing the result newest first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Queries;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class QueryRevisionsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ViewSubjectQueryHistory, UserPermission.ManageSubjectQueries, UserPermission.ViewSubjects)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/queries/{queryId:int}/revisions")]
        public IEnumerable<QueryRevisionModel> GetRevisions(int queryId)
        {
            var revisions = ServiceLocator<IQueryServices>.Instance.GetRevisions(queryId);
            return CreateRevisionModels(revisions);
        }

        internal static IEnumerable<QueryRevisionModel> CreateRevisionModels(IList<QueryRevision> revisions)
        {
            var models = new List<QueryRevisionModel>();

            // Ascending date order makes each pairing use the revision that came just before.
            IOrderedEnumerable<QueryRevision> orderedRevisions = revisions.OrderBy(h => h.ActionDate);

            // Holds the previous revision of any kind, null for the first. Revisions r1, r2, r3 in
            // date order become (r1, null), (r2, r1), (r3, r2), returned as r3, r2, r1.
            QueryRevision lastComment = null;
            foreach (QueryRevision revision in orderedRevisions)
            {
                models.Add(new QueryRevisionModel(revision, lastComment));
                lastComment = revision;
            }
            return models.OrderByDescending(m => m.ActionDate.DateTime);
        }
    }
}

/*
 * Lists a query's comments and saves new ones through IQueryServices. CreateCommentModels walks
 * the revisions oldest first to give each comment the status in effect before it, then returns the
 * comments newest first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Queries;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class QueryCommentsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ManageSubjectQueries, UserPermission.ViewSubjects, UserPermission.ViewDataCollection)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/queries/{queryId:int}/comments")]
        public IEnumerable<QueryCommentModel> GetComments(int queryId)
        {
            var revisions = ServiceLocator<IQueryServices>.Instance.GetComments(queryId);
            return CreateCommentModels(revisions);
        }

        [CymeVikAuthorize(UserPermission.ManageSubjectQueries, UserPermission.ViewSubjects)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/queries/{queryId:int}/comments")]
        public QueryCommentPostModel Post(int customerId, int projectId, int subjectId, int queryId, QueryCommentPostModel model)
        {
            int userId = CymeVikPrincipal.Current.UserId;
            // The comment is saved under the current principal's user id, and the posted model is
            // returned unchanged.
            ServiceLocator<IQueryServices>.Instance.SaveComment(queryId, userId, model.Comment);

            return model;
        }
        internal static IEnumerable<QueryCommentModel> CreateCommentModels(IList<QueryRevision> revisions)
        {
            var models = new List<QueryCommentModel>();

            // Oldest-first order is needed so the carried status follows time.
            IOrderedEnumerable<QueryRevision> orderedRevisions = revisions.OrderBy(h => h.ActionDate);

            // The carried status starts at Open, and a revision whose Status is None keeps the
            // previous value. For revisions None, Closed, None, the models get Open, Open, Closed.
            QueryStatus lastStatus = QueryStatus.Open;
            foreach (QueryRevision revision in orderedRevisions)
            {
                models.Add(new QueryCommentModel(revision, lastStatus));
                if (revision.Status != QueryStatus.None)
                    lastStatus = revision.Status;
            }
            return models.OrderByDescending(m => m.ActionDate.DateTime);
        }
    }
}

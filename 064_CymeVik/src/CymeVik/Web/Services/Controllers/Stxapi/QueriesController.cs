/*
 * Handles deleting, reading, creating and updating a single subject query through the
 * IQueryServices instance from the service locator. Create and update build a Query from the body
 * using the route's project and subject ids. They then run the write inside a SqlContext and read
 * the variable value revisions through that same context for the returned QueryModel. Update first
 * calls AuthorizeAndValidateQueryUpdate, so its access, status and comment checks run before any
 * write.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;
using CymeVik.Business.Queries;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class QueriesController : ApiController
    {
        [CymeVikAuthorize(UserPermission.ManageSubjectQueries)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/queries/{queryId:int}")]
        public void Delete(int queryId)
        {
            int userId = CymeVikPrincipal.Current.UserId;
            ServiceLocator<IQueryServices>.Instance.Delete(userId, queryId);
        }

        [CymeVikAuthorize(UserPermission.ManageSubjectQueries, UserPermission.ViewSubjects, UserPermission.ViewDataCollection)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/queries/{queryId:int}")]
        public QueryModel Get(int queryId)
        {
            using (var context = new SqlContext(false))
            {
                Query query = ServiceLocator<IQueryServices>.Instance.Get(queryId, context);
                var routeValues = ControllerContext.RouteData.Values;
                // The stored query's project and subject must match the route, so a query is only
                // returned under its own path. For example, query 12 requested under project 3 but
                // stored with ProjectId 4 throws NotAuthorizedException. A null query skips this
                // check.
                if (query != null && (query.ProjectId != Convert.ToInt32(routeValues["projectId"]) || query.SubjectId != Convert.ToInt32(routeValues["subjectId"])))
                    throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "", UserPermission.ManageSubjectQueries, UserPermission.ViewSubjects, UserPermission.ViewDataCollection);
                IList<QueryVariableValueRevision> revisions = ServiceLocator<IQueryServices>.Instance.GetVariableValueRevisions(queryId, context);
                return new QueryModel(query, revisions);
            }
        }

        [CymeVikAuthorize(UserPermission.ManageSubjectQueries)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/queries")]
        public QueryModel Post(int customerId, int projectId, int subjectId, QueryPostModel model)
        {
            Query query = model.ToBusinessObject(projectId, subjectId);

            using (var context = new SqlContext(true))
            {
                // The next line reads query.QueryId after this call, so the revision lookup relies
                // on the add having run first in this context.
                AddQuery(model, query, context);
                IList<QueryVariableValueRevision> revisions = ServiceLocator<IQueryServices>.Instance.GetVariableValueRevisions(query.QueryId, context);
                return new QueryModel(query, revisions);
            }
        }

        [CymeVikAuthorize(UserPermission.UpdateSubjectQueries)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/queries/{queryId:int}")]
        public QueryModel Put(int customerId, int projectId, int subjectId, int queryId, QueryModel model)
        {
            // The route id overwrites any id sent in the body before conversion, so the route
            // decides which query is updated.
            model.Id = queryId;
            Query query = model.ToBusinessObject(projectId, subjectId, null);

            using (var context = new SqlContext(true))
            {
                // Both checks throw on failure, so UpdateQuery is never reached unless they pass.
                AuthorizeAndValidateQueryUpdate(customerId, query, model.Comment, context);
                UpdateQuery(model, query, context);
                IList<QueryVariableValueRevision> revisions = ServiceLocator<IQueryServices>.Instance.GetVariableValueRevisions(query.QueryId, context);
                return new QueryModel(query, revisions);
            }
        }

        /// <summary>
        /// Exceptions from the service add go to the context's HandleException instead of leaving
        /// this method directly.
        /// </summary>
        private static void AddQuery(QueryPostModel model, Query query, SqlContext context)
        {
            try
            {
                ServiceLocator<IQueryServices>.Instance.Add(CymeVikPrincipal.Current.UserId, query, model.VariableValueRevisionActionDate, model.VariableValueRevisionActionIndex, context);
            }
            catch (Exception exc)
            {
                context.HandleException(exc);
            }
        }

        /// <summary>
        /// Follows the same pattern as AddQuery, passing the model's last known variable value
        /// update date and the comment to the service.
        /// </summary>
        private static void UpdateQuery(QueryModel model, Query query, SqlContext context)
        {
            try
            {
                ServiceLocator<IQueryServices>.Instance.Update(CymeVikPrincipal.Current.UserId, query, model.VariableValueLastUpdateDate, model.Comment, context);
            }
            catch (Exception exc)
            {
                context.HandleException(exc);
            }
        }

        /// <summary>
        /// The checks run in order: site access, whether the status changes, the status permission,
        /// then the comment rule. Because of the early return, the last two checks apply only to
        /// status changes.
        /// </summary>
        private void AuthorizeAndValidateQueryUpdate(int customerId, Query query, string comment, SqlContext context)
        {
            int? siteId = ServiceLocator<IProjectSubjectServices>.Instance.GetSiteId(query.ProjectId, query.SubjectId);
            bool manageSubjects = false;
            // With no site, manageSubjects stays false and the next check throws, so siteId always
            // has a value where siteId.Value is read below.
            if (siteId.HasValue)
            {
                manageSubjects = CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(customerId: customerId, projectId: query.ProjectId, siteId: siteId.Value, permissions: new[] { UserPermission.ManageSubjectQueries, UserPermission.ViewSubjects });
            }
            if (!manageSubjects)
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "", UserPermission.ManageSubjectQueries, UserPermission.ViewSubjects);
            QueryStatus currentStatus = ServiceLocator<IQueryServices>.Instance.GetCurrentStatus(query.QueryId, context);
            // if there is no change to status, then no need to perform authorization checks
            if (query.Status == currentStatus)
                return;
            // Moving to Open or Closed needs ManageSubjectQueries alone. Other new statuses pass
            // on the earlier ManageSubjectQueries-or-ViewSubjects check.
            if (query.Status == QueryStatus.Open || query.Status == QueryStatus.Closed)
            {
                manageSubjects = CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(customerId: customerId, projectId: query.ProjectId, siteId: siteId.Value, permissions: new[] { UserPermission.ManageSubjectQueries });
                if (!manageSubjects)
                    throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "required to update query status", UserPermission.ManageSubjectQueries);
            }
            // Any status change other than to Closed needs a comment. A null comment is rejected,
            // while an empty string passes.
            if (comment == null && (query.Status != QueryStatus.Closed))
                throw new WebApiException(ErrorDefinition.Query.CommentRequired.ToError());
        }
    }
}

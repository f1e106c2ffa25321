/*
 * Web API endpoints that look up subject identities: one subject by id, a paged search, and a
 * legacy search that can be limited to one project. Every endpoint first works out, from the
 * caller's role assignments for the customer, whether names of subjects outside a project may be
 * shown. It then passes that flag into each model it builds. Search results come from
 * ISubjectServices.FindSubjects or IProjectSubjectServices.FindProjectSubjects and are returned
 * together with the total count that the service reports.
 */
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class SubjectIdentitiesController : ApiController
    {
        /// <summary>
        /// Gets the subject by the specified id.
        /// </summary>
        [CymeVikAuthorize2(EntityType.Customer, AccessLevel.Read)]
        [Route("customers/{customerId:int}/subjects/identities/{subjectId:int}")]
        public SubjectIdentityModel Get(int subjectId)
        {
            var principal = CymeVikPrincipal.Current;
            // The customer comes from the session, not from the route, because the route's
            // customerId segment is not bound to a parameter here.
            var customerId = principal.Session.CustomerId;
            // The subject is passed straight to the model, so no null check on it happens in this
            // method.
            var subject = ServiceLocator<ISubjectServices>.Instance.GetSubject(subjectId);
            var showNameForSubjectNotInProject = UserRoleUtils.ShowNameForSubjectsNotInProject(customerId, principal.SecurityContext.RoleAssignments);

            return new SubjectIdentityModel(subject, showNameForSubjectNotInProject);
        }

        /// <summary>
        /// Get the Identists by the specified parameters.
        /// </summary>
        [CymeVikAuthorize2(EntityType.Customer, AccessLevel.Read, EntityType.Subject, AccessLevel.Read)]
        [Route("customers/{customerId:int}/subjects/identities")]
        public PartialListModel<SubjectIdentityModel> GetList(
            [FromUri] PagingParametersModel pagingParams, string query = null, int? roleId = null)
        {
            // A null or empty query is rejected with a plain Exception before any service call is
            // made.
            if (string.IsNullOrEmpty(query))
                throw new Exception("query must be provided.");

            var principal = CymeVikPrincipal.Current;
            var showNameForSubjectsNotInProject = UserRoleUtils.ShowNameForSubjectsNotInProject(principal.Session.CustomerId, principal.SecurityContext.RoleAssignments);
            // Paging comes from the bound parameters, and roleId, which may be null, is handed
            // through to the service unchanged.
            var subjectsPaginated = ServiceLocator<ISubjectServices>.Instance.FindSubjects(principal.UserId, principal.Session.CustomerId, query, roleId, pagingParams.ToBusinessObject());
            // Each subject decides for itself whether its name is shown, combining its own access
            // with the role-level flag.
            var subjects = subjectsPaginated.Items
                .Select(i => new SubjectIdentityModel(principal.Session.CustomerId, i, i.ShowName(showNameForSubjectsNotInProject)));

            // The service's Total is reported next to the page of items, so callers can page
            // through the rest.
            return new PartialListModel<SubjectIdentityModel>(subjectsPaginated.Total, subjects);
        }

        [CymeVikAuthorize(
            UserPermission.VariableNavigation, UserPermission.CreateEditQueries,
            UserPermission.ArtifactNavigation, UserPermission.EncountersExport,
            UserPermission.SubjectNavigation, UserPermission.SubjectNavigationRead,
            UserPermission.EncountersPending, UserPermission.EncountersSource,
            UserPermission.Randomization, RequireProject = false
        )]
        [Route("customers/{customerId:int}/subjects/identities2")]
        public SearchResultsModel<SubjectIdentityModel> GetListLegacy(
            int customerId, int projectId, [FromUri] PagingParametersModel pagingParameters,
            string query, bool onlyInProject = true)
        {
            if (string.IsNullOrEmpty(query))
                throw new Exception("query must be provided.");

            var startPage = pagingParameters.Start;
            // Page size is capped at 1000. For example, a MaxItems of 5000 becomes 1000, while 200
            // stays 200.
            var pageSize = Math.Min(pagingParameters.MaxItems, 1000);

            var principal = CymeVikPrincipal.Current;
            var sortExpression = pagingParameters.SortExpression;
            var sortReversed = pagingParameters.SortReversed;

            // The permissions attached to this action are turned into roles, and only the
            // project-limited branch uses those roles.
            var permissions = ActionContextUtils.GetPermissionsForActionContext(ActionContext);
            var roles = UserSecurityContext.GetRolesFromPermissions(permissions);

            var showNameForSubjectsNotInProject = UserRoleUtils.ShowNameForSubjectsNotInProject(customerId, principal.SecurityContext.RoleAssignments);

            List<SubjectIdentityModel> items;
            int total;

            if (onlyInProject)
            {
                // The project branch passes the start, the capped page size, the sort settings and
                // the roles explicitly.
                var projectSubjectsPaginated = ServiceLocator<IProjectSubjectServices>.Instance.FindProjectSubjects(
                    principal.UserId, customerId, projectId, query,
                    sortExpression, sortReversed, startPage, pageSize, null, roles);
                total = projectSubjectsPaginated.Total;
                // Project rows become ProjectSubjectIdentityModel, with the name rule taken from
                // ProjectSubjectIdentitiesController. They are then cast to the base type so that
                // both branches fill the same list.
                items = projectSubjectsPaginated.Items
                    .Select(i => new ProjectSubjectIdentityModel(customerId, i, ProjectSubjectIdentitiesController.ShowName(i, showNameForSubjectsNotInProject)))
                    .Cast<SubjectIdentityModel>()
                    .ToList();
            }
            else
            {
                // This branch passes pagingParameters.ToBusinessObject() instead of startPage and
                // pageSize, so the local cap is not part of this call.
                var subjectsPaginated = ServiceLocator<ISubjectServices>.Instance.FindSubjects(
                    principal.UserId, customerId, query, null, pagingParameters.ToBusinessObject());
                total = subjectsPaginated.Total;
                items = subjectsPaginated.Items
                    .Select(i => new SubjectIdentityModel(customerId, i, i.ShowName(showNameForSubjectsNotInProject)))
                    .ToList();
            }

            // The response echoes the query, the start and the capped page size, whichever branch
            // produced the items.
            return new SearchResultsModel<SubjectIdentityModel>(query, startPage, pageSize, total, pageSize > 1000, items);
        }

        /// <summary>
        /// A name is shown when the identity itself allows it or the role-level flag is set. For
        /// example, NameAccessible false with the flag true gives true.
        /// </summary>
        internal static bool ShowName(SubjectIdentity identity, bool showNameForSubjectNotInProject)
        {
            return identity.NameAccessible || showNameForSubjectNotInProject;
        }
    }
}

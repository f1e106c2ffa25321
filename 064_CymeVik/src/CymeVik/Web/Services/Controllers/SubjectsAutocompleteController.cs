/*
 * Serves autocomplete suggestions for subject fields on two routes, one scoped to a customer and
 * one to a project within that customer. Each action matches fieldName against a fixed set of
 * names, ignoring case. It forwards the current user's id, the scope ids and the query text to
 * ISubjectServices, or to IProjectSubjectServices for ProjectSpecificId. The customer route passes
 * null as the project and sets RequireProject to false. Any other fieldName throws a plain
 * Exception.
 */
#region

using System;
using System.Collections.Generic;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;

#endregion

namespace CymeVik.Web.Services.Controllers
{
    public class SubjectsAutocompleteController : ApiController
    {
        public SubjectsAutocompleteController()
        {
        }

        /// <summary>
        /// Carries the same permission list as the project-scoped action, but with RequireProject
        /// set to false, as this route has no projectId.
        /// </summary>
        [CymeVikAuthorize(UserPermission.ProjectAdmin, UserPermission.ProjectSecurityManagement, UserPermission.ProjectDataEntry, UserPermission.ProjectReportsCreate,
                            UserPermission.ProjectReportsEdit, UserPermission.ProjectReportsExecute, UserPermission.ProjectReportsView,
                            UserPermission.CustomerReportsCreate, UserPermission.CustomerReportsView,
                            RequireProject = false)]
        [Route("customers/{customerId:int}/subjects/autocomplete/{fieldName}")]
        public IEnumerable<string> Get(int customerId, string fieldName, string query)
        {
            var userId = CymeVikPrincipal.Current.UserId;
            // Case is ignored, so "firstname" and "FIRSTNAME" both select first-name suggestions.
            if (string.Equals(fieldName, "FirstName", StringComparison.OrdinalIgnoreCase))
            {
                // null in the project slot keeps the lookup at customer scope.
                return ServiceLocator<ISubjectServices>.Instance.GetFirstNameAutocomplete(userId, customerId, null, query);
            }
            if (string.Equals(fieldName, "LastName", StringComparison.OrdinalIgnoreCase))
            {
                return ServiceLocator<ISubjectServices>.Instance.GetLastNameAutocomplete(userId, customerId, null, query);
            }
            // ProjectSpecificId is not offered on this route and falls through to the exception.
            if (string.Equals(fieldName, "ReferenceId", StringComparison.OrdinalIgnoreCase))
            {
                return ServiceLocator<ISubjectServices>.Instance.GetReferenceIdAutocomplete(userId, customerId, null, query);
            }
            // An unknown name reaches this throw, and so does a null fieldName, since
            // string.Equals returns false for null.
            throw new Exception("Unexpected fieldName: " + fieldName);
        }

        [CymeVikAuthorize(UserPermission.ProjectAdmin, UserPermission.ProjectSecurityManagement, UserPermission.ProjectDataEntry, UserPermission.ProjectReportsCreate,
                            UserPermission.ProjectReportsEdit, UserPermission.ProjectReportsExecute, UserPermission.ProjectReportsView,
                            UserPermission.CustomerReportsCreate, UserPermission.CustomerReportsView)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/autocomplete/{fieldName}")]
        public IEnumerable<string> Get(int customerId, int projectId, string fieldName, string query)
        {
            var userId = CymeVikPrincipal.Current.UserId;
            if (string.Equals(fieldName, "FirstName", StringComparison.OrdinalIgnoreCase))
            {
                return ServiceLocator<ISubjectServices>.Instance.GetFirstNameAutocomplete(userId, customerId, projectId, query);
            }
            if (string.Equals(fieldName, "LastName", StringComparison.OrdinalIgnoreCase))
            {
                return ServiceLocator<ISubjectServices>.Instance.GetLastNameAutocomplete(userId, customerId, projectId, query);
            }
            if (string.Equals(fieldName, "ProjectSpecificId", StringComparison.OrdinalIgnoreCase))
            {
                // The project-specific id lookup takes userId, projectId and query only, not
                // customerId.
                return ServiceLocator<IProjectSubjectServices>.Instance.GetProjectSpecificIdAutocomplete(userId, projectId, query);
            }
            if (string.Equals(fieldName, "ReferenceId", StringComparison.OrdinalIgnoreCase))
            {
                return ServiceLocator<ISubjectServices>.Instance.GetReferenceIdAutocomplete(userId, customerId, projectId, query);
            }
            throw new Exception("Unexpected fieldName: " + fieldName);
        }
    }
}

/*
 * Searches subject identities for a customer, either across projects or within one project, and
 * returns one page of results together with the total count. The query text is required and the
 * page size is capped. The search is given the caller's id and the roles derived from the
 * permissions in the action context. Whether a row shows the subject's name depends on the route's
 * project setting; on the cross-project route it depends on each identity's own project, or on a
 * customer-level role rule for identities without a project.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web;
using System.Web.Http;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;
using CymeVik.Web.Services.Controllers.Stxapi.Models.Subjects;
using CymeVik.Web.Services.Core;
using CymeVik.Web.Services.Core.Utils;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class ProjectSubjectIdentitiesController : ApiController
    {
        /// <summary>
        /// This is the upper bound applied to take, so a call that asks for everything still gets
        /// at most this many items.
        /// </summary>
        private const int MaxItemsBeforeForcedPaging = 1000;
        
        [CymeVikAuthorize(UserPermission.DataEntry, UserPermission.ElectronicConsent, UserPermission.Query, UserPermission.ConfigureSubjects, UserPermission.ManageUsers, UserPermission.Reconsent, UserPermission.SignatureData, UserPermission.SubjectPublicProfile, UserPermission.Assignments, RequireProject = false)]
        [Route("customers/{customerId:int}/projects/subjects/identities")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/identities")]
        public PartialListModel<ProjectSubjectIdentityModel> GetList(
            int customerId, int? projectId = null, string query = null, string sortBy = null, bool sortReversed = false, int skip = 0, int take = int.MaxValue, int? roleId = null
        )
        {
            // An empty or missing query is rejected before the search runs.
            if (string.IsNullOrEmpty(query))
            {
                throw new Exception("query must be provided.");
            }
            
            var userId = CymeVikPrincipal.Current.UserId;
            
            // Example: take defaults to int.MaxValue and becomes 1000, while take=50 stays 50;
            // skip is passed on unchanged.
            take = Math.Min(take, MaxItemsBeforeForcedPaging);
            
            // The roles are derived from the permissions found for the current action context, and
            // they go to FindProjectSubjects along with the caller's id.
            var securityContext = ActionContextUtils.GetPermissionsForActionContext(ActionContext);
            var roleAssignmentsForAction = UserSecurityContext.GetRolesFromPermissions(securityContext);

            PartialList<ProjectSubjectIdentity> projectSubjects = ServiceLocator<IProjectSubjectServices>.Instance.FindProjectSubjects(
                userId,
                customerId,
                projectId,
                query,
                sortBy,
                sortReversed,
                skip,
                take,
                roleId,
                roleAssignmentsForAction
            );

            IEnumerable<ProjectSubjectIdentityModel> projectSubjectIdentityModels;
            
            // Without a project, each identity decides name visibility through ShowName; the
            // customer-level flag is computed once here and used only for identities that have no
            // ProjectId.
            if (projectId == null)
            {
                var showNameForSubjectNotInProject = UserRoleUtils.ShowNameForSubjectsNotInProject(customerId, CymeVikPrincipal.Current.SecurityContext.RoleAssignments);
                // Select is lazy, so ShowName and its cache lookups run only when the sequence is
                // enumerated.
                projectSubjectIdentityModels = projectSubjects.Items.Select(i =>
                {
                    return new ProjectSubjectIdentityModel(customerId, i, ShowName(i, showNameForSubjectNotInProject));
                });
            }
            else
            {
                // On this route, the IsSubjectNameShown value of one cached project is applied to
                // every row.
                var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId.Value);
                projectSubjectIdentityModels = projectSubjects.Items.Select(i =>
                {
                    return new ProjectSubjectIdentityModel(customerId, i, project.IsSubjectNameShown);
                });
            }
            
            return new PartialListModel<ProjectSubjectIdentityModel>(projectSubjects.Total, projectSubjectIdentityModels);
        }
        
        /// <summary>
        /// An identity without a ProjectId uses the customer-level flag passed in. Otherwise the
        /// cached IsSubjectNameShown of its project decides, which costs one cache lookup per
        /// identity.
        /// </summary>
        internal static bool ShowName(ProjectSubjectIdentity identity, bool showNameForSubjectNotInProject)
        {
            if (identity.ProjectId == null)
            {
                return showNameForSubjectNotInProject;
            }
            var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(identity.ProjectId.Value);
            return project.IsSubjectNameShown;
        }
    }
}

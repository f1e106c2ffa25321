/*
 * Exposes HTTP endpoints that read, list, add, update and remove a subject within a customer's
 * project, checking the caller's permissions before each change reaches the project-subject
 * service. Patch branches on the posted operation. Remove goes through a delete check whose rule
 * depends on whether all data is being removed. Replace either signs or unsigns variable group
 * statuses, or rebuilds the subject from the posted model against the project's variable
 * definitions and saves it. Responses are built from a subject model together with the project's
 * cached blinding method, and the subject search is an internal static helper that filters service
 * results by a free-text query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Subjects;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;
using CymeVik.Web.Services.Controllers.Stxapi.Utils;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using Enums = CymeVik.Common.Core.Enums;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public partial class ProjectSubjectController : ApiController
    {
        [CymeVikAuthorize(Enums.UserPermission.SubjectEntryAccess)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}")]
        public ProjectSubjectModel Get(int customerId, int projectId, int subjectId)
        {
            // The cached project value supplies the blinding method that the response model is
            // built with.
            var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
            // The access check runs before the subject is read, and its bool result is passed to
            // the service Get as the last argument.
            bool allowSensitive = ValidateGetAccess(customerId, projectId, subjectId);

            // Reads the subject on behalf of the current user with true as the fifth argument,
            // unlike the internal lookups in Patch and ValidateAccessAndDelete, which pass no user
            // id and false for both flags.
            var projectSubject = ServiceLocator<IProjectSubjectServices>.Instance.Get(CymeVikPrincipal.Current.UserId, customerId, projectId, subjectId, true,
                                                                                      allowSensitive);
            var model = new ProjectSubjectModel(projectSubject, projectValue.BlindingMethod);
            return model;
        }

        /// <summary>
        /// Holding any one of these permissions admits the caller to the search.
        /// </summary>
        [CymeVikAuthorize(new[] { Enums.UserPermission.ManageRandomizationSubject, Enums.UserPermission.ManageProjectRoles,
                                    Enums.UserPermission.ManageProjectSites, Enums.UserPermission.ManageProjectSetup,
                                    Enums.UserPermission.ManageSubjectEntryInfo, Enums.UserPermission.ManageReadOnlySubjectEntry,
                                    Enums.UserPermission.ManageDataExport, Enums.UserPermission.ManageProjectUsers,
                                    Enums.UserPermission.ViewReports })]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects")]
        public SearchResultsModel<SubjectSearchResultsDataModel> GetList(int customerId, [FromUri]PagingParametersModel pagingParameters,
                                                                         int? projectId = null, string query=null)
        {
            return PerformSubjectSearch(Request, customerId, pagingParameters, projectId, query);
        }

        [CymeVikAuthorize(Enums.UserPermission.SubjectEntryAccess)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}")]
        public ProjectSubjectModel Patch(int customerId, int projectId, int subjectId, ProjectSubjectPatchModel patchModel,
                                         bool allowIncomplete = false, int? variableGroupId = null, bool variableGroupStatusOnly = false)
        {
            var securityContext = CymeVikPrincipal.Current.SecurityContext;

            // Operations other than Remove and Replace fall through to the final return null
            // without any change.
            if (patchModel.Operation == Enums.PatchOperation.Remove)
            {
                ValidateAccessAndDelete(securityContext.UserId, customerId, projectId, subjectId, patchModel.ChangeReason, patchModel.RemoveAllData);
            }
            else if (patchModel.Operation == Enums.PatchOperation.Replace)
            {
                // The site id comes from the stored subject, not from the posted model, so later
                // permission checks run against the site the subject is recorded under.
                var storedSiteId = (int)ServiceLocator<IProjectSubjectServices>.Instance.Get(null, customerId, projectId, subjectId, false, false).SiteId;
                // With variableGroupStatusOnly set, only the posted variable group statuses are
                // used and the rest of the posted model is ignored; this path returns null, as
                // Remove does.
                if (variableGroupStatusOnly)
                {
                    PatchSigningAndUnSigning(securityContext, customerId, projectId, storedSiteId, subjectId, patchModel.ChangeReason,
                                             patchModel.Model.VariableGroupStatuses);
                }
                else
                {
                    // Only this branch returns a model: the subject as built from the posted data
                    // and saved.
                    return PatchUpdate(securityContext, customerId, projectId, storedSiteId, subjectId, allowIncomplete, variableGroupId, patchModel);
                }
            }
            return null;
        }

        [CymeVikAuthorize(Enums.UserPermission.SubjectEntryAccess)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects")]
        public ProjectSubjectModel Post(int customerId, int projectId, ProjectSubjectPostModel model)
        {
            var userSecurityContext = CymeVikPrincipal.Current.SecurityContext;

            // The check uses the posted SiteId, so the caller needs ManageSubjectEntryInfo at the
            // site the subject is being added to.
            if (!userSecurityContext.HasAnyAccess(true, true, true, customerId, null, projectId, model.SiteId, null, Enums.UserPermission.ManageSubjectEntryInfo))
            {
                throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError(Enums.UserRole.SubjectManagement));
            }

            // Add is followed by a fresh Get, so the response reflects the stored subject rather
            // than the posted values.
            ServiceLocator<IProjectSubjectServices>.Instance.Add(CymeVikPrincipal.Current.UserId, projectId, model.SubjectId, model.SiteId);
            var projectSubject = ServiceLocator<IProjectSubjectServices>.Instance.Get(CymeVikPrincipal.Current.UserId, customerId, projectId, model.SubjectId, true, false);

            var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
            var result = new ProjectSubjectModel(projectSubject, projectValue.BlindingMethod);
            return result;
        }

        internal static SearchResultsModel<SubjectSearchResultsDataModel> PerformSubjectSearch(HttpRequestMessage request, int customerId, [FromUri]PagingParametersModel pagingParameters, int? projectId = null, string query = null)
        {
            // The search is scoped to the customer and the current user, and projectId is passed
            // through as given, including null.
            var parameters = new SubjectSearchParameters(customerId, CymeVikPrincipal.Current.UserId)
                             {
                                 ProjectId = projectId,
                                 SearchType = SubjectSearchType.SubjectList,
                                 PerformSearch = true
                             };
            // The caller's role assignments are applied to the parameters before FindSubjects
            // runs.
            parameters.SetRoleRelatedProperties(
                customerId,  CymeVikPrincipal.Current.SecurityContext.RoleAssignments);
            var subjects = ServiceLocator<ISubjectServices>.Instance.FindSubjects(parameters);

            // Each subject is tested by passing its first name, last name, reference id and site
            // name to IsMatch.
            var searcher = new CymeVik.Common.Core.Utils.TextSearcher(query, true);

            // ToList materialises the filtered subjects before mapping, so the text filter runs
            // once over the service results.
            var mapped =
                subjects.Where(v => searcher.IsMatch(v.FirstName, v.LastName, v.ReferenceId, v.SiteName)).ToList().Select(v =>
                                                                                                                          new SubjectSearchResultsDataModel(v));

            // The mapped results and the incoming request are handed to SearchResultsModel.Create,
            // together with the value 1000.
            var result = SearchResultsModel.Create(request, mapped, 1000);
            return result;
        }

        /// <summary>
        /// Resolver handed to ToBusinessObject for each posted variable id; an id missing from the
        /// project's definitions throws a plain Exception naming that id, which aborts the update
        /// before Save is called.
        /// </summary>
        private static DataEntryVariableDefinition GetVariable(int variableId, IDictionary<int, DataEntryVariableDefinition> variables)
        {
            DataEntryVariableDefinition item;
            if (variables.TryGetValue(variableId, out item))
            {
                return item;
            }
            throw new Exception(string.Format("Could not find variable definition for variable id {0}", variableId));
        }

        private ProjectSubjectModel PatchUpdate(Business.Security.UserSecurityContext securityContext, int customerId, int projectId, int siteId,
                                                int subjectId, bool allowIncomplete,
                                                int? variableGroupId, ProjectSubjectPatchModel patchModel)
        {
            // Runs first, so a caller without access fails before any definitions are loaded; the
            // result is true only when the caller is logged in as this subject, and it is passed
            // on to Save.
            var userCanUpdateEnrollmentInfo = ValidateUserCanUpdateSubjectData(securityContext, customerId, projectId, siteId, subjectId);
            var variables = ServiceLocator<IDataEntryServices>.Instance.GetVariableDefinitions(customerId, projectId);
            // ToDictionary throws if two definitions share a VariableId.
            var variableDictionary = variables.ToDictionary(v => v.VariableId);
            var businessObject = patchModel.Model.ToBusinessObject(projectId, subjectId, v => GetVariable(v, variableDictionary));
            // Rejects a posted model whose project or subject id differs from the route values.
            ValidateModelMatchesParameters(projectId, subjectId, businessObject);
            var results = ServiceLocator<IProjectSubjectServices>.Instance.Save(securityContext.UserId, userCanUpdateEnrollmentInfo, 
                                                                                customerId, businessObject, allowIncomplete, variableGroupId, patchModel.ChangeReason, variables);
            // Save reports problems as a collection; any entry becomes a WebApiException carrying
            // all of them, so a response is built only after a save with no reported problems.
            if (results.Any())
            {
                throw new WebApiException(results);
            }

            var projectValue = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);

            // The response is built from the posted business object, not re-read from storage.
            return new ProjectSubjectModel(businessObject, projectValue.BlindingMethod);
        }

        private static void PatchSigningAndUnSigning(Business.Security.UserSecurityContext userSecurityContext, int customerId, int projectId, int siteId,
                                                     int subjectId, string changeReason, IEnumerable<VariableGroupStatusModel> postedStatusModels)
        {
            // Deferred Select: statuses are converted only when the validator enumerates them, and
            // null is passed where the update path passes a variable resolver.
            var postedStatuses = postedStatusModels.Select(m => m.ToBusinessObject(projectId, subjectId, null));
            var service = ServiceLocator<IProjectSubjectServices>.Instance;

            // The read of existing statuses and the sign or unsign call share one SqlContext,
            // which is also handed any exception thrown inside.
            using (var dc = new Data.Core.SqlContext())
            {
                try
                {
                    var existing = service.GetVariableGroupStatuses(projectId, subjectId, dc);
                    // Only the statuses returned by the validator are passed on to be signed or
                    // unsigned.
                    var valid = DataEntryControllerUtils.ValidateSigningAndUnSigning(userSecurityContext, customerId, projectId, siteId, postedStatuses, existing);
                    service.SignOrUnSignVariableGroupStatuses(userSecurityContext.UserId, projectId, subjectId, changeReason, valid, dc);
                }
                catch (Exception e)
                {
                    // The exception is passed to the context's HandleException rather than
                    // rethrown here.
                    dc.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Loads the stored subject for its site and data flag, then applies one of two rules
        /// before deleting: removing all data needs ManageCustomer, while a plain removal is
        /// refused when the subject has data and otherwise needs ManageSubjectEntryInfo.
        /// </summary>
        private void ValidateAccessAndDelete(int userId, int customerId, int projectId, int subjectId, string changeReason, bool removeAllData)
        {
            var model = ServiceLocator<IProjectSubjectServices>.Instance.Get(null, customerId, projectId, subjectId, false, false);
            var userSecurityContext = CymeVikPrincipal.Current.SecurityContext;
            if (removeAllData)
            {
                if (!userSecurityContext.HasAnyAccess(true, true, true, customerId, null, projectId, model.SiteId, null, Enums.UserPermission.ManageCustomer))
                {
                    throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError(Enums.UserRole.ProjectManagement));
                }
            }
            else
            {
                if (model.HasData)
                {
                    // Without removeAllData, a subject that has data is rejected regardless of the
                    // caller's permissions.
                    throw new WebApiException(ErrorDefinition.Subject.CannotRemoveFromProjectWhenHasData.ToError());
                }
                var permissions = new[] { Enums.UserPermission.ManageSubjectEntryInfo };
                if (!userSecurityContext.HasAnyAccess(true, true, true, customerId, null, projectId, model.SiteId, null, permissions))
                {
                    throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "", permissions);
                }
            }

            ServiceLocator<IProjectSubjectServices>.Instance.Delete(userId, projectId, subjectId, changeReason);
        }

        /// <summary>
        /// Returns false for callers not logged in as a subject, leaving the permission check to
        /// the calling method.
        /// </summary>
        private bool ValidateIfSubject(Business.Security.UserSecurityContext userSecurityContext, int subjectId)
        {
            // see if we are logged in as a subject. If we are validate the subject true is returned. Throws error if invalid subject
            if (userSecurityContext.SubjectId.HasValue)
            {
                if (userSecurityContext.SubjectId.Value != subjectId)
                {
                    throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "SubjectId incorrect", new[] { Enums.UserPermission.SubjectAccess });
                }
                return true;
            }

            return false;
        }

        private static void ValidateModelMatchesParameters(int projectId, int subjectId, ProjectSubject projectSubject)
        {
            if (projectSubject.ProjectId != projectId || projectSubject.SubjectId!=subjectId)
            {
                throw new WebApiException(ErrorDefinition.General.CompositeKeyValidationError.ToError(string.Format("ProjectId:{0}, SubjectId:{1}", projectId, subjectId), "Validate entity values"));
            }
        }

        /// <summary>
        /// A caller logged in as this subject passes with true and no permission check; anyone else
        /// needs ManageSubjectEntryInfo at the site and gets false, or the method throws.
        /// </summary>
        private bool ValidateUserCanUpdateSubjectData(Business.Security.UserSecurityContext userSecurityContext, int customerId, int projectId, int? siteId, int subjectId)
        {
            if (ValidateIfSubject(userSecurityContext, subjectId))
            {
                return true;
            }

            if (!userSecurityContext.HasAnyAccess(true, true, true, customerId, null, projectId, siteId, null, Enums.UserPermission.ManageSubjectEntryInfo))
            {
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "", new[] { Enums.UserPermission.ManageSubjectEntryInfo });
            }

            return false;
        }
    }
}

/*
 * Serves the Web API routes that read, create, update and delete a subject's encounters, and that
 * sign or unsign an encounter's variable groups. Most actions first look up the subject's site in
 * the project, which throws if the subject is not in it. They then check the caller's permissions
 * at that site or subject scope before calling IEncounterServices. Post and the full-update branch
 * of Patch both go through SaveEncounter, which maps the posted model onto the project's variable
 * definitions, saves it and turns any returned errors into a WebApiException. The signing branch
 * does its reads, validation and write inside one SqlContext with a locked connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Data.Dao.Encounters;
using CymeVik.Business.Encounters;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Data.Core;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;
using CymeVik.Web.Services.Controllers.Stxapi.Utils;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public partial class EncountersController : ApiController
    {
        /// <summary>
        /// Passed as the permission set to HasAnyAccess in ValidateCallerCanUpdateSubjectData, so
        /// Post and the full-update branch of Patch share one rule.
        /// </summary>
        private static readonly UserPermission[] PostAndPutPermissions = new[] { UserPermission.SubjectDataEntry, UserPermission.SubjectProxyDataEntry };

        [CymeVikAuthorize(UserPermission.DataEntryUpdate)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}")]
        public void Delete(int customerId, int projectId, int encounterId, string changeReason = null)
        {
            // Deletes by customer, project and encounter id; when no change reason is given, null
            // passes through to the service.
            ServiceLocator<IEncounterServices>.Instance.Delete(CymeVikPrincipal.Current.UserId, customerId, projectId, encounterId, changeReason);
        }

        [CymeVikAuthorize(UserPermission.SubjectQuery)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}")]
        public EncounterModel Get(int customerId, int projectId, int subjectId, int encounterId)
        {
            // The value returned by the access check is passed as the last argument below and
            // decides whether the encounter is read for double data entry.
            var forDoubleDataEntry = ValidateGetAccess(customerId, projectId, subjectId);

            var encounter = ServiceLocator<IEncounterServices>.Instance.GetEncounter(CymeVikPrincipal.Current.UserId, customerId, projectId, subjectId, encounterId, null, forDoubleDataEntry);

            return new EncounterModel(encounter);
        }

        [CymeVikAuthorize(UserPermission.SubjectQuery)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters")]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters/{encounterId:int}")]
        public EncounterModel Patch(int customerId, int projectId, int subjectId, ChangeReasonPatchModel<EncounterModel> patchModel, int? encounterId = null, int? variableGroupId = null, bool allowIncomplete = false, bool variableGroupStatusOnly = false)
        {
            var securityContext = CymeVikPrincipal.Current.SecurityContext;

            // Delete removes the encounter, and Update either signs or unsigns group statuses or
            // saves the whole encounter. Any other operation falls through to return null.
            if (patchModel.Operation == PatchOperation.Delete)
            {
                // The site is resolved first so the delete check can be scoped to it; a subject
                // outside the project fails here with a composite-key error before any permission
                // check.
                var siteId = GetSiteId(projectId, subjectId, null);
                ValidateDeleteAccess(securityContext, customerId, projectId, siteId);

                // encounterId is optional because the route without an encounter id also reaches
                // this action, but a delete cannot run without it.
                if (!encounterId.HasValue)
                {
                    throw new WebApiException(ErrorDefinition.General.RequiredParameterMissing.ToError("EncounterId"));
                }
                ServiceLocator<IEncounterServices>.Instance.Delete(securityContext.UserId, customerId, projectId, encounterId.Value, patchModel.ChangeReason);
            }
            else if (patchModel.Operation == PatchOperation.Update)
            {
                // In this branch only the posted VariableGroupStatuses are used, and the action
                // returns null instead of a model.
                if (variableGroupStatusOnly) 
                {
                    if (!encounterId.HasValue)
                    {
                        throw new WebApiException(ErrorDefinition.General.RequiredParameterMissing.ToError("EncounterId"));
                    }

                    PatchSigningAndUnSigning(securityContext, customerId, projectId, subjectId, encounterId.Value, patchModel.ChangeReason, patchModel.Model.VariableGroupStatuses);
                }
                else
                {
                    var siteId = GetSiteId(projectId, subjectId, null);
                    ValidateCallerCanUpdateSubjectData(securityContext, customerId, projectId, siteId, subjectId);

                    // A caller whose security context carries a subject id is treated as the
                    // subject entering data; the flag is passed to Save.
                    var callerIsSubject = securityContext.SubjectId != null;
                    var changeReason = patchModel.ChangeReason;
                    return SaveEncounter(securityContext, customerId, projectId, subjectId, encounterId, allowIncomplete, variableGroupId, patchModel.Model, callerIsSubject, changeReason, false);
                }
            }

            return null;
        }

        [CymeVikAuthorize(UserPermission.SubjectDataEntry, UserPermission.SubjectProxyDataEntry)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/encounters")]
        public EncounterModel Post(int customerId, int projectId, EncounterModel model, int subjectId, int? variableGroupId = null, bool allowIncomplete = false)
        {
            var securityContext = CymeVikPrincipal.Current.SecurityContext;
            var siteId = GetSiteId(projectId, subjectId, null);
            ValidateCallerCanUpdateSubjectData(securityContext, customerId, projectId, siteId, subjectId);

            var callerIsSubject = securityContext.SubjectId != null;
            // A null encounter id makes this a new encounter, and creation carries no change
            // reason.
            return SaveEncounter(securityContext, customerId, projectId, subjectId, null, allowIncomplete, variableGroupId, model, callerIsSubject, null, false);
        }

        /// <summary>
        /// Builds an id lookup from the project's variable definitions and converts the model with
        /// it. It saves through IEncounterServices and throws one WebApiException carrying every
        /// returned error. If there are none, it returns a model built from the same encounter
        /// object that was saved.
        /// </summary>
        private static EncounterModel SaveEncounter(UserSecurityContext securityContext, int customerId, int projectId, int subjectId, int? encounterId, bool allowIncomplete, int? variableGroupId, EncounterModel model, bool callerIsSubject, string changeReason, bool forDoubleDataEntry)
        {
            var variables = ServiceLocator<IDataEntryServices>.Instance.GetVariableDefinitions(customerId, projectId);
            // ToDictionary throws if two definitions share a VariableId, so the definitions must
            // be unique per project.
            var variableDictionary = variables.ToDictionary(v => v.VariableId);

            // Each variable id in the posted model is resolved through GetVariable, so an id the
            // project does not define aborts the save before anything is written.
            var encounter = model.ToBusinessObject(projectId, subjectId, encounterId, v => GetVariable(v, variableDictionary));

            // The same definition list used for mapping is handed to Save.
            var errors = ServiceLocator<IEncounterServices>.Instance.Save(securityContext.UserId, callerIsSubject, customerId, encounter, allowIncomplete, variableGroupId, changeReason, forDoubleDataEntry, variables: variables);
            if (errors.Any())
            {
                throw new WebApiException(errors);
            }

            return new EncounterModel(encounter);
        }

        /// <summary>
        /// Callers outside a transaction pass null for the context. The signing path passes its own
        /// context so the lookup runs on the locked connection. A missing site gives an error whose
        /// key text reads, for example, "ProjectId:5, SubjectId:12".
        /// </summary>
        private static int GetSiteId(int projectId, int subjectId, SqlContext sqlContext)
        {
            var siteId = ServiceLocator<IProjectSubjectServices>.Instance.GetSiteId(projectId, subjectId, sqlContext);
            if (siteId == null)
            {
                throw new WebApiException(ErrorDefinition.General.CompositeKeyValidationError.ToError($"ProjectId:{projectId}, SubjectId:{subjectId}", "Subject not in project"));
            }
            return siteId.Value;
        }

        private static void PatchSigningAndUnSigning(UserSecurityContext securityContext, int customerId, int projectId, int subjectId, int encounterId, string changeReason, IEnumerable<VariableGroupStatusModel> postedStatusModels)
        {
            // Statuses of any other category are dropped. Select is lazy, so each conversion runs
            // only when the statuses are enumerated during validation inside the using block.
            var postedStatuses = postedStatusModels.Where(s => s.Category == VariableGroupCategory.Encounter).Select(m => m.ToBusinessObject(projectId, subjectId, encounterId)); // only encounter category is supported at this time
            var dataEntryService = ServiceLocator<IEncounterServices>.Instance;
            using (var sqlContext = new SqlContext(lockDbConnection: true))
            {
                try
                {
                    var siteId = GetSiteId(projectId, subjectId, sqlContext);
                    var encounter = Business.Data.Dao.Encounters.EncounterDAO.Get(projectId, subjectId, encounterId, sqlContext);
                    // Current statuses are read for the interval of the stored encounter, not an
                    // interval taken from the request.
                    var currentStatuses = dataEntryService.GetVariableGroupStatuses(projectId, encounter.IntervalId, subjectId, encounterId, sqlContext);
                    // The posted statuses are checked against the current ones at the subject's
                    // site, and only the validated set is applied below.
                    var validatedStatuses = DataEntryControllerUtils.ValidateSigningAndUnSigning(securityContext, customerId, projectId, siteId, postedStatuses, currentStatuses);

                    dataEntryService.SignOrUnSignVariableGroupStatuses(securityContext.UserId, projectId, subjectId, encounterId, changeReason, validatedStatuses, sqlContext);

                }
                catch (Exception ex)
                {
                    // Any exception from the lookups, validation or write is handed to the SQL
                    // context's HandleException.
                    sqlContext.HandleException(ex);
                }
            }   
        }

        /// <summary>
        /// Missing ids raise a plain System.Exception naming the id, not a WebApiException.
        /// </summary>
        private static Business.VariableGroups.DataEntryVariableDefinition GetVariable(int variableId, IDictionary<int, Business.VariableGroups.DataEntryVariableDefinition> variables)
        {
            Business.VariableGroups.DataEntryVariableDefinition ret;
            if (variables.TryGetValue(variableId, out ret))
            {
                return ret;
            }
            throw new System.Exception($"Could not find variable definition for variable id {variableId}");
        }

        /// <summary>
        /// Delete accepts DataEntryUpdate or SubjectDataEntry at customer, project and site scope;
        /// unlike the update check, no subject id is passed.
        /// </summary>
        private void ValidateDeleteAccess(UserSecurityContext securityContext, int customerId, int projectId, int siteId)
        {
            var allowedPermissions = new[] { UserPermission.DataEntryUpdate, UserPermission.SubjectDataEntry };
            if (!securityContext.HasAnyAccess(true, true, true, customerId: customerId, projectId: projectId, siteId: siteId, permissions: allowedPermissions))
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "", allowedPermissions);
        }

        /// <summary>
        /// Returns false for callers that are not a subject. A subject caller gets true only when
        /// its own subject id matches the route's; any other subject id throws
        /// NotAuthorizedException naming SubjectProxyDataEntry.
        /// </summary>
        private bool ValidateIfSubject(UserSecurityContext securityContext, int subjectId)
        {
            if (securityContext.SubjectId != null)
            {
                if (securityContext.SubjectId.Value != subjectId)
                    throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "SubjectId incorrect", UserPermission.SubjectProxyDataEntry);

                return true;
            }

            return false;
        }

        private void ValidateCallerCanUpdateSubjectData(UserSecurityContext securityContext, int customerId, int projectId, int siteId, int subjectId)
        {
            // Adds the subject id to the scope, so access is checked down to the individual
            // subject.
            if (!securityContext.HasAnyAccess(true, true, true, customerId: customerId, projectId: projectId, siteId: siteId, subjectId: subjectId, permissions: PostAndPutPermissions))
                throw new NotAuthorizedException(this.GetFullName(), this.GetActionName(), "", PostAndPutPermissions);
        }
    }
}

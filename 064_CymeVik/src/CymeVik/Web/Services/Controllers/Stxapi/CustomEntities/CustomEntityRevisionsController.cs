/*
 * Reads, creates, updates, deletes and locks revisions of a custom entity for a subject. Get and
 * the Lock, Unlock and Delete patch operations call the custom entity service directly, while
 * Update and Post both funnel into Save. Save builds a lookup of the project's variable
 * definitions, uses it to convert the web model to a DataEntryEncounter, asks the service to save,
 * and turns any returned messages into a WebApiException; on success the encounter is wrapped back
 * into a model.
 */
using CymeVik.Business.Encounters;
using CymeVik.Business.Security;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.CustomEntities;
using CymeVik.Web.Services.Core;
using CymeVik.Web.UI.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using UserSecurityContext = CymeVik.Business.Security.UserSecurityContext;

namespace CymeVik.Web.Services.Controllers.Stxapi.CustomEntities
{
    public class CustomEntityRevisionsController : ApiController
    {
        [CymeVikAuthorize2(EntityType.CustomEntityEncounter, AccessLevel.Reader)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/custom-entities/{customEntityId:int}/revisions/{revisionId:int}")]
        public CustomEntityRevisionModel Get(int customerId, int projectId, int subjectId, int customEntityId, int revisionId)
        {
            // A revisionId of zero or less is passed to the service as null, so a request for
            // revisions/0 or a negative id sends no revision id at all.
            int? revId = revisionId > 0 ? revisionId : (int?)null;
            var revisionDetails = ServiceLocator<ICustomEntityServices>.Instance.GetCustomEntityAndOneRevision(CymeVikPrincipal.Current.UserId, customerId, projectId, subjectId, customEntityId, revId);
            return new CustomEntityRevisionModel(revisionDetails);
        }
        [CymeVikAuthorize2(EntityType.CustomEntityEncounter, AccessLevel.Editor)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/custom-entities/{customEntityId:int}/revisions/{revisionId:int}")]
        public CustomEntityRevisionModel Patch(int customerId, int projectId, int subjectId, int customEntityId, int revisionId,
            ChangeReasonPatchModel<CustomEntityRevisionModel> patchModel, bool? allowIncomplete = false)
        {
            UserSecurityContext securityContext = CymeVikPrincipal.Current.SecurityContext;
            if (patchModel.Operation == PatchOperation.Delete)
            {
                ServiceLocator<ICustomEntityServices>.Instance.DeleteRevision(securityContext.UserId, customerId, projectId, customEntityId, revisionId, patchModel.ChangeReason);
            }
            else if (patchModel.Operation == PatchOperation.Lock)
            {
                ServiceLocator<ICustomEntityServices>.Instance.LockRevision(projectId, subjectId, customEntityId, revisionId, true, securityContext.UserId);
            }
            else if (patchModel.Operation == PatchOperation.Unlock)
            {
                ServiceLocator<ICustomEntityServices>.Instance.LockRevision(projectId, subjectId, customEntityId, revisionId, false, securityContext.UserId);
            }
            else if (patchModel.Operation == PatchOperation.Update)
            {
                if (patchModel.Model == null)
                    throw new WebApiException(ErrorDefinition.General.NotAllowed.ToError("A model must be specified to do an update"));

                // Route values overwrite any Id and CustomEntityId carried in the body, so the URL
                // always determines which revision is saved.
                patchModel.Model.Id = revisionId;
                patchModel.Model.CustomEntityId = customEntityId;

                // allowIncomplete == true turns a null query value into false; Update passes no
                // source revision and marks the caller as not the subject.
                return Save(securityContext, customerId, projectId, subjectId, patchModel.Model,
                    allowIncomplete == true, null, false, patchModel.ChangeReason);
            }
            else
            {
                throw new Exception("Custom Entity Revisions Controller does not support Patch operation " + patchModel.Operation);
            }
            // Delete, Lock and Unlock echo back the request's model, which may be null.
            return patchModel.Model;
        }
        [CymeVikAuthorize2(EntityType.CustomEntityEncounter, AccessLevel.Inserter)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/subjects/{subjectId:int}/custom-entities/{customEntityId:int}/revisions/")]
        public CustomEntityRevisionModel Post(int customerId, int projectId, int subjectId, CustomEntityRevisionPostModel model, int customEntityId, bool? allowIncomplete = false)
        {
            UserSecurityContext securityContext = CymeVikPrincipal.Current.SecurityContext;

            CustomEntityRevisionModel revisionModel = model.ToRevisionModel();
            // The route's customEntityId replaces whatever the converted model holds, and Save
            // throws if it is missing.
            revisionModel.CustomEntityId = customEntityId;

            // Post differs from Update by passing the body's SourceCustomEntityRevisionId and no
            // change reason.
            return Save(securityContext, customerId, projectId, subjectId, revisionModel,
                allowIncomplete == true, model.SourceCustomEntityRevisionId, false, null);
        }

        /// <summary>
        /// Both call sites in this controller pass false for callerIsSubject.
        /// </summary>
        private static CustomEntityRevisionModel Save(UserSecurityContext securityContext, int customerId, int projectId, int subjectId, CustomEntityRevisionModel model, bool allowIncomplete, int? sourceRevisionId, bool callerIsSubject, string changeReason)
        {
            if (!model.CustomEntityId.HasValue)
            {
                throw new Exception("Custom Entity Revisions require a CustomEntityId");
            }
            IList<DataEntryVariableDefinition> varDefinitions = ServiceLocator<IDataEntryServices>.Instance.GetVariableDefinitions(customerId, projectId);

            // ToDictionary throws if two definitions share a VariableId; the dictionary lets
            // GetVariable resolve each id by key.
            var variableDictionary = varDefinitions.ToDictionary(v => v.VariableId);

            // The lambda resolves ids through GetVariable, which throws for an id not among the
            // project's definitions.
            DataEntryEncounter cer = model.ToBusinessObject(projectId, subjectId,
                       v => GetVariable(v, variableDictionary));

            var results = ServiceLocator<ICustomEntityServices>.Instance.Save(securityContext.UserId, callerIsSubject, customerId, cer, allowIncomplete, sourceRevisionId, changeReason, varDefinitions);
            // A non-empty result counts as failure: the whole list goes to the client in a
            // WebApiException and no model is returned.
            if (results.Any())
            {
                throw new WebApiException(results);
            }
            // The response is built from the same cer object that was passed to the service's
            // Save.
            return new CustomEntityRevisionModel(cer);
        }

        private static DataEntryVariableDefinition GetVariable(int variableId, IDictionary<int, DataEntryVariableDefinition> variables)
         {
             DataEntryVariableDefinition variable;
             if (variables.TryGetValue(variableId, out variable))
                 return variable;
             throw new Exception(string.Format("Could not find variable definition for variable id {0}", variableId));
         }
    }
}

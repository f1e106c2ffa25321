/*
 * Returns a project's data-entry variable groups behind an ETag built from the latest
 * variable-group update date, so an unchanged project can be answered without loading any groups.
 * Groups come from one interval or from the whole project. An optional calculable entity type both
 * tells the service to drop external variables and filters the groups and variables afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Api.Models;
using CymeVik.Web.Services.Core;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core;

namespace CymeVik.Web.Services.Controllers.Api
{
    [RouteBase("api")]
    public class ApiVariableGroupsController : ApiController
    {
        [CymeVikAuthorize(UserRole.All, UserRole.PortalUser)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/variablegroups/")]
        public ETagResponseMessage<IEnumerable<ApiVariableGroupRevisionModel>> GetList(int customerId, int projectId,
            int? intervalId = null, CalculableEntityType.CalculableEntityTypeEnum? entityType = null)
        {
            ETagResponseMessage<IEnumerable<ApiVariableGroupRevisionModel>> etagResponse = GetEtagResponse(projectId);

            // When the response has not expired, it is returned at once, before any groups are
            // loaded.
            if (!etagResponse.Expired) { return etagResponse; }

            List<DataEntryVariableGroupDefinition> variableGroups;

            // External variables are excluded only for a concrete entity type other than
            // SelectedVariables, while null or SelectedVariables keeps them.
            bool excludeExternalVariables = entityType != null &&
                                            entityType != CalculableEntityType.CalculableEntityTypeEnum.SelectedVariables;

            if (intervalId != null)
            {
                variableGroups = ServiceLocator<IVariableGroupServices>.Instance.GetVariableGroupsForInterval(customerId, projectId, intervalId.Value,
                    excludeExternalVariables);
            }
            else
            {
                variableGroups = ServiceLocator<IVariableGroupServices>.Instance.GetVariableGroupsForProject(customerId, projectId, true, false, excludeExternalVariables);
            }

            // With no groups, the response goes back without SetData having been called on it.
            if (variableGroups == null || variableGroups.Count == 0) { return etagResponse; }

            IEnumerable<ApiVariableGroupRevisionModel> models = FilterByEntityTypeAndCreateModels(variableGroups, entityType);

            etagResponse.SetData(models);

            return etagResponse;
        }

        private ETagResponseMessage<IEnumerable<ApiVariableGroupRevisionModel>> GetEtagResponse(int projectId)
        {
            // A project with no recorded update date falls back to DateTime.MinValue, so an ETag
            // can still be built.
            DateTime lastUpdateDate = ServiceLocator<IVariableGroupServices>.Instance.GetMaxLastUpdateDateForProject(projectId) ?? DateTime.MinValue;
            return new ETagResponseMessage<IEnumerable<ApiVariableGroupRevisionModel>>(Request, lastUpdateDate);
        }

        private static IEnumerable<ApiVariableGroupRevisionModel> FilterByEntityTypeAndCreateModels(List<DataEntryVariableGroupDefinition> variableGroups,
            CalculableEntityType.CalculableEntityTypeEnum? entityType)
        {
            // Without a concrete entity type, every group is mapped lazily and unchanged, with no
            // category or variable filtering.
            if (entityType == null || entityType == CalculableEntityType.CalculableEntityTypeEnum.SelectedVariables)
            {
                return variableGroups.Select(vg => new ApiVariableGroupRevisionModel(vg));
            }

            CalculableEntityType calculableEntityType = CalculableEntityType.GetByEntityType(entityType.Value);
            List<ApiVariableGroupRevisionModel> models = new List<ApiVariableGroupRevisionModel>();
            foreach (DataEntryVariableGroupDefinition variableGroup in variableGroups)
            {
                // A group whose category the entity type does not include is dropped entirely,
                // along with all its variables.
                if (!calculableEntityType.CategoryIncluded(variableGroup.Category)) { continue; }
                ApiVariableGroupRevisionModel model = new ApiVariableGroupRevisionModel(variableGroup);
                models.Add(model);
                List<ApiVariableModel> allowedVariables = new List<ApiVariableModel>();
                foreach (ApiVariableModel variable in model.Variables)
                {
                    // System variables are judged only by the static IsSystemVariableAllowed
                    // check, whatever the group's category. Other variables are kept when the
                    // entity type includes their variable type for this category.
                    if (SystemVariableEnum.IsSystemVariable(variable.Id))
                    {
                        if (CalculableEntityType.IsSystemVariableAllowed(variable.Id)) { allowedVariables.Add(variable); }
                        continue;
                    }
                    if (calculableEntityType.VariableTypeForExternalVariablesIncluded(variableGroup.Category,
                        VariableType.GetByInt(variable.Type)))
                    {
                        allowedVariables.Add(variable);
                    }
                }
                // The variable list is replaced after the model was already added to the list, so
                // the returned list holds the filtered variables.
                model.Variables = allowedVariables;
            }
            return models;
        }
    }
}

/*
 * Returns a project's variable groups behind an ETag built from the latest variable-group update
 * date in the project. GetList builds the ETag response first and returns it unchanged when the
 * client's tag is not expired, so no groups are loaded in that case. Otherwise it loads the groups
 * for one interval or for the whole project. It then filters them by calculable entity type. With
 * no entity type, or with GroupAwareMeasurement, every group that has at least one variable
 * passes. Any other type excludes project variable groups at load time, drops disallowed
 * categories, and prunes each remaining group's variables by type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.PortalApi.Models;
using CymeVik.Web.Services.Core;

namespace CymeVik.Web.Services.Controllers.PortalApi
{
    [RouteBase("api")]
    public class ApiVariableGroupsController : ApiController
    {
        [CymeVikAuthorize(UserPermission.DataScreenEdit, UserPermission.QueryEdit)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/variablegroups/")]
        public ETagResponseMessage<IEnumerable<ApiVariableGroupRevisionModel>> GetList(int customerId, int projectId, int? intervalId = null, CalculableEntityType.CalculableEntityTypeEnum? entityType = null)
        {
            // The ETag is computed before any group query, so a request with an unexpired tag
            // costs only the max-date lookup.
            var response = GetEtagResponse(customerId, projectId);

            // If the ETag isn't expired, don't get any data
            if (!response.Expired)
            {
                return response;
            }

            IList<DataEntryVariableGroupDefinition> variableGroups;
            // True only for a non-null type other than GroupAwareMeasurement. For example, null
            // gives false, GroupAwareMeasurement gives false, and any other value gives true.
            var excludeProjectVariableGroups = entityType.HasValue && entityType != CalculableEntityType.CalculableEntityTypeEnum.GroupAwareMeasurement;

            if (intervalId != null)
            {
                variableGroups = ServiceLocator<IVariableGroupServices>.Instance.GetVariableGroupsForInterval(false, customerId, projectId, intervalId.Value, excludeProjectVariableGroups);
            }
            else
            {
                // The project-wide load includes project form variables. Project variable groups
                // are excluded by the same flag as in the interval branch.
                variableGroups = ServiceLocator<IVariableGroupServices>.Instance.GetVariableGroupsForProject(false, customerId, projectId, includeProjectFormVariables: true, excludeProjectFormVariables: false, excludeProjectVariableGroups: excludeProjectVariableGroups);
            }

            if (variableGroups == null || variableGroups.Count == 0)
            {
                // A null or empty result returns the response without calling SetData, so no model
                // list is attached.
                return response;
            }

            var models = FilterByEntityTypeAndCreateModels(variableGroups, entityType);

            response.SetData(models);

            return response;
        }

        private ETagResponseMessage<IEnumerable<ApiVariableGroupRevisionModel>> GetEtagResponse(int customerId, int projectId)
        {
            // A null maximum date is replaced by DateTime.MinValue, so the ETag is always built
            // from a concrete date.
            var lastUpdateDate = ServiceLocator<IVariableGroupServices>.Instance.GetMaxLastUpdateDateForProject(customerId, projectId) ?? DateTime.MinValue;
            return new ETagResponseMessage<IEnumerable<ApiVariableGroupRevisionModel>>(Request, lastUpdateDate);
        }

        private static IEnumerable<ApiVariableGroupRevisionModel> FilterByEntityTypeAndCreateModels(IList<DataEntryVariableGroupDefinition> variableGroups, CalculableEntityType.CalculableEntityTypeEnum? entityType)
        {
            // This is the case where GetList did not exclude project groups. Only groups whose
            // model has no variables are dropped, and the sequence stays lazy.
            if (entityType == null || entityType == CalculableEntityType.CalculableEntityTypeEnum.GroupAwareMeasurement)
            {
                return variableGroups
                    .Select(vg => new ApiVariableGroupRevisionModel(vg))
                    .Where(vg => vg.Variables.Any());
            }

            // Null returned above, so entityType has a value here and GetValueOrDefault yields it.
            var variableGroupsForEntityType = CalculableEntityType.GetByEntityType(entityType.GetValueOrDefault());
            var allowedVariableGroups = new List<ApiVariableGroupRevisionModel>();

            foreach (var dataEntryVariableGroupDefinition in variableGroups)
            {
                // Exclude if variable groups category isn't allowed for the current entity type
                if (!variableGroupsForEntityType.CategoryIncluded(dataEntryVariableGroupDefinition.Category))
                {
                    continue;
                }

                var variableGroupRevisionModel = new ApiVariableGroupRevisionModel(dataEntryVariableGroupDefinition);

                // Exclude the entire group if there aren't any variables
                if (!variableGroupRevisionModel.Variables.Any())
                {
                    continue;
                }

                // The group is added before its variables are pruned. The later assignment
                // replaces Variables on this same object, so the returned list holds the pruned
                // set. Emptiness was checked on the unpruned variables.
                allowedVariableGroups.Add(variableGroupRevisionModel);

                var allowedVariableModels = new List<ApiVariableModel>();

                foreach (var variableModel in variableGroupRevisionModel.Variables)
                {
                    // System variables skip the per-category variable-type rule. They are kept
                    // only if IsSystemVariableAllowed accepts their id, and that call receives no
                    // entity type.
                    if (SystemVariableEnum.IsSystemVariable(variableModel.Id))
                    {
                        if (CalculableEntityType.IsSystemVariableAllowed(variableModel.Id))
                        {
                            allowedVariableModels.Add(variableModel);
                        }
                    }
                    // Exclude variable types the entity type doesn't allow for this category
                    else if (variableGroupsForEntityType.VariableTypeForExternalVariablesIncluded(dataEntryVariableGroupDefinition.Category, VariableType.GetByInt(variableModel.Type)))
                    {
                        allowedVariableModels.Add(variableModel);
                    }
                }

                // Set the variables to only the allowed ones; this creates a new collection
                variableGroupRevisionModel.Variables = allowedVariableModels;
            }

            return allowedVariableGroups;
        }
    }
}

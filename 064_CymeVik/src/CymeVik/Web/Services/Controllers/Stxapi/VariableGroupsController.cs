/*
 * Lists a project's variable groups as revision models, behind an ETag built from the project's
 * latest variable-group update time. The list can be limited to one interval and to what a
 * calculable entity type may use. GetList checks the ETag first and loads groups only when the
 * client's copy is stale, and the interval id decides which service query runs.
 * FilterByEntityTypeAndCreateModels then drops groups whose category the entity type excludes and
 * trims each remaining group's variables to the ones it allows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.Services.Controllers.Stxapi.Models.DataEntry;
using CymeVik.Web.Services.Core;
using CalculableEntityTypeEnum = CymeVik.Common.Core.Enums.CalculableEntityType;

namespace CymeVik.Web.Services.Controllers.Stxapi
{
    public class VariableGroupsController : ApiController
    {
        [CymeVikAuthorize(UserRole.SystemAdministrator, UserRole.BackOfficeUser)]
        [Route("customers/{customerId:int}/projects/{projectId:int}/variablegroups/")]
        public ETagResponseMessage<IEnumerable<VariableGroupRevisionModel>> GetList(int customerId, int projectId, int? intervalId = null, CalculableEntityTypeEnum.CalculableEntityTypeEnum? entityType = null)
        {
            ETagResponseMessage<IEnumerable<VariableGroupRevisionModel>> etagResponse = GetEtagResponse(projectId);
            if (!etagResponse.Expired)
            {
                return etagResponse;
            }

            List<DataEntryVariableGroupDefinition> variableGroups;
            // Tasks are requested only for a given entity type other than ExternalVariable; with
            // no entity type, or with ExternalVariable, the flag is false.
            bool showTasks = entityType.HasValue && entityType != CalculableEntityType.CalculableEntityTypeEnum.ExternalVariable;
            if (intervalId.HasValue)
            {
                variableGroups = ServiceLocator<IVariableGroupServices>.Instance.GetVariableGroupsForInterval(customerId, projectId, intervalId.Value, showTasks, false);
            }
            else
            {
                variableGroups = ServiceLocator<IVariableGroupServices>.Instance.GetVariableGroupsForProject(customerId, projectId, true, false, showTasks);
            }

            if (variableGroups == null || variableGroups.Count == 0)
            {
                return etagResponse;
            }

            IEnumerable<VariableGroupRevisionModel> variableGroupRevisionModels = FilterByEntityTypeAndCreateModels(variableGroups, entityType);
            
            etagResponse.SetData(variableGroupRevisionModels);
            return etagResponse;
        }

        private ETagResponseMessage<IEnumerable<VariableGroupRevisionModel>> GetEtagResponse(int projectId)
        {
            // A missing date becomes DateTime.MinValue so that the ETag can still be built.
            DateTime maxLastUpdateDateForProject = ServiceLocator<IVariableGroupServices>.Instance.GetMaxLastUpdateDateForProject(projectId) ?? DateTime.MinValue;
            return new ETagResponseMessage<IEnumerable<VariableGroupRevisionModel>>(Request, maxLastUpdateDateForProject);
        }

        private static IEnumerable<VariableGroupRevisionModel> FilterByEntityTypeAndCreateModels(List<DataEntryVariableGroupDefinition> variableGroups, CalculableEntityType.CalculableEntityTypeEnum? entityType)
        {
            // No entity type, or ExternalVariable, means no filtering: every group is mapped
            // lazily with its full variable list.
            if (!entityType.HasValue || entityType.Value == CalculableEntityTypeEnum.CalculableEntityTypeEnum.ExternalVariable)
            {
                return variableGroups.Select(vg => new VariableGroupRevisionModel(vg));
            }
           
            CalculableEntityType calculableEntityType = CalculableEntityType.GetByEntityType(entityType.Value);

            List<VariableGroupRevisionModel> list = new List<VariableGroupRevisionModel>();

            foreach (DataEntryVariableGroupDefinition variableGroup in variableGroups)
            {
                if (!calculableEntityType.CategoryIncluded(variableGroup.Category))
                {
                    continue;
                }

                // The model is added to the list before its variables are filtered. The list holds
                // the same reference, so callers see the later Variables assignment. A group stays
                // in the result even when none of its variables pass.
                VariableGroupRevisionModel model = new VariableGroupRevisionModel(variableGroup);

                list.Add(model);

                List<VariableModel> variables = new List<VariableModel>();

                foreach (VariableModel variable in model.Variables)
                {
                    // System variables are judged by id alone through the static check, whatever
                    // the group's category. Other variables are judged by the group's category
                    // together with their variable type.
                    if (SystemVariableEnum.IsSystemVariable(variable.Id))
                    {
                        if (CalculableEntityType.IsSystemVariableAllowed(variable.Id))
                        {
                            // output system variable if allowed
                            variables.Add(variable);
                        }
                    }
                    else if (calculableEntityType.VariableTypeForExternalVariablesIncluded(variableGroup.Category, VariableType.GetByInt(variable.Type)))
                    {
                        // output non-system variable if allowed
                        variables.Add(variable);
                    }
                }

                // Replacing the list, rather than removing items, keeps model.Variables unchanged
                // while the loop above enumerates it.
                model.Variables = variables;
            }

            return list;
        }
    }
}

/*
 * Holds shared security helpers for variable routes. FilterByEntityTypeAndCreateModels turns
 * variable group definitions into revision models, keeping only groups and variables allowed for
 * the entity type. System variables must also pass IncludeSystemVariableBasedOnProject against the
 * cached project. Verify throws NotAuthorized unless the current principal has access to the
 * customer, or to the project when one is given.
 */
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Core.Value;
using CymeVik.Web.Services.Controllers.Stxapi.Models;
using CymeVik.Web.UI.Security;
using System;
using System.Collections.Generic;

namespace CymeVik.Web.Services.Controllers.Stxapi.Variables
{
    public static class VariableSecurityUtils
    {
        public static IEnumerable<VariableGroupRevisionModel> FilterByEntityTypeAndCreateModels(int projectId, List<DataEntryVariableGroupDefinition> variableGroups, CalculableEntityType.CalculableEntityTypeEnum? entityType)
        {
            // A missing entity type is treated as Project, which also admits every system variable
            // that passes the project check.
            entityType = (entityType.HasValue) ? entityType.Value : CalculableEntityType.CalculableEntityTypeEnum.Project;

            var project = ServiceLocator<ICacheServices>.Instance.GetProjectValue(projectId);
            var cet = CalculableEntityType.GetByEntityType(entityType.Value);

            var result = new List<VariableGroupRevisionModel>();

            foreach (var definition in variableGroups)
            {
                // Groups whose category the entity type excludes are dropped entirely, not
                // returned empty.
                if (!cet.CategoryIncluded(definition.Category))
                    continue;

                var groupModel = new VariableGroupRevisionModel(definition);
                var variables = new List<VariableModel>();

                foreach (var variable in groupModel.Variables)
                {
                    // System variables need the project setting and, for any entity type other
                    // than Project, CalculableEntityType.IsSystemVariableAllowed. Other variables
                    // need their type allowed for the group's category. External ones also need
                    // IncludeExternalSubjectVariables.
                    if (SystemVariableEnum.IsSystemVariable(variable.Id))
                    {
                        if (IncludeSystemVariableBasedOnProject(project, variable.Id) &&
                            (entityType == CalculableEntityType.CalculableEntityTypeEnum.Project ||
                             CalculableEntityType.IsSystemVariableAllowed(variable.Id)))
                            variables.Add(variable);
                    }
                    else if (cet.VariableTypeForExternalVariablesIncluded(definition.Category, VariableType.GetByInt(variable.Type)))
                    {
                        if (!variable.External || cet.IncludeExternalSubjectVariables)
                            variables.Add(variable);
                    }
                }

                // The filtered list replaces the model's full variable list; a group can thus be
                // returned with no variables.
                groupModel.Variables = variables;
                result.Add(groupModel);
            }

            return result;
        }

        /// <summary>
        /// With a project id, any project role on that customer and project passes, with customer
        /// access enabled. Without one, ViewProjects on the customer is required. Each failure
        /// reports the role it expected.
        /// </summary>
        public static void Verify(int customerId, int? projectId)
        {
            if (projectId.HasValue)
            {
                if (!CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(
                    stxData: true,
                    customers: true,
                    customerId: customerId,
                    projectId: projectId.Value,
                    permissions: UserPermission.ProjectRole))
                {
                    throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError(new[] { UserRole.AnyProjectRole }));
                }
            }
            else
            {
                if (!CymeVikPrincipal.Current.SecurityContext.HasAnyAccess(
                    stxData: true,
                customers: false,
                    customerId: customerId,
                permissions: UserPermission.ViewProjects))
                {
                    throw new WebApiException(ErrorDefinition.General.NotAuthorized.ToError(new[] { UserRole.SystemSetup }));
                }
            }
        }

        /// <summary>
        /// Returns true for any variable not named below. The reward point variables follow
        /// UseRewards, and the enrollment and screening dates follow
        /// ShowScreeningAndEnrollmentDate.
        /// </summary>
        public static bool IncludeSystemVariableBasedOnProject(IProject project, int variableId)
        {
            bool result = true;

            if (variableId == SystemVariableEnum.EncounterRewardPoints.IntValue ||
                variableId == SystemVariableEnum.RewardPoints.IntValue)
            {
                result = project.UseRewards;
            }
            else if (variableId == SystemVariableEnum.EnrollmentDate.IntValue ||
                     variableId == SystemVariableEnum.ScreeningDate.IntValue)
            {
                result = project.ShowScreeningAndEnrollmentDate;
            }
            else if (variableId == SystemVariableEnum.ScreeningDate.IntValue)
            {
                result = project.AreSubjectsScreened;
            }

            return result;
        }
    }
}

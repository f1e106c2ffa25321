using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
    /// <summary>
    /// The Variable service.
    /// </summary>
    public interface IVariableServices
    {
        /// <summary>
        /// Gets all current variables for the project.
        /// </summary>
        List<IVariableExt> GetAllCurrentVariablesForProject(int projectId);

        /// <summary>
        /// Gets all current variables for the variable group.
        /// </summary>
        List<IVariableExt> GetAllCurrentVariablesForVariableGroup(int projectId, int variableGroupId, bool subjectSearchOnly = false);

        /// <summary>
        /// Gets a variable.
        /// </summary>
        DataEntryVariableDefinition GetVariable(int variableId, int? revision = null, SqlContext context = null);

        /// <summary>
        /// Returns the code used for a special variable type; projectId may be null for a
        /// customer-level lookup.
        /// </summary>
        string GetSpecialVariableCode(int customerId, int? projectId, SpecialVariableType specialVariableType);

        /// <summary>
        /// Gets the VariableGroupCategory of the Group that this variable belongs to.
        /// </summary>
        VariableGroupCategory GetVariableGroupCategory(int variableId, SqlContext context);

        /// <summary>
        /// Gets the VariableType of the Variable.
        /// </summary>
        VariableType GetVariableType(int variableId, SqlContext context);

        /// <summary>
        /// Gets the VariableGroup global ids of the Variable's VariableGroup.
        /// </summary>
        VariableGroupGlobalIds GetUniversalVariableGroupGlobalIds(int customerId, VariableGroupCategory category, string variableCode);
    }
}

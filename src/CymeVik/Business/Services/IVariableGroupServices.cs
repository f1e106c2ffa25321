using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;
using VariableGroup = CymeVik.Business.Variables.VariableGroup;

namespace CymeVik.Business.Services
{
    /// <summary>
    /// The Variable Group service.
    /// </summary>
    public interface IVariableGroupServices
    {
        /// <summary>
        /// Copies a variable group within a project and returns the new group's id.
        /// </summary>
        int CopyVariableGroup(int userId, int customerId, int projectId, int variableGroupId);

        /// <summary>
        /// Deletes the with all descendants.
        /// </summary>
        void Delete(int userId, int variableGroupId);

        /// <summary>
        /// Does the name exist.
        /// </summary>
        bool DoesNameExist(int customerId, string name, CymeVik.Data.Core.SqlContext context);

        /// <summary>
        /// Gets all for project.
        /// </summary>
        IList<IVariableGroup> GetAllForProject(int customerId, int projectId, bool forProjectSetup, bool isActiveOnly);

        /// <summary>
        /// Gets the max date time last updated for project.
        /// </summary>
        System.DateTime? GetMaxLastUpdateDateForProject(int customerId, int projectId);

        /// <summary>
        /// Gets the name.
        /// </summary>
        string GetName(int variableGroupId);

        /// <summary>
        /// Gets the variable groups for interval.
        /// </summary>
        List<DataEntryVariableGroupDefinition> GetVariableGroupsForInterval(bool calledBySubject, int customerId, int projectId, int intervalId, bool includeSystemVariables);

        /// <summary>
        /// Gets the variable groups for project.
        /// </summary>
        List<DataEntryVariableGroupDefinition> GetVariableGroupsForProject(bool calledBySubject, int customerId, int projectId, bool currentRevisionOnly, bool activeOnly, bool includeSystemVariables);

        /// <summary>
        /// Returns only variable groups that hold variables marked for subject search.
        /// </summary>
        IList<IVariableGroup> GetVariableGroupsWithSubjectSearchVariablesForProject(int projectId);

        /// <summary>
        /// Gets the where used.
        /// </summary>
        IList<CymeVik.Common.Core.Entities.UsingEntityWithParent> GetWhereUsed(int projectId, int variableGroupId);

        /// <summary>
        /// Updates the specified variable group.
        /// </summary>
        void Update(CymeVik.Business.Variables.VariableGroup variableGroup);
    }
}

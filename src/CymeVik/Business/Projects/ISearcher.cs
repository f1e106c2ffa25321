/*
 * Declares lookups over a project's medications, medication groups, variables, variable groups and
 * intervals. Each entity kind pairs a lookup of one item by id with list overloads: one with no
 * arguments and one taking a filter string plus an isAndFilter flag. Doses are keyed by an entity
 * id and an interval id, while exposures take only the entity id.
 */
using System.Collections.Generic;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.Projects
{
    /// <summary>
    /// Contains all methods that may be performed with the project entity
    /// </summary>
    public interface ISearcher
    {
        #region methods

        /// <summary>
        ///     Get the name of an interval
        /// </summary>
        /// <param name="intervalId"></param>
        /// <returns></returns>
        string FindIntervalName(int intervalId);

        /// <summary>
        /// Needs both ids, unlike FindMedicationGroupExposure, which takes only the group id.
        /// </summary>
        ISearcherEntity FindMedicationGroupDose(int medicationGroupId, int intervalId);

        List<ISearcherEntity> FindMedicationGroupDoses();

        List<ISearcherEntity> FindMedicationGroupDoses(string filter, bool isAndFilter);

        ISearcherEntity FindMedicationGroupExposure(int medicationGroupId);

        List<ISearcherEntity> FindMedicationGroupExposures();

        List<ISearcherEntity> FindMedicationGroupExposures(string filter, bool isAndFilter);

        ISearcherEntity FindMedicationDose(int medicationId, int intervalId);

        List<ISearcherEntity> FindMedicationDoses();

        List<ISearcherEntity> FindMedicationDoses(string filter, bool isAndFilter);

        ISearcherEntity FindMedicationExposure(int medicationId);

        List<ISearcherEntity> FindMedicationExposures();

        List<ISearcherEntity> FindMedicationExposures(string filter, bool isAndFilter);

        /// <summary>
        /// intervalId is nullable, so callers can pass a variable id with no interval.
        /// </summary>
        ISearcherEntity FindVariable(int variableId, int? intervalId);

        List<ISearcherEntity> FindAllVariables();

        /// <summary>
        /// variableGroupId is nullable, and filter and isAndFilter work the same way as in the
        /// other filtered overloads.
        /// </summary>
        List<ISearcherEntity> FindVariables(int? variableGroupId, string filter, bool isAndFilter);

        IVariableGroup FindVariableGroup(int variableGroupId);

        List<IVariableGroup> FindVariableGroups(string filter, bool isAndFilter);

        List<IVariableGroup> FindVariableGroups(VariableGroupCategory category);

        List<ISearcherEntity> FindVariablesByCategory(VariableGroupCategory category, string filter, bool isAndFilter);

        List<IVariableGroup> FindAllVariableGroups();

        /// <summary>
        /// Returns an IEnumerable rather than a List, and also accepts a null variableGroupId.
        /// </summary>
        IEnumerable<int> GetIntervalIds(int? variableGroupId);

        #endregion methods
    }
}

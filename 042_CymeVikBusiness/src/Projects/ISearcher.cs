/*
 * Declares lookups over intervals, variables, variable groups and medication doses and exposures,
 * returning ISearcherEntity or IVariableGroup results. Most list queries come as a pair: one
 * overload returns everything, and another narrows the result by a filter string and an
 * isAndFilter flag.
 */
using System.Data.Linq;
using System.Collections.Generic;
using CymeVik.Common.Data.Linq;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Variables;

namespace CymeVik.Business.Projects
{
    public interface ISearcher
    {
        string FindIntervalName(int intervalId);
        List<IVariableGroup> FindAllVariableGroups();
        List<ISearcherEntity> FindAllVariables();
        /// <summary>
        /// intervalId is nullable, so a variable can be requested without naming an interval.
        /// </summary>
        ISearcherEntity FindVariable(int variableId, int? intervalId);
        IVariableGroup FindVariableGroup(int variableGroupId);
        List<IVariableGroup> FindVariableGroups(VariableGroupCategory category);
        List<IVariableGroup> FindVariableGroups(string filter, bool isAndFilter);
        List<ISearcherEntity> FindVariables(int? variableGroupId, string filter, bool isAndFilter);
        List<ISearcherEntity> FindVariablesByCategory(VariableGroupCategory category, string filter, bool isAndFilter);
        /// <summary>
        /// variableGroupId is nullable here and in FindVariables, so callers may pass no group at
        /// all.
        /// </summary>
        IEnumerable<int> GetIntervalIds(int? variableGroupId);

        List<ISearcherEntity> FindMedicationGroupDoses();
        List<ISearcherEntity> FindMedicationGroupDoses(string filter, bool isAndFilter);
        /// <summary>
        /// Dose lookups take an interval id alongside the medication or group id, while the
        /// exposure lookups take the id alone.
        /// </summary>
        ISearcherEntity FindMedicationGroupDose(int medicationGroupId, int intervalId);
        List<ISearcherEntity> FindMedicationGroupExposures();
        List<ISearcherEntity> FindMedicationGroupExposures(string filter, bool isAndFilter);
        ISearcherEntity FindMedicationGroupExposure(int medicationGroupId);
        List<ISearcherEntity> FindMedicationDoses();
        List<ISearcherEntity> FindMedicationDoses(string filter, bool isAndFilter);
        ISearcherEntity FindMedicationDose(int medicationId, int intervalId);
        List<ISearcherEntity> FindMedicationExposures();
        List<ISearcherEntity> FindMedicationExposures(string filter, bool isAndFilter);
        ISearcherEntity FindMedicationExposure(int medicationId);
    }
}

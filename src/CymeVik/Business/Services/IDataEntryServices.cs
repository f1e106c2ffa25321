/*
 * Declares reads of a project's data-entry setup and history: executable scripts for an interval
 * or for the whole project, variable definitions, and a subject's variable value history. Every
 * member takes an optional SqlContext that defaults to null.
 */
using System.Collections.Generic;
using CymeVik.Business.DataEntry;
using CymeVik.Business.VariableGroups;
using CymeVik.Data.Core;

namespace CymeVik.Business.Services
{
    public interface IDataEntryServices
    {
        IEnumerable<ExecutableScript> GetAllExecutableExpressionsForInterval
            (int customerId, int projectId, int intervalId, SqlContext context = null);

        IEnumerable<ExecutableScript> GetAllExecutableExpressionsForProject
            (int customerId, int projectId, bool includeIntervalScripts, SqlContext context = null);

        IList<DataEntryVariableDefinition> GetVariableDefinitions
            (int customerId, int projectId, SqlContext context = null);

        /// <summary>
        /// encounterId and variableId are both nullable, so the call can be made without either
        /// one.
        /// </summary>
        IList<DataEntryVariableValueHistoryItem> GetVariableValueHistory
            (
             int customerId,
             int projectId,
             int subjectId,
             int? encounterId,
             int? variableId,
             SqlContext context = null
            );
    }
}

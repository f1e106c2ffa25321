/*
 * Supplies data-entry metadata for a project: executable expression scripts, variable definitions,
 * and value history. Before reading scripts it regenerates stale expressions, so the returned
 * scripts are built from current definitions. The project subject expression is always checked.
 * The interval and screening expressions are checked only when an interval is given. Each method
 * wraps the caller's optional context in a new SqlContext(context, false), so the nested reads
 * share it.
 */
using System.Collections.Generic;
using CymeVik.Business.DataEntry;
using CymeVik.Business.Data.Dao.DataEntry;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.Services.Utils;
using CymeVik.Business.VariableGroups;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;

namespace CymeVik.Business.Services.Impl
{
    public class DataEntryServices : IDataEntryServices
    {
        public IEnumerable<ExecutableScript> GetAllExecutableExpressionsForInterval(
            int customerId,
            int projectId,
            int intervalId,
            SqlContext context)
        {
            // Wraps the caller's context so the regeneration check and the script read run on it.
            using (var sqlContext = new SqlContext(context, false))
            {
                // Runs before the read so the read does not return scripts that the regeneration
                // would replace.
                RecreateGlobalExpressionsIfNeeded(
                    customerId,
                    projectId,
                    intervalId,
                    sqlContext);

                return DataEntryExpressionDAO.GetAllExecutableExpressionsForInterval(
                    customerId,
                    projectId,
                    intervalId,
                    sqlContext);
            }
        }

        public IEnumerable<ExecutableScript> GetAllExecutableExpressionsForProject(
            int customerId,
            int projectId,
            bool includeIntervalScripts,
            SqlContext context)
        {
            using (var sqlContext = new SqlContext(context, false))
            {
                // The interval is null here, so only the project subject expression is checked.
                RecreateGlobalExpressionsIfNeeded(
                    customerId,
                    projectId,
                    null,
                    sqlContext);

                return DataEntryExpressionDAO.GetAllExecutableExpressionsForProject(
                    customerId,
                    projectId,
                    includeIntervalScripts,
                    sqlContext);
            }
        }

        public IList<DataEntryVariableDefinition> GetVariableDefinitions(
            int customerId,
            int projectId,
            SqlContext context = null)
        {
            List<DataEntryVariableDefinition> dataEntryVariables;
            List<DataEntryVariableMissingValueDefinition> dataEntryVariableMissingValues;
            List<DataEntryVariablePickListDefinition> dataEntryVariablePickLists;

            // All three loads run inside one context. That context is disposed before the
            // in-memory composition below.
            using (var sqlContext = new SqlContext(context, false))
            {
                dataEntryVariables = DataEntryVariableDAO.GetVariables(
                    customerId,
                    projectId,
                    true,
                    null,
                    false,
                    sqlContext);

                dataEntryVariableMissingValues = DataEntryVariableMissingValueDAO.GetMissingValues(
                    customerId,
                    projectId,
                    true,
                    null,
                    false,
                    sqlContext);

                dataEntryVariablePickLists = DataEntryVariablePickListDAO.GetPickLists(
                    customerId,
                    projectId,
                    true,
                    null,
                    false,
                    sqlContext);
            }

            // Returns void and is not assigned, so it changes the loaded variable objects in
            // place. The same list is then returned.
            DataEntryServiceUtils.ComposeVariableDefinitions(
                dataEntryVariables,
                dataEntryVariableMissingValues,
                dataEntryVariablePickLists);

            // Appends system variables after composition, to the same list.
            DataEntryServiceUtils.AddSystemVariables(
                dataEntryVariables,
                true);

            return dataEntryVariables;
        }

        public IList<DataEntryVariableValueHistoryItem> GetVariableValueHistory(
            int customerId,
            int projectId,
            int subjectId,
            int? encounterId,
            int? variableId,
            SqlContext context = null)
        {
            // Hands the caller's context straight to the DAO rather than wrapping it.
            return DataEntryVariableValueHistoryDAO.GetList(
                projectId,
                subjectId,
                encounterId,
                variableId,
                context);
        }

        private static void RecreateGlobalExpressionsIfNeeded(
            int customerId,
            int projectId,
            int? intervalId,
            SqlContext context)
        {
            if (ProjectDAO.ProjectSubjectExpressionNeedsToBeRecreated(
                projectId,
                context))
            {
                // This call takes no context, so the project subject expression is rebuilt outside
                // the caller's context.
                ProjectManager.RecreateProjectSubjectExpression(customerId, projectId);
            }

            if (intervalId != null)
            {
                // Resolves IIntervalServices at call time. The interval check runs on the shared
                // context.
                ServiceLocator<IIntervalServices>.Instance
                    .RecreateIntervalAndScreeningExpressionIfNeeded(customerId, intervalId.Value, context);
            }
        }
    }
}

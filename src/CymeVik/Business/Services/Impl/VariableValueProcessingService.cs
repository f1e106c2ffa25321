/*
 * Builds data-entry adapters for a subject or an encounter and compiles the expressions attached
 * to them. Each Get method loads a VariableDataEntryDataSet, asks a manager to rebuild its
 * executable expressions if needed, wraps the data set in a DataEntryDataSetAdapter, and adds
 * named expressions built from the adapter's data set. Each expression comes from the first row of
 * an expression table, plus a dictionary of dependent variables made from the matching alias
 * table. The audit and revision lookups pass straight through to DAOs.
 */
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Data.Xsd;
using CymeVik.Business.Data.Dao.DataEntry;
using Variable = CymeVik.Business.Variables.Variable;

namespace CymeVik.Business.Services.Impl
{
	public class VariableValueProcessingService : IVariableValueProcessingService
	{
		public AuditLogDataSet GetAuditInfo(int subjectId, int? projectId, int? encounterId, int variableId, bool isForDoubleDataEntry)
		{
			return SubjectVariableDAO.SelectAuditInfo(subjectId, projectId, encounterId, variableId, isForDoubleDataEntry);
		}

		public IList<VariableValueRevision> GetRevisions(int projectId, int subjectId, int? encounterId, int variableId)
		{
			return DataEntryVariableValueRevisionDAO.GetList(projectId, subjectId, encounterId, variableId, null);
		}

		public DataEntryDataSetAdapter GetForSubject(int customerId, int projectId, int subjectId, bool includeProjectSubjectVariables, bool isForDoubleEntry)
		{
			var dataSet = SubjectVariableDAO.SelectData(null, customerId, projectId, subjectId, includeProjectSubjectVariables, isForDoubleEntry);
			// The rebuild call comes before the adapter is made, so GetVariableGroupSetExpression
			// reads the data set only after it.
			SubjectDataEntryManager.RecreateProjectSubjectExpressionIfNeeded(customerId, projectId, dataSet);

			var adapter = new DataEntryDataSetAdapter(projectId, subjectId, dataSet);
			// The entry's value is null when the data set has no group-set expression row.
			adapter.Expressions.Add("ProjectSubjectExpression", GetVariableGroupSetExpression(adapter.DataSet));
			return adapter;
		}

		public DataEntryDataSetAdapter GetForNewEncounter(int customerId, int projectId, int subjectId, int intervalId, bool isForDoubleDataEntry)
		{
			var dataSet = EncounterVariableDAO.SelectData(null, projectId, subjectId, intervalId, null, isForDoubleDataEntry);
			EncounterDataEntryManager.RecreateExecutableExpressionsIfNeeded(customerId, intervalId, dataSet);

			var externalDependentVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(null, intervalId, projectId, subjectId);
			// No encounter id is given to the adapter here, unlike GetForExistingEncounter.
			var adapter = new DataEntryDataSetAdapter(projectId, subjectId, null, dataSet, externalDependentVariableValues);
			// Both keys are always added, with a null value when the matching expression table is
			// empty.
			adapter.Expressions.Add("ScreeningExpression", GetScreeningExpression(adapter.DataSet));
			adapter.Expressions.Add("IntervalExpression", GetVariableGroupSetExpression(adapter.DataSet));
			return adapter;
		}

		public DataEntryDataSetAdapter GetForExistingEncounter(int? userId, int customerId, int encounterId, bool isForDoubleDataEntry)
		{
			var encounterHolder = EncounterFacade.SelectDataForUpdate(userId, encounterId, isForDoubleDataEntry);

			var dataSet = encounterHolder.DataEntryDataSet;
			// The first Encounter row is taken as the encounter; project, subject and interval ids
			// come from that row rather than from the caller.
			var encounterRow = encounterHolder.EncounterDataSet.Encounter[0];

			EncounterDataEntryManager.RecreateExecutableExpressionsIfNeeded(customerId, encounterRow.IntervalId, dataSet);

			var externalDependentVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(encounterRow.EncounterId, encounterRow.IntervalId, encounterRow.ProjectId, encounterRow.SubjectId);
			var adapter = new DataEntryDataSetAdapter(encounterRow.ProjectId, encounterRow.SubjectId, encounterRow.EncounterId, dataSet, externalDependentVariableValues);
			adapter.Expressions.Add("ScreeningExpression", GetScreeningExpression(adapter.DataSet));
			adapter.Expressions.Add("IntervalExpression", GetVariableGroupSetExpression(adapter.DataSet));
			return adapter;
		}

		public static VariableExpression GetVariableGroupSetExpression(VariableDataEntryDataSet dataSet)
		{
			// An empty expression table yields null instead of an expression.
			if (dataSet.VariableGroupSetExpression.Count == 0)
				return null;

			// Only the first row is read; any further rows are ignored.
			var expressionRow = dataSet.VariableGroupSetExpression[0];

			var dependentVariables = GetVariableGroupSetExpressionDependentVariables(dataSet);
			var executableExpression = DataSetUtils.GetStringValue(expressionRow, dataSet.VariableGroupSetExpression.ExecutableExpressionColumn);
			var executableUserDefinedFunctions = DataSetUtils.GetStringValue(expressionRow, dataSet.VariableGroupSetExpression.ExecutableUserDefinedFunctionsColumn);
			var hasAssignments = DataSetUtils.GetBooleanValue(expressionRow, dataSet.VariableGroupSetExpression.HasAssignmentsColumn);

			return VariableExpression.CreateFromExecutableExpression(dependentVariables, executableExpression, executableUserDefinedFunctions, hasAssignments);
		}

		public static VariableExpression GetScreeningExpression(VariableDataEntryDataSet dataSet)
		{
			if (dataSet.ScreeningExpression.Count == 0)
				return null;

			var expressionRow = dataSet.ScreeningExpression[0];

			var dependentVariables = GetScreeningExpressionDependentVariables(dataSet);
			var executableExpression = DataSetUtils.GetStringValue(expressionRow, dataSet.ScreeningExpression.ExecutableExpressionColumn);
			var executableUserDefinedFunctions = DataSetUtils.GetStringValue(expressionRow, dataSet.ScreeningExpression.ExecutableUserDefinedFunctionsColumn);
			var hasAssignments = DataSetUtils.GetBooleanValue(expressionRow, dataSet.ScreeningExpression.HasAssignmentsColumn);

			return VariableExpression.CreateFromExecutableExpression(dependentVariables, executableExpression, executableUserDefinedFunctions, hasAssignments);
		}

		/// <summary>
		/// Keyed by alias; Dictionary.Add throws ArgumentException when two live rows share an
		/// alias.
		/// </summary>
		public static IDictionary<string, IVariable> GetScreeningExpressionDependentVariables(VariableDataEntryDataSet dataEntryDataSet)
		{
			var variables = new Dictionary<string, IVariable>();
			var dataSet = new VariableDataSet();

			foreach (var row in dataEntryDataSet.ScreeningExpressionAlias)
			{
				// Deleted rows are skipped because reading their current column values throws.
				if (row.RowState == DataRowState.Deleted)
					continue;
				// All variables made in one call share a single new VariableDataSet and the empty
				// pick-list and missing-value tables; the id passed here is then overwritten from
				// the row.
				var variable = Variable.CreateNew(-1, null, dataSet, EmptyVariableDataSets.PickListTable, EmptyVariableDataSets.MissingValuesTable);
				variable.DataExportName = row.VariableAlias;
				variable.VariableGroupId = row.AliasVariableGroupId;
				variable.VariableId = row.VariableId;
				variable.VariableTypeId = row.VariableTypeId;
				variables.Add(row.VariableAlias, variable);
			}
			return variables;
		}

		/// <summary>
		/// Builds the dictionary the same way as GetScreeningExpressionDependentVariables, but
		/// reads the group-set alias table instead.
		/// </summary>
		private static IDictionary<string, IVariable> GetVariableGroupSetExpressionDependentVariables(VariableDataEntryDataSet dataEntryDataSet)
		{
			var variables = new Dictionary<string, IVariable>();
			var dataSet = new VariableDataSet();

			foreach (var row in dataEntryDataSet.VariableGroupSetExpressionAlias)
			{
				if (row.RowState == DataRowState.Deleted)
					continue;
				var variable = Variable.CreateNew(-1, null, dataSet, EmptyVariableDataSets.PickListTable, EmptyVariableDataSets.MissingValuesTable);
				variable.DataExportName = row.VariableAlias;
				variable.VariableGroupId = row.AliasVariableGroupId;
				variable.VariableId = row.VariableId; 
				variable.VariableTypeId = row.VariableTypeId;
				variables.Add(row.VariableAlias, variable);
			}
			return variables;
		}
	}
}

/*
 * Loads variable values for data entry on a subject, a new encounter or an existing encounter, and
 * wraps them in an adapter together with compiled expressions. Each loader reads a data set,
 * passes it to the expression manager, gathers values from outside the interval for encounters,
 * builds the adapter and then adds named expressions built from the data set's expression tables.
 * Expression building takes the first row of an expression table, turns its alias rows into
 * lightweight variables keyed by alias, and compiles the stored executable text and user-defined
 * functions. Audit and revision lookups pass straight to data access.
 */
using System.Collections.Generic;
using System.Data;
using CymeVik.Data;
using CymeVik.Business.Variables.ValueProcessor;
using CymeVik.Business.Data.Dao.VariableGroups;
using CymeVik.Business.Data.Dao.DataEntry;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.Variables;
using CymeVik.Data.Xsd;
using CymeVik.Data.Core;
using CymeVik.Business.Subjects;
using CymeVik.Business.Intervals;
using CymeVik.Business.Subjects.Holders;
using CymeVik.Business.SubjectsNS;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Utils.Links;
using CymeVik.Business.Services.Mappers;
using CymeVik.Data.Dao;
using CymeVik.Data.Facade;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Business.Core.Entities;
using CymeVik.Core;
using CymeVik.Core.Utils;
using CymeVik.Data.Xsd.SubjectPhoneTransferTableAdapters;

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
      VariableDataEntryDataSet dataEntryDataSet = SubjectVariableDAO.SelectData(null, customerId, projectId, subjectId, includeProjectSubjectVariables, isForDoubleEntry);
      // Called before the adapter is built, so the expression rows read below come from the data
      // set as it stands after this call.
      SubjectDataEntryManager.RecreateProjectSubjectExpressionIfNeeded(customerId, projectId, dataEntryDataSet);

      var dataSetAdapter = new DataEntryDataSetAdapter(projectId, subjectId, dataEntryDataSet);

      // The entry is added even when the data set holds no expression row; its value is then null.
      dataSetAdapter.Expressions.Add("ProjectSubjectExpression", GetVariableGroupSetExpression(dataSetAdapter.DataSet));
      return dataSetAdapter;
    }

    public DataEntryDataSetAdapter GetForNewEncounter(int customerId, int projectId, int subjectId, int intervalId, bool isForDoubleDataEntry)
    {
      VariableDataEntryDataSet dataEntryDataSet = EncounterVariableDAO.SelectData(null, intervalId, null, isForDoubleDataEntry);
      EncounterDataEntryManager.RecreateExecutableExpressionsIfNeeded(customerId, intervalId, dataEntryDataSet);
      // Null sits in the position where the existing-encounter loader passes the encounter id,
      // both here and in the adapter below.
      var intervalExternalDependentVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(null, intervalId, projectId, subjectId);
      var dataSetAdapter = new DataEntryDataSetAdapter(projectId, subjectId, null, dataEntryDataSet, intervalExternalDependentVariableValues);

      // Encounter loaders add two expressions, screening and interval, while the subject loader
      // adds one.
      dataSetAdapter.Expressions.Add("ScreeningExpression", GetScreeningExpression(dataSetAdapter.DataSet));
      dataSetAdapter.Expressions.Add("IntervalExpression", GetVariableGroupSetExpression(dataSetAdapter.DataSet));
      return dataSetAdapter;
    }

    public DataEntryDataSetAdapter GetForExistingEncounter(int? userId, int customerId, int encounterId, bool isForDoubleDataEntry)
    {
      EncounterHolder holder = EncounterFacade.SelectDataForUpdate(userId, encounterId, isForDoubleDataEntry);
      VariableDataEntryDataSet dataEntryDataSet = holder.DataEntryDataSet;
      // Project, subject, interval and encounter ids are all taken from the first encounter row of
      // the holder, which must exist.
      EncounterDataSet.EncounterRow encounter = holder.EncounterDataSet.Encounter[0];

      EncounterDataEntryManager.RecreateExecutableExpressionsIfNeeded(customerId, encounter.IntervalId, dataEntryDataSet);

      var intervalExternalDependentVariableValues = VariableManager.SelectIntervalExternalDependentVariableValues(encounter.EncounterId, encounter.IntervalId, encounter.ProjectId, encounter.SubjectId);
      var dataSetAdapter = new DataEntryDataSetAdapter(encounter.ProjectId, encounter.SubjectId, encounter.EncounterId, dataEntryDataSet, intervalExternalDependentVariableValues);

      dataSetAdapter.Expressions.Add("ScreeningExpression", GetScreeningExpression((dataSetAdapter.DataSet)));
      dataSetAdapter.Expressions.Add("IntervalExpression", GetVariableGroupSetExpression((dataSetAdapter.DataSet)));
      return dataSetAdapter;
    }

    public static VariableExpression GetVariableGroupSetExpression(VariableDataEntryDataSet dataSet)
    {
      // No expression row means no expression, so callers get null rather than an exception.
      if (dataSet.VariableGroupSetExpression.Count == 0)
      {
        return null;
      }
      // Only the first row is used; any further rows are ignored.
      VariableDataEntryDataSet.VariableGroupSetExpressionRow row = dataSet.VariableGroupSetExpression[0];
      
      IDictionary<string, IVariable> variables = GetVariableGroupSetExpressionDependentVariables(dataSet);

      string expression = DataSetUtils.GetStringValue(row, dataSet.VariableGroupSetExpression.ExecutableExpressionColumn);
      string udfs = DataSetUtils.GetStringValue(row, dataSet.VariableGroupSetExpression.ExecutableUserDefinedFunctionsColumn);
      bool hasAssignments = DataSetUtils.GetBooleanValue(row, dataSet.VariableGroupSetExpression.HasAssignmentsColumn);
      VariableExpression result = VariableExpression.CreateFromExecutableExpression(variables, expression, udfs, hasAssignments);
      return result;
    }

    public static VariableExpression GetScreeningExpression(VariableDataEntryDataSet dataSet)
    {
      if (dataSet.ScreeningExpression.Count == 0)
      {
        return null;
      }
      VariableDataEntryDataSet.ScreeningExpressionRow row = dataSet.ScreeningExpression[0];

      IDictionary<string, IVariable> variables = GetScreeningExpressionDependentVariables(dataSet);

      // The expression text, user-defined function text and assignment flag all come from the same
      // first row.
      string expression = DataSetUtils.GetStringValue(row, dataSet.ScreeningExpression.ExecutableExpressionColumn);
      string udfs = DataSetUtils.GetStringValue(row, dataSet.ScreeningExpression.ExecutableUserDefinedFunctionsColumn);
      bool hasAssignments = DataSetUtils.GetBooleanValue(row, dataSet.ScreeningExpression.HasAssignmentsColumn);
      VariableExpression result = VariableExpression.CreateFromExecutableExpression(variables, expression, udfs, hasAssignments);
      return result;
    }

    public static IDictionary<string, IVariable> GetScreeningExpressionDependentVariables(VariableDataEntryDataSet dataEntryDataSet)
    {
      IDictionary<string, IVariable> result = new Dictionary<string, IVariable>();

      VariableDataSet variablesDataSet = new VariableDataSet();
      foreach (VariableDataEntryDataSet.ScreeningExpressionAliasRow aliasRow in dataEntryDataSet.ScreeningExpressionAlias)
      {
        // Deleted rows are skipped because reading a field of a deleted DataRow throws.
        if (aliasRow.RowState == DataRowState.Deleted)
        {
          continue;
        }
        // Every variable is created against one shared empty VariableDataSet and the shared empty
        // pick-list and missing-value tables, then given only the export name, group, id and type
        // from the alias row.
        var variable = Variable.CreateNew(-1, null, variablesDataSet, EmptyVariableDataSets.PickListTable, EmptyVariableDataSets.MissingValuesTable);
        variable.DataExportName = aliasRow.VariableAlias;
        variable.VariableGroupId = aliasRow.AliasVariableGroupId;
        variable.VariableId = aliasRow.VariableId;
        variable.VariableTypeId = aliasRow.VariableTypeId;

        // Add throws on a repeated alias, so two live rows with the same alias fail the whole
        // load. Example: rows aliased X and Y give keys X and Y.
        result.Add(aliasRow.VariableAlias, variable);
      }

      return result;
    }

    /// <summary>
    /// Same construction as the screening version, but it reads the variable-group-set alias table
    /// and is private.
    /// </summary>
    private static IDictionary<string, IVariable> GetVariableGroupSetExpressionDependentVariables(VariableDataEntryDataSet dataEntryDataSet)
    {
      IDictionary<string, IVariable> result = new Dictionary<string, IVariable>();

      VariableDataSet variablesDataSet = new VariableDataSet();
      foreach (VariableDataEntryDataSet.VariableGroupSetExpressionAliasRow aliasRow in dataEntryDataSet.VariableGroupSetExpressionAlias)
      {
        if (aliasRow.RowState == DataRowState.Deleted)
        {
          continue;
        }
        var variable = Variable.CreateNew(-1, null, variablesDataSet, EmptyVariableDataSets.PickListTable, EmptyVariableDataSets.MissingValuesTable);
        variable.DataExportName = aliasRow.VariableAlias;
        variable.VariableGroupId = aliasRow.AliasVariableGroupId;
        variable.VariableId = aliasRow.VariableId;
        variable.VariableTypeId = aliasRow.VariableTypeId;

        result.Add(aliasRow.VariableAlias, variable);
      }

      return result;
    }
  }
}

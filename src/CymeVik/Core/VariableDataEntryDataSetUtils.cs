using System.Collections.Generic;
using System.Data;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Xsd;

namespace CymeVik.Core;

public static class VariableDataEntryDataSetUtils
{
    /// <summary>
    /// Returns the live row for the variable, or else its deleted row if there is exactly one.
    /// Returns null when neither is found.
    /// </summary>
    public static VariableDataEntryDataSet.VariableValueRow
        FindVariableValueRow(VariableDataEntryDataSet dataSet, int variableId)
    {
        // first try finding an existing row
        var variableValueRow = dataSet.VariableValue.FindByVariableId(variableId);

        // next, if not in main collection, then check deleted (if not null)
        if (variableValueRow == null)
        {
            var filter = "VariableId=" + variableId;
            var results =
                (VariableDataEntryDataSet.VariableValueRow[])dataSet.VariableValue.Select(filter, "",
                    DataViewRowState.Deleted);
            // Zero matches, or more than one, leave the result null.
            if (results.Length == 1)
            {
                variableValueRow = results[0];
            }
        }

        return variableValueRow;
    }

    /// <summary>
    /// Numeric variables take their missing values from ranges; categorical variables take theirs
    /// from pick-list elements flagged as missing. Every other type gets an empty list.
    /// </summary>
    public static IList<IMissingValue> GetMissingValueList(VariableType variableType,
        VariableDataEntryDataSet variableDataSet,
        int variableId)
    {
        if (variableType == VariableType.Numeric)
        {
            return GetNumericMissingValueList(variableDataSet, variableId);
        }
        else if (variableType.IsCategorical())
        {
            return GetCategoricalMissingValueList(variableDataSet, variableId);
        }
        else
        {
            return new List<IMissingValue>();
        }
    }

    public static IList<IPickListElement> GetPickListElementList(VariableType variableType,
        VariableDataEntryDataSet variableDataSet, int variableId)
    {
        if (!variableType.IsCategorical())
        {
            return new List<IPickListElement>();
        }

        // The rows come sorted by DisplayOrder, so the list keeps the display order.
        var rows = FindPickListRows(variableId, variableDataSet);
        IList<IPickListElement> pickListElementList = new List<IPickListElement>();
        for (var i = 0; i < rows.Length; i++)
        {
            var row = rows[i];
            double pickListElementValue = row.VariablePickListElementValue;
            // A data-entry override, when present, replaces the display name.
            var displayName = row.IsDataEntryOverrideNull() ? row.DisplayName : row.DataEntryOverride;
            bool isMissingValue = row.IsMissingValue;
            int displayOrder = row.DisplayOrder;
            // Different fields depending on usage. Eventually we want to separate these concepts.
            var pickListElement = new PickListElementImpl(variableId, displayOrder, pickListElementValue,
                displayName, "", isMissingValue);
            pickListElementList.Add(pickListElement);
        }

        return pickListElementList;
    }

    public static IList<VariableDataEntryDataSet.VariableValueRow>
        GetRowsForNonIgnoredVariableGroups(VariableDataEntryDataSet updateDataSet,
            IList<int> variableGroupsToIgnore)
    {
        // Only added, deleted or changed rows are returned. Unchanged rows are never included.
        var addedModifiedDeletedRows =
            (VariableDataEntryDataSet.VariableValueRow[])updateDataSet.VariableValue.Select("",
                "",
                DataViewRowState.Added |
                DataViewRowState.Deleted |
                DataViewRowState.ModifiedCurrent);
        if (variableGroupsToIgnore.Count == 0)
        {
            // With nothing to ignore, the raw array is returned with no lookup per row.
            return addedModifiedDeletedRows;
        }

        var filteredRows = new List<VariableDataEntryDataSet.VariableValueRow>();
        foreach (var row in addedModifiedDeletedRows)
        {
            // Deleted rows have to be read from their original version; see
            // GetVariableIdFromVariableValueRow.
            var variableId = GetVariableIdFromVariableValueRow(row, updateDataSet.VariableValue.VariableIdColumn);
            // The variable has to be in the Variable table of the same dataset, or the property
            // access fails on a null row.
            int tagId = updateDataSet.Variable.FindByVariableId(variableId).VariableGroupId;
            if (!variableGroupsToIgnore.Contains(tagId))
            {
                filteredRows.Add(row);
            }
        }

        return filteredRows;
    }

    /// <summary>
    /// Returns map of Variables that are in the passed in dataset. It does
    /// not do a check for whether or not their in the expression, however,
    /// so if you want to get only the variables referenced in the expression
    /// you'll need to check the expression for variable names too.
    /// </summary>
    public static IDictionary<string, IVariable> GetVariableExpressionDependentVariables(int variableId,
        VariableDataEntryDataSet dataSet)
    {
        IDictionary<string, IVariable> variableMap = new Dictionary<string, IVariable>();
        var variableExpressionAliasRows = FindVariableExpressionAliasRows(variableId, dataSet);
        var phantomDataSet = new VariableDataSet();
        foreach (var row in variableExpressionAliasRows)
        {
            // These variables are built against an empty dataset and carry only id, alias, group
            // and type. The map key is the alias, so a duplicate alias throws on Add.
            var variable = Variable.CreateNew(-1, null, phantomDataSet, EmptyVariableDataSets.PickListTable,
                EmptyVariableDataSets.MissingValuesTable);
            variable.VariableId = row.AliasVariableId;
            variable.DataExportName = row.VariableAlias;
            variable.VariableGroupId = row.AliasVariableGroupId;
            variable.VariableTypeId = row.VariableTypeId;
            variableMap.Add(row.VariableAlias, variable);
        }

        return variableMap;
    }

    /// <summary>
    /// Returns map of Variable Groups that are in the passed in dataset. It does
    /// not do check for whether or not their in the expression, however,
    /// so if you want to only get the variables referenced in the expression
    /// you'll need to check the expression for variable names too.
    /// </summary>
    public static IDictionary<string, IVariable> GetVariableGroupExpressionDependentVariables(int variableGroupId,
        VariableDataEntryDataSet dataSet)
    {
        IDictionary<string, IVariable> variableMap = new Dictionary<string, IVariable>();
        var variableExpressionAliasRows = FindVariableGroupExpressionAliasRows(variableGroupId, dataSet);
        var phantomDataSet = new VariableDataSet();
        foreach (var row in variableExpressionAliasRows)
        {
            // Same as the per-variable version, except VariableId comes from the row's VariableId
            // instead of an AliasVariableId column.
            var variable = Variable.CreateNew(-1, null, phantomDataSet, EmptyVariableDataSets.PickListTable,
                EmptyVariableDataSets.MissingValuesTable);
            variable.DataExportName = row.VariableAlias;
            variable.VariableGroupId = row.AliasVariableGroupId;
            variable.VariableId = row.VariableId;
            variable.VariableTypeId = row.VariableTypeId;
            variableMap.Add(row.VariableAlias, variable);
        }

        return variableMap;
    }

    /// <summary>
    /// True only when a row exists and is neither detached nor deleted. Finding a deleted row still
    /// gives false.
    /// </summary>
    public static bool HasValue(VariableDataEntryDataSet dataSet, int variableId)
    {
        // first try finding an existing row
        var variableValueRow = dataSet.VariableValue.FindByVariableId(variableId);

        // next, if not in main collection, then check deleted (if not null)
        if (variableValueRow == null)
        {
            string filter = "VariableId=" + variableId;
            var results =
                (VariableDataEntryDataSet.VariableValueRow[])dataSet.VariableValue.Select(filter, "",
                    DataViewRowState.Deleted);
            // note we assume only zero or one returned, cant be more than 1 according to constraints set in database
            if (results.Length == 1)
            {
                variableValueRow = results[0];
            }
        }

        return variableValueRow != null &&
               variableValueRow.RowState != DataRowState.Detached &&
               variableValueRow.RowState != DataRowState.Deleted;
    }

    public static void SetNewDocumentIdsOnVariableValues(VariableDataEntryDataSet dataSet,
        Dictionary<int, int> newDocumentIds)
    {
        // set the DocumentIds that had not previously had a document (if there is a document)
        if (newDocumentIds.Count != 0)
        {
            foreach (var pair in newDocumentIds)
            {
                var variableId = pair.Key;
                var documentId = pair.Value;
                // Each variable id has to have a live row, or this throws on a null row.
                dataSet.VariableValue.FindByVariableId(variableId).DocumentId = documentId;
            }
        }
    }

    /// <summary>
    /// Marks an unchanged group-status row as modified when any value in its group was added,
    /// changed or deleted. Groups in the ignore list are skipped.
    /// </summary>
    public static void SetStatusRowsAsModifiedIfVariableGroupDataChanged(VariableDataEntryDataSet variableDataSet,
        IList<int> variableGroupsToIgnore)
    {
        var variableGroupsWithChangedData = new HashSet<int>();
        foreach (var valueRow in variableDataSet.VariableValue)
        {
            if (valueRow.RowState == DataRowState.Added
                || valueRow.RowState == DataRowState.Modified
                || valueRow.RowState == DataRowState.Deleted)
            {
                int variableId =
                    GetVariableIdFromVariableValueRow(valueRow, variableDataSet.VariableValue.VariableIdColumn);
                var variableRow = variableDataSet.Variable.FindByVariableId(variableId);
                // A deleted value also marks its group as changed.
                variableGroupsWithChangedData.Add(variableRow.VariableGroupId);
            }
        }

        // make sure that we don't have variable group status records to ignore
        // modified.  This is for things like last modified on data entry, which
        // we ignore some variables (e.g. expressions) when computing whether the
        // status table should change, and we also ignore it because of when we
        // set the value.
        foreach (VariableDataEntryDataSet.VariableGroupStatusRow groupStatusRow in variableDataSet
                     .VariableGroupStatus)
        {
            if (groupStatusRow.RowState == DataRowState.Unchanged &&
                variableGroupsWithChangedData.Contains(groupStatusRow.VariableGroupId)
                && !variableGroupsToIgnore.Contains(groupStatusRow.VariableGroupId)
               )
            {
                #pragma warning disable
                // This weird code tricks the dataset row into thinking it's modified.
                groupStatusRow.VariableGroupId = groupStatusRow.VariableGroupId;
                #pragma warning restore
            }
        }
    }

    private static VariableDataEntryDataSet.VariablePickListElementRow[]
        FindCategoricalMissingValueRows(int variableId, VariableDataEntryDataSet variableDataSet)
    {
        // Only pick-list elements flagged as missing values are returned here.
        var filter = "VariableId=" + variableId + " AND IsMissingValue= 1";
        return (VariableDataEntryDataSet.VariablePickListElementRow[])variableDataSet.VariablePickListElement.Select(
            filter);
    }

    private static VariableDataEntryDataSet.VariableMissingValueRow[] FindNumericMissingValueRows(int variableId,
        VariableDataEntryDataSet variableDataSet)
    {
        var filter = "VariableId=" + variableId;
        return (VariableDataEntryDataSet.VariableMissingValueRow[])variableDataSet.VariableMissingValue.Select(
            filter);
    }

    private static VariableDataEntryDataSet.VariablePickListElementRow[]
        FindPickListRows(int variableId, VariableDataEntryDataSet variableDataSet)
    {
        var filter = "VariableId=" + variableId;
        return (VariableDataEntryDataSet.VariablePickListElementRow[])variableDataSet.VariablePickListElement.Select(
            filter,
            "DisplayOrder");
    }

    private static VariableDataEntryDataSet.VariableExpressionAliasRow[]
        FindVariableExpressionAliasRows(int variableId, VariableDataEntryDataSet variableDataSet)
    {
        var filter = "VariableId=" + variableId;
        return (VariableDataEntryDataSet.VariableExpressionAliasRow[])variableDataSet.VariableExpressionAlias.Select(
            filter);
    }

    private static VariableDataEntryDataSet.VariableGroupExpressionAliasRow[]
        FindVariableGroupExpressionAliasRows(int variableGroupId, VariableDataEntryDataSet variableDataSet)
    {
        var filter = "VariableGroupId=" + variableGroupId;
        return (VariableDataEntryDataSet.VariableGroupExpressionAliasRow[])variableDataSet
            .VariableGroupExpressionAlias.Select(filter);
    }

    private static IList<IMissingValue> GetCategoricalMissingValueList(
        VariableDataEntryDataSet variableDataSet,
        int variableId)
    {
        var rows = FindCategoricalMissingValueRows(variableId, variableDataSet);
        IList<IMissingValue> missingValueList = new List<IMissingValue>();
        for (var i = 0; i < rows.Length; i++)
        {
            var row = rows[i];
            Identity tagId = (Identity)row.VariableId;
            double elementValue = row.VariablePickListElementValue;
            // A categorical missing value is one point, so its begin and end are the same element
            // value.
            var missingValue = new MissingValueImpl((int)tagId, row.DisplayName, elementValue, elementValue);
            missingValueList.Add(missingValue);
        }

        return missingValueList;
    }

    private static IList<IMissingValue> GetNumericMissingValueList(
        VariableDataEntryDataSet variableDataSet,
        int variableId)
    {
        IList<IMissingValue> missingValueList = new List<IMissingValue>();
        var rows = FindNumericMissingValueRows(variableId, variableDataSet);
        foreach (var row in rows)
        {
            Identity tagId = (Identity)row.VariableId;
            double missingValueBegin = row.MissingValueBegin;
            double missingValueEnd = row.MissingValueEnd;
            // A numeric missing value covers the range from MissingValueBegin to MissingValueEnd.
            var missingValue = new MissingValueImpl((int)tagId, row.DisplayName, missingValueBegin, missingValueEnd);
            missingValueList.Add(missingValue);
        }

        return missingValueList;
    }

    /// <summary>
    /// If a row is deleted, then valueRow["ColumnName"] will throw a
    /// exception acting as if valueRow["ColumnName"] is an invalid column
    /// name. We need to use valueRow["ColumnName",
    /// DataRowVersion.Original]. If this function is
    /// changed (or the returned type for that matter) you should search for
    /// everywhere in the code you can find that calls either this, or the
    /// core getter and try and reuse this function so that the bug is fixed
    /// everywhere.
    /// </summary>
    private static int
        GetVariableIdFromVariableValueRow(VariableDataEntryDataSet.VariableValueRow valueRow,
            DataColumn variableIdColumn)
    {
        // A deleted row has no current version, so the id has to be read from the original
        // version.
        if (valueRow.RowState == DataRowState.Deleted)
        {
            return DataSetUtils.GetOriginalIntValue(valueRow, variableIdColumn).Value;
        }

        return valueRow.VariableId;
    }
}

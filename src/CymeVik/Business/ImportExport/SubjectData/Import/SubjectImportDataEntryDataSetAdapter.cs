/*
 * Stages imported subject values in an in-memory VariableDataEntryDataSet, then works out a
 * completion status for each variable group from what that dataset holds. AddNewVariableValue
 * validates one raw cell and passes it to ProcessSettingVariableValue. That method adds, updates
 * or deletes the variable's VariableValue row, and for categorical variables it records the old
 * and new pick-list display text. AddChangeReason stamps a reason only on rows that are already
 * added, modified or deleted, so it has an effect only after values have been set.
 * CalculateVariableGroupDataEntryStatus reads the same rows, counting rows left in Deleted state
 * as empty. Every method mutates the dataset it is given.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    #region SubjectImportDataEntryDataSetAdapter Class
    public static class SubjectImportDataEntryDataSetAdapter
    {
        #region AddChangeReason
        /// <summary>
        /// Does nothing unless the project enables change reasons. SetChangeReason skips any id
        /// without a row, with an unchanged row, or with an empty reason, and a duplicate id just
        /// sets the same reason again.
        /// </summary>
        internal static void AddChangeReason(
            VariableDataEntryDataSet dataSet,
            IList<int> variableIds, 
            string changeReason,
            SubjectDataImportMappings importMappings)
        {
            if (!importMappings.ProjectValue.UseChangeReason) return;
            foreach (var id in variableIds)
            {
                SetChangeReason(dataSet, id, changeReason);
            }
        }
        #endregion AddChangeReason

        #region AddNewVariableValue
        /// <summary>
        /// Returns an all-false result when validation rejects the value, so the dataset is left
        /// untouched. Otherwise the result flags report whether a row was added, updated or
        /// deleted.
        /// </summary>
        internal static ValueUpdateResult AddNewVariableValue(
            int projectId,
            VariableDataEntryDataSet variableValuesDs,
            int subjectId,
            string referenceId,
            string sheetName,
            DataEntryVariableDefinition variable,
            string value,
            bool ignoreBlankValues, 
            ImportActionPlan actionPlan)
        {

            // Materialised once as typed lists so the validator can check the value against the
            // allowed pick-list elements and missing-value codes.
            var pickLists = variable.PickLists.Cast<IPickListElement>().ToList();
            var missingValues = variable.MissingValues.Cast<IMissingValue>().ToList();

            // Don't add the value if there is a validation error
            if (!SubjectImportUtils.IsValueValidForVariable(variable, pickLists, missingValues, value, referenceId, sheetName, ignoreBlankValues, actionPlan))
                return new ValueUpdateResult(false, false, false);            
            
            // Add the value into the dataset
            return ProcessSettingVariableValue(
                projectId, 
                variable, 
                variableValuesDs, 
                subjectId, 
                value);
        }
        #endregion AddNewVariableValue

        #region FindVariableValueRow
        /// <summary>
        /// Primary-key lookup by variable id. FindByVariableId does not return rows marked Deleted,
        /// which is why the filtered Select below is needed to reach them.
        /// </summary>
        private static VariableDataEntryDataSet.VariableValueRow FindVariableValueRow(VariableDataEntryDataSet dataSet, int variableId)
        {
            var valueRow = dataSet.VariableValue.FindByVariableId(variableId);

            // The row could have already been deleted, so check if the row is in DataRowState.Deleted
            if (valueRow == null)
            {
                var queryStr = "VariableId=" + variableId;
                var valueRows = (VariableDataEntryDataSet.VariableValueRow[])dataSet.VariableValue.Select(queryStr, "", DataViewRowState.Deleted);
                // Only a single deleted match is accepted. No match, or more than one, leaves the
                // result null.
                if (valueRows.Length == 1)
                {
                    valueRow = valueRows[0];
                }
            }

            return valueRow;
        }
        #endregion FindVariableValueRow

        #region SetChangeReason
        /// <summary>
        /// Find the VariableValueRow and set the value for the ChangeReason if the new reason is not null or empty.
        /// </summary>
        /// <param name="dataSet">The VariableDataEntryDataSet containing the data.</param>
        /// <param name="variableId">The variable id of the VariableValueRow.</param>
        /// <param name="reason">The change reason to set.</param>
        private static void SetChangeReason(VariableDataEntryDataSet dataSet, int variableId, string reason)
        {
            if (StringUtils.IsEmpty(reason)) return;
            var row = FindVariableValueRow(dataSet, variableId);

            if (row != null)
            {
                // An unchanged row means the import did not alter this value, so no reason is
                // recorded.
                if (row.RowState == DataRowState.Unchanged) return;

                // A deleted row's columns cannot be written. The row is restored, given the
                // reason, accepted so the reason becomes part of its original version, and then
                // deleted again. The row stays in Deleted state but now carries the reason.
                if (row.RowState == DataRowState.Deleted)
                {
                    row.RejectChanges();
                    row.ChangeReason = reason;
                    row.AcceptChanges();
                    row.Delete();
                    return;
                }
                row.ChangeReason = reason;
            }
        }
        #endregion SetChangeReason

        #region ProcessSettingVariableValue
        /// <summary>
        /// Outcomes are as follows. An existing row with a blank value sets ValueDeleted. An
        /// existing row with a non-blank value sets ValueUpdated only when the setter reports a
        /// change. No row with a non-blank value sets ValueAdded. No row with a blank value leaves
        /// every flag false.
        /// </summary>
        private static ValueUpdateResult ProcessSettingVariableValue(int projectId, DataEntryVariableDefinition variable,
                                                                     VariableDataEntryDataSet variableDataSet, int subjectId, string variableValue)
        {
            var result = new ValueUpdateResult(false, false, false);
            var variableId = variable.VariableId;
            var variableValueRow = variableDataSet.VariableValue.FindByVariableId(variableId);
            if (variableValueRow != null)
            {
                // Process an update to a value
                if (StringUtils.IsEmpty(variableValue))
                {
                    result.ValueDeleted = true;

                    // Delete the row in the dataset because the value is blank
                    if ((variableValueRow.RowState == DataRowState.Unchanged) || (variableValueRow.RowState == DataRowState.Modified))
                    {
                        if (variable.VariableType.IsCategorical())
                        {
                            SetOldPickListTextOnVariableValueRow(variableValueRow, variableDataSet, variableId);
                        }

                        variableValueRow.AcceptChanges();
                        variableValueRow.Delete();
                    }
                    else
                    {
                        // Reached for a row still pending addition. Delete removes it outright
                        // (the row becomes Detached), so nothing of it remains.
                        variableValueRow.Delete();
                    }
                }
                else
                {
                    // Get the correct DataColumn to perform the update
                    var variableValueColumn = VariableManager.GetVariableValueColumn(variableDataSet);

                    if (variable.VariableType.HasNumericValue())
                    {
                        // Parsed in the current culture, so under a culture with a comma decimal
                        // separator "1,5" becomes 1.5, and "1.5e3" becomes 1500 under
                        // NumberStyles.Float. The value was already validated by the caller.
                        var variableValueAsDouble = double.Parse(variableValue, NumberStyles.Float);
                        if (DataSetUtils.SetDoubleOnStringValue(variableValueRow, variableValueColumn, variableValueAsDouble))
                        {
                            result.ValueUpdated = true;

                            // Old text comes from the row's original value and new text from the
                            // value just written, so both sides of a pick-list change are
                            // captured.
                            if (variable.VariableType.IsCategorical())
                            {
                                SetOldPickListTextOnVariableValueRow(variableValueRow, variableDataSet, variableId);
                                SetNewPickListTextOnVariableValueRow(variableValueRow, variableDataSet, variableId);
                            }
                        }

                    }
                    else
                    {
                        if (variable.VariableType == VariableType.Date)
                        {
                            // We need to convert the incoming value to neutral culture
                            variableValue = DateUtils.ConvertCurrentCultureDateToNeutral(variableValue);
                        }
                        else if (variable.VariableType == VariableType.Memo)
                        {
                            // Memo values live in their own column, so the target column is
                            // switched before writing.
                            variableValueColumn = VariableManager.GetVariableValueMemoColumn(variableDataSet);
                        }
                        if (DataSetUtils.SetStringValue(variableValueRow, variableValueColumn, variableValue))
                        {
                            result.ValueUpdated = true;
                        }
                    }
                }
            }
            else if (!StringUtils.IsEmpty(variableValue))
            {
                // Process a new value
                result.ValueAdded = true;

                variableValueRow = variableDataSet.VariableValue.NewVariableValueRow();
                // A new row needs its keys and category filled in before it can be added to the
                // table.
                variableValueRow.VariableId = variableId;
                variableValueRow.ProjectId = projectId;
                variableValueRow.SubjectId = subjectId;
                variableValueRow.CategoryId = (int)variable.Category;

                if (variable.VariableType.HasNumericValue())
                {
                    // We need to convert the value to neutral culture for storage
                    variableValueRow.VariableValue = double.Parse(variableValue, NumberStyles.Float)
                        .ToString(System.Globalization.CultureInfo.InvariantCulture);
                    if (variable.VariableType.IsCategorical())
                    {
                        // Only the new text is set, because there was no earlier value to
                        // describe.
                        SetNewPickListTextOnVariableValueRow(variableValueRow, variableDataSet, variableId);
                    }
                }
                else if (variable.VariableType == VariableType.Date)
                {
                    // We need to convert the incoming value to neutral culture
                    variableValueRow.VariableValue = DateUtils.ConvertCurrentCultureDateToNeutral(variableValue);
                }
                else if (variable.VariableType == VariableType.Memo)
                {
                    variableValueRow.Memo = variableValue;
                }
                else
                {
                    variableValueRow.VariableValue = variableValue;
                }

                // The row enters the table in Added state. A later blank value for the same
                // variable in the same dataset takes the Detached path above.
                variableDataSet.VariableValue.AddVariableValueRow(variableValueRow);
            }

            return result;
        }
        #endregion ProcessSettingVariableValue

        #region SetOldPickListTextOnVariableValueRow
        /// <summary>
        /// Looks up the pick-list element by the composite key of variable id and numeric value.
        /// When nothing matches, OldPickListValue is left as it was.
        /// </summary>
        private static void SetOldPickListTextOnVariableValueRow(VariableDataEntryDataSet.VariableValueRow row,
                                                VariableDataEntryDataSet variableDataSet, int variableId)
        {
            var column = VariableManager.GetVariableValueColumn(variableDataSet);
            var valueStr = DataSetUtils.GetOriginalStringValue(row, column);

            // An empty original value has no pick-list element to look up.
            if (StringUtils.IsEmpty(valueStr)) return;

            var value = double.Parse(valueStr, NumberStyles.Float, CultureInfo.InvariantCulture);
            var pickListRow = variableDataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue(variableId, value);

            if (pickListRow != null)
            {
                row.OldPickListValue = pickListRow.DisplayName;
            }
        }
        #endregion SetOldPickListTextOnVariableValueRow

        #region SetNewPickListTextOnVariableValueRow
        private static void SetNewPickListTextOnVariableValueRow(
            VariableDataEntryDataSet.VariableValueRow row,
            VariableDataEntryDataSet variableDataSet,
            int variableId)
        {
            // Reads the current value, which is the one just written by the caller.
            var valueStr = row.VariableValue;

            if (StringUtils.IsEmpty(valueStr)) return;

            var value = double.Parse(valueStr, NumberStyles.Float, CultureInfo.InvariantCulture);
            var pickListRow = variableDataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue(variableId, value);

            if (pickListRow != null)
            {
                row.NewPickListValue = pickListRow.DisplayName;
            }
        }
        #endregion SetNewPickListTextOnVariableValueRow

        #region CalculateVariableGroupDataEntryStatus
        /// <summary>
        /// Writes a status for each requested group and returns true only when some group moves
        /// into Unknown from another status. Other status changes are written but do not set the
        /// flag. A null or empty id set returns false and writes nothing.
        /// </summary>
        internal static bool CalculateVariableGroupDataEntryStatus(
            VariableDataEntryDataSet dataSet, 
            HashSet<int> variableGroupIdsToCalculate,
            int projectId,
            int? subjectId,
            int? encounterId,
            HashSet<int> variableGroupsWithModifiedDependentVariables)
        {
            if (variableGroupIdsToCalculate == null || variableGroupIdsToCalculate.Count == 0) return false;
            var rowDataEntryStatusHasChanged = false;

            foreach (VariableDataEntryDataSet.VariableGroupRow variableGroupRow in dataSet.VariableGroup.Rows)
            {
                var variableGroupId = variableGroupRow.VariableGroupId;

                if (!variableGroupIdsToCalculate.Contains(variableGroupId)) continue;
                // NotSet stands for "no existing row", so a newly created status row that becomes
                // Unknown counts as a change.
                var oldDataCompletionStatus = DataCompletionStatus.NotSet;

                // Look for this record, because we may be updating an existing record                
                var statusRow = dataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);
                if (statusRow == null)
                {
                    // If the status row was not found in the data, then create a row and add it to the data
                    statusRow = CreateNewStatusRow(dataSet, projectId, variableGroupId, subjectId, encounterId);
                }
                else
                {
                    oldDataCompletionStatus = (DataCompletionStatus)statusRow.DataCompletionStatusId;
                }
                
                var variableRows = (VariableDataEntryDataSet.VariableRow[])dataSet.Variable.Select
                    ("VariableGroupId=" + variableGroupId);

                var hasModifiedValue = false;
                var anyEnteredDataExists = false;
                var anyMissingRequiredDataExists = false;

                foreach (var variableRow in variableRows)
                {
                    // Once any value is found, only required variables can still change the
                    // outcome, so optional ones are skipped.
                    if (anyEnteredDataExists && !SubjectImportUtils.IsVariableRequired(variableRow))
                        continue;

                    if (HasValue(dataSet, variableRow.VariableId))
                    {
                        // This variable has a value
                        anyEnteredDataExists = true;
                    }
                    else if (SubjectImportUtils.IsVariableRequired(variableRow))
                    {
                        // This variable doesn't have a value and is required                        
                        if (variableGroupsWithModifiedDependentVariables.Contains(variableGroupId))
                        {
                            // If the page has required missing data and this variable group
                            // has dependent variables that were modified then the status 
                            // becomes unknown.                            
                            hasModifiedValue = true;
                            break;
                        }

                        // A hidden required variable without a value does not make the group
                        // incomplete.
                        if (!SubjectImportUtils.IsVariableHidden(dataSet, variableRow.VariableId))
                            anyMissingRequiredDataExists = true;
                    }

                    // Both flags together already fix the status as Incomplete, so the remaining
                    // variables are not checked.
                    if (anyMissingRequiredDataExists && anyEnteredDataExists) break;
                }

                DataCompletionStatus newDataCompletionStatus;
                
                // Unknown takes priority over every other status. For example, a group with one
                // filled variable and one hidden, required, empty variable (and no modified
                // dependents) ends up Complete.
                if (hasModifiedValue)
                {
                    newDataCompletionStatus = DataCompletionStatus.Unknown;
                    
                    if (oldDataCompletionStatus != DataCompletionStatus.Unknown)
                    {
                        rowDataEntryStatusHasChanged = true;
                    }
                }
                else if (!anyEnteredDataExists)
                {                    
                    // An empty form is NoDataAndIncomplete when a visible required field is missing,
                    // otherwise NoDataAndComplete.
                    newDataCompletionStatus =
                        (anyMissingRequiredDataExists ? DataCompletionStatus.NoDataAndIncomplete : DataCompletionStatus.NoDataAndComplete);
                }
                else if (anyMissingRequiredDataExists)
                {
                    newDataCompletionStatus = DataCompletionStatus.Incomplete;
                }
                else
                {
                    newDataCompletionStatus = DataCompletionStatus.Complete;
                }                
                
                statusRow.DataCompletionStatusId = (int)newDataCompletionStatus;
            }

            return rowDataEntryStatusHasChanged;
        }

        /// <summary>
        /// The group row is found by the same id the caller iterated, so it exists. Subject and
        /// encounter ids are only written when supplied; otherwise those columns keep their
        /// defaults.
        /// </summary>
        private static VariableDataEntryDataSet.VariableGroupStatusRow CreateNewStatusRow(VariableDataEntryDataSet dataSet, int projectId, int variableGroupId, int? subjectId, int? encounterId)
        {
            var vgRow = dataSet.VariableGroup.FindByVariableGroupId(variableGroupId);
            var statusRow = dataSet.VariableGroupStatus.NewVariableGroupStatusRow();
            statusRow.VariableGroupId = variableGroupId;
            statusRow.VariableGroupIdentity = vgRow.VariableGroupIdentity;
            statusRow.CategoryId = vgRow.CategoryId;
            statusRow.ProjectId = projectId;

            // This is done for each encounter being updated
            if (encounterId != null) statusRow.EncounterId = encounterId.Value;
            if (subjectId != null) statusRow.SubjectId = subjectId.Value;

            dataSet.VariableGroupStatus.AddVariableGroupStatusRow(statusRow);

            return statusRow;
        }

        /// <summary>
        /// Uses the same lookup as FindVariableValueRow. A row deleted earlier in the import counts
        /// as having no value.
        /// </summary>
        private static bool HasValue(VariableDataEntryDataSet dataSet, int variableId)
        {
            // The row could have already been deleted, so check if the row is in DataRowState.Deleted
            var valueRow = dataSet.VariableValue.FindByVariableId(variableId);
            if (valueRow == null)
            {
                var queryStr = "VariableId=" + variableId;
                var valueRows = (VariableDataEntryDataSet.VariableValueRow[])dataSet.VariableValue.Select(queryStr, "", DataViewRowState.Deleted);
                if (valueRows.Length == 1)
                {
                    valueRow = valueRows[0];
                }
            }

            return valueRow != null
                   && valueRow.RowState != DataRowState.Detached
                   && valueRow.RowState != DataRowState.Deleted;
        }
        #endregion CalculateVariableGroupDataEntryStatus
    }
    #endregion SubjectImportDataEntryDataSetAdapter Class
}

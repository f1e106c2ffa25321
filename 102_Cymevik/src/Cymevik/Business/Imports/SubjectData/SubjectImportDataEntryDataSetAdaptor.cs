/*
 * Applies imported subject values to a VariableDataEntryDataSet and keeps the rows derived from
 * them in step. AddNewVariableValue validates a non-empty value through SubjectImportUtils and
 * then adds, updates or deletes the variable's VariableValue row, stamping the user and, for
 * categorical variables, the old and new pick-list display names. AddChangeReason writes a reason
 * only onto rows whose state already shows a change, so it has effect only after the values have
 * been set. CalculateVariableGroupDataEntryStatus then rebuilds the VariableGroupStatus rows for
 * the listed groups from which of their variables currently hold a value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Imports.SubjectData
{
	public static class SubjectImportDataEntryDataSetAdaptor
	{
		/// <summary>
		/// Nothing is written when the project mapping turns change reasons off; otherwise each id
		/// goes to SetChangeReason, which also skips an empty reason, an unchanged row and an id
		/// with no row.
		/// </summary>
		internal static void AddChangeReason(VariableDataEntryDataSet dataSet, IList<int> variableIds, string changeReason, SubjectDataImportMappings importMappings)
		{
			if (!importMappings.ProjectValue.UseChangeReason)
			{
				return;
			}
			foreach (int variableId in variableIds)
			{
				SetChangeReason(dataSet, variableId, changeReason);
			}
		}

		/// <summary>
		/// An empty value skips validation because ProcessSettingVariableValue treats it as "remove
		/// the value". When validation fails, the validator has already added the error to
		/// actionPlan and the dataset is left untouched, with an all-false result.
		/// </summary>
		internal static ValueUpdateResult AddNewVariableValue(int userId, int projectId, VariableDataEntryDataSet variableValuesDs, int subjectId, string referenceId, string sheetName, Variable variable, string value, ImportActionPlan actionPlan)
		{
			// only validate if we are going to set (not just clear) the value....
			if (!StringUtils.IsEmpty(value) && !SubjectImportUtils.IsValueValidForVariable(variable, value, referenceId, sheetName, actionPlan))
			{
				return new ValueUpdateResult(false, false, false);
			}
			return ProcessSettingVariableValue(userId, projectId, variableValuesDs, subjectId, variable.CategoryId, variable.VariableId, value);
		}
		
		/// <summary>
		/// The key lookup does not return a row in the Deleted state, so a value removed earlier in
		/// this import is looked for with a Select over deleted rows; it is used only when exactly
		/// one such row matches.
		/// </summary>
		private static VariableDataEntryDataSet.VariableValueRow FindVariableValueRow(VariableDataEntryDataSet dataSet, int variableId)
		{
			VariableDataEntryDataSet.VariableValueRow row = null;
			row = dataSet.VariableValue.FindByVariableId(variableId);
			if (row == null)
			{
				string filter = "VariableId=" + variableId;
				VariableDataEntryDataSet.VariableValueRow[] deleteRows = (VariableDataEntryDataSet.VariableValueRow[])dataSet.VariableValue.Select(filter, "", DataViewRowState.Deleted);
				if (deleteRows.Length == 1)
				{
					row = deleteRows[0];
				}
			}
			return row;
		}

		/// <summary>
		/// Unchanged rows get no reason, and neither do ids with no row at all.
		/// </summary>
		private static void SetChangeReason(VariableDataEntryDataSet dataSet, int variableId, string reason)
		{
			if (StringUtils.IsEmpty(reason))
			{
				return;
			}
			VariableDataEntryDataSet.VariableValueRow row = FindVariableValueRow(dataSet, variableId);
			if (row != null)
			{
				if (row.RowState == DataRowState.Unchanged)
				{
					// Nothing changed, no change reason
					return;
				}
				else if (row.RowState == DataRowState.Deleted)
				{
					// The columns of a deleted row cannot be assigned, so the deletion is undone
					// first. Because ProcessSettingVariableValue accepts changes before deleting,
					// RejectChanges restores the values last set. AcceptChanges then makes the
					// reason part of those values before the row is deleted again.
					row.RejectChanges();
					row.ChangeReason = reason;
					row.AcceptChanges();
					// Call delete again to force the DatasetNotifier to record the row as having been deleted.
					// This is necesary for the recording of the change reason.
					row.Delete();
					return;
				}
				else
				{
					// Either row has just been added or modified
					row.ChangeReason = reason;
					return;
				}
			}
		}

		/// <summary>
		/// There are four cases. An existing row with an empty value is deleted (ValueDeleted). An
		/// existing row with a value is rewritten in the column for its type, and ValueUpdated is
		/// set only if the stored text changed. A missing row with a value is inserted
		/// (ValueAdded). A missing row with an empty value leaves everything as it was and returns
		/// all-false.
		/// </summary>
		private static ValueUpdateResult ProcessSettingVariableValue(int userId, int projectId, VariableDataEntryDataSet variableDataSet, int subjectId, int categoryId, int variableId, string variableValue)
		{
			ValueUpdateResult result = new ValueUpdateResult(false, false, false);
			VariableDataEntryDataSet.VariableValueRow updateRow = variableDataSet.VariableValue.FindByVariableId(variableId);
			if (updateRow != null)
			{
				// Update
				if (StringUtils.IsEmpty(variableValue))
				{
					// delete row
					result.ValueDeleted = true;
					// For a committed row, the old pick-list text is taken from its original
					// version before AcceptChanges. AcceptChanges then turns the pending edits,
					// including LastUpdateUserId, into the row's original values, so the deleted
					// row carries them. A row added in this import skips this and is simply
					// detached by Delete.
					if (updateRow.RowState == DataRowState.Unchanged || updateRow.RowState == DataRowState.Modified)
					{
						updateRow.LastUpdateUserId = userId;
						if (IsCategorical(variableDataSet, variableId))
						{
							SetOldPickListTextOnVariableValueRow(updateRow, variableDataSet, variableId);
							
						}
						updateRow.AcceptChanges();
						updateRow.Delete();
					}
					else
					{
						// Remove non-committed rows completely
						updateRow.Delete();
					}
				}
				else
				{
					// set new value
					DataColumn column = VariableManager.GetVariableValueColumn(variableDataSet);
					// Parsing relies on the value having passed validation. SetDoubleOnStringValue
					// reports whether the stored value changed, and the user stamp and pick-list
					// texts are written only in that case.
					if (IsNumeric(variableDataSet, variableId))
					{
						double variableValueDouble = Double.Parse(variableValue, System.Globalization.NumberStyles.Float);
						bool changed = DataSetUtils.SetDoubleOnStringValue(updateRow, column, variableValueDouble);
						if (changed)
						{
							result.ValueUpdated = true;
							DataSetUtils.SetIntValue(updateRow, VariableManager.GetLastUpdateUserIdColumn(variableDataSet), userId);
							if (IsCategorical(variableDataSet, variableId))
							{
								// The old text comes from the row's original version and the new
								// text from the value just written, so a categorical change
								// records both display names.
								SetOldPickListTextOnVariableValueRow(updateRow, variableDataSet, variableId);
								SetNewPickListTextOnVariableValueRow(updateRow, variableDataSet, variableId);
							}
						}
					}
					else
					{
						// Dates are stored in neutral form and memo text goes to its own memo
						// column; every other type writes the plain value column.
						if(IsDate(variableDataSet, variableId))
						{
							variableValue = DateUtils.ConvertCurrentCultureDateToNeutral(variableValue);
						}
						else if (IsMemoType(variableDataSet, variableId))
						{
							column = VariableManager.GetVariableValueMemoColumn(variableDataSet);
						}
						bool changed = DataSetUtils.SetStringValue(updateRow, column, variableValue);
						if (changed)
						{
							result.ValueUpdated = true;
							DataSetUtils.SetIntValue(updateRow, VariableManager.GetLastUpdateUserIdColumn(variableDataSet), userId);
						}
					}
				}
			}
			else if (!StringUtils.IsEmpty(variableValue))
			{
				// New row, insert
				result.ValueAdded = true;
				// Keys and user are filled in before AddVariableValueRow, so the row joins the
				// table in the Added state with every identifying column set.
				updateRow = variableDataSet.VariableValue.NewVariableValueRow();
				updateRow.VariableId = variableId;
				updateRow.ProjectId = projectId;
				updateRow.SubjectId = subjectId;
				updateRow.CategoryId = categoryId;
				updateRow.LastUpdateUserId = userId;
				if (IsNumeric(variableDataSet, variableId))
				{
					// The number is normalised by parsing it and calling ToString. For example,
					// with '.' as the decimal separator, "1.50" becomes 1.5 and is stored as
					// "1.5".
					updateRow.VariableValue = Double.Parse(variableValue, System.Globalization.NumberStyles.Float).ToString();
					if (IsCategorical(variableDataSet, variableId))
					{
						// A new row has no earlier value, so only the new pick-list text is set.
						SetNewPickListTextOnVariableValueRow(updateRow, variableDataSet, variableId);
					}
				}
				else if (IsDate(variableDataSet, variableId))
				{
					updateRow.VariableValue = DateUtils.ConvertCurrentCultureDateToNeutral(variableValue);
				}
				else if (IsMemoType(variableDataSet, variableId))
				{
					updateRow.Memo = variableValue;
				}
				else
				{
					updateRow.VariableValue = variableValue;
				}
				variableDataSet.VariableValue.AddVariableValueRow(updateRow);
			}
			return result;
		}

		/// <summary>
		/// Each type check looks up the Variable row. When none is found it returns false, which
		/// sends the value to the plain value column.
		/// </summary>
		private static bool IsDate(VariableDataEntryDataSet variableDataSet, int variableId)
		{
			VariableDataEntryDataSet.VariableRow variableRow = variableDataSet.Variable.FindByVariableId(variableId);
			if (variableRow == null)
			{
				return false; // should never happen
			}
			return variableRow.VariableTypeId == VariableType.DATE.IntValue;
		}

		private static bool IsMemoType(VariableDataEntryDataSet variableDataSet, int variableId)
		{
			VariableDataEntryDataSet.VariableRow variableRow = variableDataSet.Variable.FindByVariableId(variableId);
			if (variableRow == null)
			{
				return false; // should never happen
			}

			return variableRow.VariableTypeId == VariableType.MEMO.IntValue;
		}

		/// <summary>
		/// Numeric and categorical are decided by VariableType.GetByInt on the stored type id
		/// rather than by comparing ids. Numeric is tested first in ProcessSettingVariableValue.
		/// </summary>
		private static bool IsNumeric(VariableDataEntryDataSet variableDataSet, int variableId)
		{
			VariableDataEntryDataSet.VariableRow variableRow = variableDataSet.Variable.FindByVariableId(variableId);
			if (variableRow == null)
			{
				return false; // should never happen
			}
			int variableTypeId = variableRow.VariableTypeId;
			VariableType variableType = VariableType.GetByInt(variableTypeId);
			return variableType.HasNumericValue();
		}

		private static bool IsCategorical(VariableDataEntryDataSet variableDataSet, int variableId)
		{
			VariableDataEntryDataSet.VariableRow variableRow = variableDataSet.Variable.FindByVariableId(variableId);
			if (variableRow == null)
			{
				return false; // should never happen
			}
			int variableTypeId = variableRow.VariableTypeId;
			VariableType variableType = VariableType.GetByInt(variableTypeId);
			return variableType.IsCategorical();
		}

		/// <summary>
		/// The original row version holds the value from before this import's unaccepted edits. An
		/// empty value, or one with no matching pick-list element for this variable, leaves
		/// OldPickListValue unchanged.
		/// </summary>
		private static void SetOldPickListTextOnVariableValueRow(VariableDataEntryDataSet.VariableValueRow row, VariableDataEntryDataSet variableDataSet, int variableId)
		{
			DataColumn column = VariableManager.GetVariableValueColumn(variableDataSet);
			string variableValue = DataSetUtils.GetOriginalStringValue(row, column);
			if (StringUtils.IsEmpty(variableValue))
			{
				return;
			}
			double pickListElementValue = Double.Parse(variableValue, System.Globalization.NumberStyles.Float);
			VariableDataEntryDataSet.VariablePickListElementRow pickListRow = variableDataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue(variableId, pickListElementValue);
			if (pickListRow != null)
			{
				row.OldPickListValue = pickListRow.DisplayName;
			}
		}

		/// <summary>
		/// Reads the row's current value, so it must run after the new value has been stored.
		/// </summary>
		private static void SetNewPickListTextOnVariableValueRow(VariableDataEntryDataSet.VariableValueRow row, VariableDataEntryDataSet variableDataSet, int variableId)
		{
			string variableValue = row.VariableValue;
			if (StringUtils.IsEmpty(variableValue))
			{
				return;
			}
			double pickListElementValue = Double.Parse(variableValue, System.Globalization.NumberStyles.Float);
			VariableDataEntryDataSet.VariablePickListElementRow pickListRow = variableDataSet.VariablePickListElement.FindByVariableIdVariablePickListElementValue(variableId, pickListElementValue);
			if (pickListRow != null)
			{
				row.NewPickListValue = pickListRow.DisplayName;
			}
		}

		/// <summary>
		/// For each group in the VariableGroup table that is named in variableGroupIdsToCalculate,
		/// finds or creates its status row and scans the group's variables. Note that
		/// optionalUnanswerredFound is set only by a required, visible variable without a value.
		/// The method returns true when any group becomes PARTIAL from another status or from
		/// having no status row.
		/// </summary>
		internal static bool CalculateVariableGroupDataEntryStatus(VariableDataEntryDataSet dataSet, HashSet<int> variableGroupIdsToCalculate, int projectId, int? subjectId, int? encounterId, HashSet<int> variableGroupsWithModifiedDependentVariables)
		{
			// A null or empty set returns false without creating any status rows.
			if (variableGroupIdsToCalculate == null || variableGroupIdsToCalculate.Count == 0)
			{
				return false;
			}

			bool mightSessionStatusAffected = false;
			foreach (VariableDataEntryDataSet.VariableGroupRow group in dataSet.VariableGroup.Rows)
			{
				int variableGroupId = group.VariableGroupId;
				if (variableGroupIdsToCalculate.Contains(variableGroupId))
				{
					DataCompletionStatus? oldStatus = null;
					VariableDataEntryDataSet.VariableGroupStatusRow groupStatusRow = dataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);
					if (groupStatusRow == null)
					{
						// A newly created row leaves oldStatus null, so a PARTIAL result counts as
						// a change of status.
						groupStatusRow = CreateNewStatusRow(dataSet, projectId, variableGroupId, subjectId, encounterId);
					}
					else
					{
						oldStatus = (DataCompletionStatus)groupStatusRow.DataCompletionStatusId;
					}

					DataRow[] rows = dataSet.Variable.Select("VariableGroupId=" + variableGroupId);
					bool requiredUnanswerredFound = false;
					bool optionalUnanswerredFound = false;
					bool hasValueFound = false;

					foreach (DataRow row in rows)
					{
						VariableDataEntryDataSet.VariableRow variableRow = (VariableDataEntryDataSet.VariableRow)row;
						// Once any value has been seen, variables that are not required cannot
						// alter the outcome and are skipped.
						if (hasValueFound && !SubjectImportUtils.IsVariableRequired(variableRow))
						{
							continue;
						}

						if (HasValue(dataSet, variableRow.VariableId))
						{
							hasValueFound = true;
						}
						else if (SubjectImportUtils.IsVariableRequired(variableRow))
						{
							// In a group whose dependent variables were modified, any required
							// variable without a value, hidden or not, settles the group as
							// PARTIAL.
							if (variableGroupsWithModifiedDependentVariables.Contains(variableGroupId))
							{
								requiredUnanswerredFound = true;
								break;
							}

							// Hidden required variables without a value do not count against the
							// group.
							if (!SubjectImportUtils.IsVariableHidden(dataSet, variableRow.VariableId))
							{
								optionalUnanswerredFound = true;
							}
						}
						// With both flags set, the result is INCOMPLETE whatever follows. The
						// PARTIAL path cannot arise later, because a group in the modified set
						// would already have stopped at its first unanswered required variable.
						if (optionalUnanswerredFound)
						{
							if (hasValueFound)
							{
								// has both unanswerred and an answer, so is partial.....
								break;
							}
						}

					}

					DataCompletionStatus newStatus;
					if (requiredUnanswerredFound)
					{
						newStatus = DataCompletionStatus.PARTIAL;
						if (oldStatus != DataCompletionStatus.PARTIAL)
						{
							// if we are going from Complete to Partial and that status was not used by any other record,
							// Then the session status might also change.....
							// Note: we could do a lower level check to see if the session status change is needed, but
							// we will just recalculate the session status for now......
							mightSessionStatusAffected = true;
						}
					}
					else if (!hasValueFound)
					{
						// Example: no values and one visible unanswered required variable gives
						// NOT_STARTED. No values and no such variable, for instance when every
						// required one is hidden, gives NODATA.
						newStatus = optionalUnanswerredFound ? DataCompletionStatus.NOT_STARTED : DataCompletionStatus.NODATA;
					}
					else if (optionalUnanswerredFound)
					{
						newStatus = DataCompletionStatus.INCOMPLETE;
					}
					else
					{
						newStatus = DataCompletionStatus.COMPLETE;
					}
					groupStatusRow.DataCompletionStatusId = (int)newStatus;
				}
			}
			return mightSessionStatusAffected;
		}

		/// <summary>
		/// The group row is looked up from the VariableGroup table, and the caller only passes ids
		/// of rows from that table. Subject and encounter ids are set only when supplied; otherwise
		/// those columns keep their defaults.
		/// </summary>
		private static VariableDataEntryDataSet.VariableGroupStatusRow CreateNewStatusRow(VariableDataEntryDataSet dataSet, int projectId, int variableGroupId, int? subjectId, int? encounterId)
		{
			VariableDataEntryDataSet.VariableGroupRow groupRow = dataSet.VariableGroup.FindByVariableGroupId(variableGroupId);
			VariableDataEntryDataSet.VariableGroupStatusRow newGroupRow = dataSet.VariableGroupStatus.NewVariableGroupStatusRow();
			newGroupRow.VariableGroupId = variableGroupId;
			newGroupRow.VariableGroupIdentity = groupRow.VariableGroupIdentity;
			newGroupRow.CategoryId = groupRow.CategoryId;
			newGroupRow.ProjectId = projectId;
			if (encounterId != null)
			{
				newGroupRow.EncounterId = (int)encounterId;
			}
			if (subjectId != null)
			{
				newGroupRow.SubjectId = (int)subjectId;
			}
			dataSet.VariableGroupStatus.AddVariableGroupStatusRow(newGroupRow);
			return newGroupRow;
		}

		/// <summary>
		/// A row found only among the deleted rows has the Deleted state and so still yields false.
		/// Only a row that is present and not deleted or detached counts as a value.
		/// </summary>
		private static bool HasValue(VariableDataEntryDataSet dataSet, int variableId)
		{
			VariableDataEntryDataSet.VariableValueRow valueRow = dataSet.VariableValue.FindByVariableId(variableId);
			
			if (valueRow == null)
			{
				string filter = "VariableId=" + variableId;
				VariableDataEntryDataSet.VariableValueRow[] deleteRows = (VariableDataEntryDataSet.VariableValueRow[])dataSet.VariableValue.Select(filter, "", DataViewRowState.Deleted);
				if (deleteRows.Length == 1)
				{
					valueRow = deleteRows[0];
				}
			}
			bool result = valueRow != null && valueRow.RowState != DataRowState.Detached && valueRow.RowState != DataRowState.Deleted;
			return result;
		}
	}
}

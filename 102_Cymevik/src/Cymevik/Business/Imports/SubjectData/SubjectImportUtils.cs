/*
 * Helpers for the subject import that read system columns from sheet rows, validate imported
 * values and tally the changes. A system column is looked up first by its FullName and then by its
 * DataExportName. Validation checks each value against its variable's type, field size, minimum
 * and maximum, or pick-list options. Each problem is added to the ImportActionPlan as a
 * ValidationMessage, and false is returned instead of stopping the import. CompareValues and
 * UpdateStatisticFromResult turn a value change into added, updated or deleted counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.Imports.SubjectData
{
	internal static class SubjectImportUtils
	{
		/// <summary>
		/// Compares the two values, and updates (and returns) the ValueUpdateResult based on the comparison.
		/// </summary>
		/// <param name="originalValue">The original (old) value.</param>
		/// <param name="newValue">The new value the old value may be updated to.</param>
		/// <returns> a new ValueUpdateResult, that represents the comparison of the originalValue to the newValue </returns>
		internal static ValueUpdateResult CompareValues(string originalValue, string newValue)
		{
			// Examples: "" to "x" is added, "x" to "" is deleted, "x" to "y" is updated, and equal
			// values or two empty ones give all false. The comparison is ordinal, so "a" to "A"
			// counts as updated.
			if (string.IsNullOrEmpty(originalValue))
			{
				if (!string.IsNullOrEmpty(newValue))
				{
					return new ValueUpdateResult(true, false, false);
				}
				return new ValueUpdateResult(false, false, false);
			}

			if (string.IsNullOrEmpty(newValue))
			{
				return new ValueUpdateResult(false, false, true);
			}

			if (originalValue != newValue)
			{
				return new ValueUpdateResult(false, true, false);
			}
			return new ValueUpdateResult(false, false, false);
		}

		internal static bool DoesRowHaveReferenceId(DataRow subjectRow, string sheetName, ImportActionPlan actionPlan)
		{
			// A ReferenceId column that is missing under both names counts as null here.
			if (IsReferenceIdNull(subjectRow))
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.ReferenceIdMissing", sheetName));
				return false;
			}
			return true;
		}

		internal static bool IsVariableHidden(VariableDataEntryDataSet data, int variableId)
		{
			VariableDataEntryDataSet.HiddenVariableRow hiddenVariableRow = data.HiddenVariable.FindByVariableId(variableId);
			return hiddenVariableRow != null;
		}

		internal static bool IsVariableRequired(VariableDataEntryDataSet.VariableRow variableRow)
		{
			// Any other RequiredTypeId counts as not required.
			return variableRow.RequiredTypeId == 2 /*Required*/ || variableRow.RequiredTypeId == 3 /*RequiredSoft*/;
		}

		internal static bool IsVariableUsedInVariableGroupDependency(VariableDataEntryDataSet data, Variable variable)
		{
			// Looks up the alias row keyed by the variable's group id and variable id.
			VariableDataEntryDataSet.VariableGroupExpressionAliasRow dependency = data.VariableGroupExpressionAlias.FindByVariableGroupIdVariableId(variable.VariableGroupId, variable.VariableId);
			return dependency != null;
		}

		internal static DateTime? GetDateValue(SubjectImportSystemColumn dateColumn, DataRow dataRow)
		{
			string dateStr = GetValueFromColumn(dateColumn, dataRow);
			if (!StringUtils.IsEmpty(dateStr))
			{
				// Parses with the current culture. Text that does not parse raises the
				// DateTime.Parse exception to the caller.
				return DateTime.Parse(dateStr);
			}
			return null;
		}

		internal static string GetValueFromColumn(SubjectImportSystemColumn column, DataRow dataRow)
		{
			// When the FullName column exists but is null, the result is null and the
			// DataExportName column is not consulted.
			if (dataRow.Table.Columns.Contains(column.FullName))
			{
				if (!dataRow.IsNull(column.FullName))
				{
					return dataRow[column.FullName].ToString();
				}
				return null;
			}
			if (dataRow.Table.Columns.Contains(column.DataExportName))
			{
				if (!dataRow.IsNull(column.DataExportName))
				{
					return dataRow[column.DataExportName].ToString();
				}
				return null;
			}
			return null;
		}

		internal static bool? GetYesNoValue(SubjectImportSystemColumn column, DataRow subjectRow)
		{
			string value = GetValueFromColumn(column, subjectRow);
			if (value == null)
			{
				return null;
			}
			// The match ignores case. For example, "yes" gives true, "n" gives false, and "maybe"
			// or a missing column gives null.
			value = value.ToUpper();
			if (value == "1" || value == "Y" || value == "YES")
			{
				return true;
			}
			if (value == "0" || value == "N" || value == "NO")
			{
				return false;
			}
			return null;
		}

		internal static bool IsColumnNull(SubjectImportSystemColumn column, DataRow dataRow)
		{
			if (dataRow.Table.Columns.Contains(column.FullName))
			{
				return dataRow.IsNull(column.FullName);
			}
			else if (dataRow.Table.Columns.Contains(column.DataExportName))
			{
				return dataRow.IsNull(column.DataExportName);
			}
			// A column missing under both names is reported as null.
			return true;
		}

		internal static bool DoesColumnExist(SubjectImportSystemColumn column, DataRow dataRow)
		{
			return (dataRow.Table.Columns.Contains(column.FullName) || dataRow.Table.Columns.Contains(column.DataExportName));
		}

		internal static bool IsReferenceIdNull(DataRow subjectRow)
		{
			return IsColumnNull(SubjectImportSystemColumn.ReferenceId, subjectRow);
		}

		/// <summary>
		/// Text and memo values are checked only for length. Dates and numbers are parsed and then
		/// range-checked. Categorical values must parse and equal a pick-list element value; for
		/// example, "2.0" matches element 2. Any other type is reported as unsupported.
		/// </summary>
		internal static bool IsValueValidForVariable(Variable variable, string value, string referenceId, string sheetName, ImportActionPlan actionPlan)
		{
			if (variable.VariableType == VariableType.TEXT || variable.VariableType == VariableType.MEMO)
			{
				return ValidateRulesForStrings(variable, value, referenceId, actionPlan);
			}
			else if (variable.VariableType == VariableType.DATE)
			{
				DateTime dateTime;
				try
				{
					dateTime = DateTime.Parse(value);
					if(!ValidateRulesForDate(variable, dateTime, referenceId, actionPlan))
					{
						return false;
					}
					return true;
				}
				catch
				{
					actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, sheetName, variable.DataExportName, value, "date"));
					return false;
				}
			}
			else if (variable.VariableType == VariableType.NUMERIC || variable.VariableType == VariableType.CHECKBOX)
			{
				double number;
				try
				{
					number = double.Parse(value, System.Globalization.NumberStyles.Float);
					return ValidateRulesForNumber(variable, number, referenceId, actionPlan);
				}
				catch
				{
					actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, sheetName, variable.DataExportName, value, "number"));
					return false;
				}
			}
			else if (variable.VariableType.IsCategorical())
			{
				double number;
				try
				{
					number = double.Parse(value, System.Globalization.NumberStyles.Float);
					foreach (VariablePickListElement pickListElement in variable.PickListElements)
					{
						// The match uses exact double equality against each element value.
						if (pickListElement.PickListElementValue == number)
						{
							return true;
						}
					}
					actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, sheetName, variable.DataExportName, value, "picklist option"));
					return false;
				}
				catch
				{
					actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, sheetName, variable.DataExportName, value, "number"));
					return false;
				}
			}
			else
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.UnsupportedVariableType", variable.DataExportName, variable.VariableType.ToString()));
				return false;
			}
		}

		internal static void UpdateStatisticFromResult(VariableImportStatistics statistic, ValueUpdateResult updateResult)
		{
			// At most one counter moves per result, with added taking precedence over updated and
			// updated over deleted.
			if (updateResult.ValueAdded)
			{
				statistic.Added++;
			}
			else if (updateResult.ValueUpdated)
			{
				statistic.Updated++;
			}
			else if (updateResult.ValueDeleted)
			{
				statistic.Deleted++;
			}
		}

		private static bool ValidateRulesForStrings(Variable variable, string value, string referenceId, ImportActionPlan actionPlan)
		{
			// Only TEXT values have a length limit, taken from FieldSize; MEMO values always pass.
			if (variable.VariableType == VariableType.TEXT)
			{
				int maxLength = (int)variable.FieldSize;
				if (value.Length > maxLength)
				{
					actionPlan.AddError(new ValidationMessage("SubjectImport.MaxDataLengthExceeded", referenceId, variable.DataExportName, value.Length.ToString(), maxLength.ToString()));
					return false;
				}
			}
			return true;
		}

		private static bool ValidateRulesForDate(Variable variable, DateTime value, string referenceId, ImportActionPlan actionPlan)
		{
			// An empty bound becomes DateTime.MaxValue or MinValue, which leaves that side
			// unbounded. Bounds are inclusive, so a date equal to the limit passes.
			DateTime maxValue = StringUtils.IsEmpty(variable.MaxValue) ? DateTime.MaxValue : DateUtils.ParseNeutralDate(variable.MaxValue).Value;

			DateTime minValue = StringUtils.IsEmpty(variable.MinValue) ? DateTime.MinValue : DateUtils.ParseNeutralDate(variable.MinValue).Value;
			if (value > maxValue)
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.MaxDataValueExceeded", referenceId, variable.DataExportName, value.ToString(), maxValue.ToString()));
				return false;
			}
			if (value < minValue)
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.MinDataValueExceeded", referenceId, variable.DataExportName, value.ToString(), minValue.ToString()));
				return false;
			}
			return true;
		}

		private static bool ValidateRulesForNumber(Variable variable, double value, string referenceId, ImportActionPlan actionPlan)
		{
			// Bounds are inclusive. For example, with min "0" and max "10", the value 10 passes
			// and 10.5 fails the maximum check.
			double maxValue = StringUtils.IsEmpty(variable.MaxValue) ? double.MaxValue : double.Parse(variable.MaxValue);
			double minValue = StringUtils.IsEmpty(variable.MinValue) ? double.MinValue : double.Parse(variable.MinValue);

			if (value > maxValue)
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.MaxDataValueExceeded", referenceId, variable.DataExportName, value.ToString(), maxValue.ToString()));
				return false;
			}
			if (value < minValue)
			{
				actionPlan.AddError(new ValidationMessage("SubjectImport.MinDataValueExceeded", referenceId, variable.DataExportName, value.ToString(), minValue.ToString()));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Every problem in the row is collected into actionPlan and nothing is returned. A
		/// variable in the wrong category still has its value validated. Subject sheets accept
		/// categories 1 and 2, and encounter sheets accept category 3.
		/// </summary>
		internal static void ValidateVariableValues(DataRow subjectRow, string referenceId, string sheetName, SubjectDataImportMappings importMappings, ImportActionPlan actionPlan)
		{
			IList<string> dataExportNamesForSheet = importMappings.GetDataExportNames(sheetName);
			bool isSubject = !SubjectDataImportMappings.IsEncounterSheet(sheetName);

			foreach (string dataExportName in dataExportNamesForSheet)
			{
				// A DBNull cell converts to an empty string, so it is skipped like an empty value.
				string variableValue = subjectRow[dataExportName].ToString();
				if (!StringUtils.IsEmpty(variableValue))
				{
					variableValue = variableValue.Trim();
					Variable variable = importMappings.GetVariable(dataExportName);
					if (variable == null)
					{
						actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName", dataExportName));
						continue;
					}
					if (variable.IsSystemVariable) 
					{
						continue; // will not validate system fields
					}

					if (isSubject)
					{
						if (variable.CategoryId != 1 && variable.CategoryId != 2)
						{
							actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory", dataExportName, "Subject", sheetName));
						}

					}
					else
					{
						if (variable.CategoryId != 3)
						{
							actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory", dataExportName, "Interval", sheetName));
						}
					}
					// The return value is ignored, because any failure has already been recorded
					// in actionPlan.
					IsValueValidForVariable(variable, variableValue, referenceId, sheetName, actionPlan);
				}
			}
		}

		/// <summary>
		/// Null or missing columns are skipped. The error names the column by its FullName even
		/// when the value was read under its DataExportName.
		/// </summary>
		internal static void ValidateStringLength(DataRow subjectRow, SubjectImportSystemColumn column, int maxLength, string referenceId, ImportActionPlan actionPlan)
		{
			bool isColumnNull = IsColumnNull(column, subjectRow);
			if (!isColumnNull)
			{
				string val = GetValueFromColumn(column, subjectRow);
				if (val.Length > maxLength)
				{
					actionPlan.AddError(new ValidationMessage("SubjectImport.MaxDataLengthExceeded", referenceId, column.FullName, val.Length.ToString(), maxLength.ToString()));
				}
			}
		}
	}
}

/*
 * Static helpers for the subject-data import. They read system columns from an imported sheet row
 * and check cell values against a variable's type, length, range and pick-list rules. A failed
 * check adds a ValidationMessage to the ImportActionPlan passed in and returns false, so callers
 * can keep scanning and gather many errors in one pass. Column lookups try a column's FullName
 * first and then its DataExportName, so a sheet may use either header. ValidateVariableValues
 * drives the per-row checks through IsValueValidForVariable, which hands off to the private rule
 * methods for strings, dates and numbers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    internal static class SubjectImportUtils
    {
        #region Static Methods

        /// <summary>
        /// Returns true when electronic signatures are on and the variable's group has a status row
        /// marked signed. Returns false when signatures are off or the group has no status row. The
        /// caller shares signedVariableGroups across calls as a seen-set, so the signed-group error
        /// is raised at most once per group even though true is returned for every variable in it.
        /// </summary>
        internal static bool CheckIfVariablePartOfSignedVariableGroup(string referenceId, VariableDataEntryDataSet dataSet,
            Variable variable, string value, bool useElectronicSignatures, bool treatBlankAsDelete, 
            IList<int> signedVariableGroups, string sheetName,
            ImportActionPlan actionPlan)
        {
            if (useElectronicSignatures)
            {
                int variableGroupId = variable.VariableGroupId;
                VariableDataEntryDataSet.VariableGroupStatusRow variableGroupStatusRow = dataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId);

                if (variableGroupStatusRow == null)
                    return false;

                if (variableGroupStatusRow.IsSigned)
                {
                    //Only give this warning once per variable group 
                    if ((treatBlankAsDelete || !string.IsNullOrEmpty(value)) && !signedVariableGroups.Contains(variableGroupId))
                    {
                        signedVariableGroups.Add(variableGroupId);
                        VariableDataEntryDataSet.VariableGroupRow vgRow = dataSet.VariableGroup.FindByVariableGroupId(variableGroupId);
                        actionPlan.AddError(new ValidationMessage("SubjectImport.VariableInSignedVariableGroup", sheetName, 
                            referenceId, vgRow.VariableGroupName));
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Classifies a cell change, with null and empty both meaning no value, so empty to null is
        /// no change. Empty to 'A' sets the first flag, 'A' to empty the third, 'A' to 'B' the
        /// second, and 'A' to 'A' none. The != test is ordinal and case-sensitive and nothing is
        /// trimmed, so 'a' against 'A' or ' A' against 'A' counts as a change.
        /// </summary>
        internal static ValueUpdateResult CompareValues(string originalValue, string newValue)
        {
            if (string.IsNullOrEmpty(originalValue))
            {
                if (string.IsNullOrEmpty(newValue))
                {
                    return new ValueUpdateResult(false, false, false);
                }
                else
                {
                    return new ValueUpdateResult(true, false, false);
                }
            }

            if (string.IsNullOrEmpty(newValue))
            {
                return new ValueUpdateResult(false, false, true);
            }

            if (originalValue != newValue)
                return new ValueUpdateResult(false, true, false);

            return new ValueUpdateResult(false, false, false);
        }

        /// <summary>
        /// Adds ReferenceIdMissing and returns false both when no reference-id column exists under
        /// either name and when the cell is DBNull (see IsColumnNull).
        /// </summary>
        internal static bool DoesRowHaveReferenceId(DataRow subjectRow, string sheetName, ImportActionPlan actionPlan)
        {
            if (IsReferenceIdNull(subjectRow))
            {
                actionPlan.AddError(
                    new ValidationMessage("SubjectImport.ReferenceIdMissing", sheetName));

                return false;
            }

            return true;
        }

        /// <summary>
        /// A variable counts as hidden simply by having a row in the data set's HiddenVariable
        /// table; nothing else in that row is read.
        /// </summary>
        internal static bool IsVariableHidden(VariableDataEntryDataSet data, int variableId)
        {
            var row = data.HiddenVariable.FindByVariableId(variableId);

            return row != null;
        }

        /// <summary>
        /// Both strongly and soft required count here, whereas IsValueValidForVariable raises its
        /// missing-value error only for strongly required variables.
        /// </summary>
        internal static bool IsVariableRequired(VariableDataEntryDataSet.VariableRow variableRow)
        {
            if (variableRow.RequiredTypeId == (int)RequiredType.Strongly || variableRow.RequiredTypeId == (int)RequiredType.SoftRequired)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The alias row is looked up by the pair of the variable's own group id and its variable
        /// id, so an alias under another group does not count.
        /// </summary>
        internal static bool IsVariableUsedInVariableGroupDependency(VariableDataEntryDataSet data, Variable variable)
        {
            var row = data.VariableGroupExpressionAlias.FindByVariableGroupIdVariableId(variable.VariableGroupId, variable.VariableId);

            return row != null;
        }
        
        /// <summary>
        /// Gives null for a missing column, a DBNull cell or a string StringUtils.IsEmpty treats as
        /// empty. Otherwise DateTime.Parse uses current-culture rules, and text it cannot read
        /// throws FormatException to the caller instead of giving null.
        /// </summary>
        internal static DateTime? GetDateValue(SubjectImportSystemColumn dateColumn, DataRow dataRow)
        {
            string dateString = GetValueFromColumn(dateColumn, dataRow);

            DateTime? date;
            if (!StringUtils.IsEmpty(dateString))
                date = DateTime.Parse(dateString);
            else
                date = null;
            
            return date;
        }

        /// <summary>
        /// When the table has both columns, FullName wins even if its cell is null; DataExportName
        /// is read only when no FullName column exists. Non-null cells become text through
        /// ToString, so a typed cell such as a DateTime comes back in its current-culture string
        /// form.
        /// </summary>
        internal static string GetValueFromColumn(SubjectImportSystemColumn column, DataRow dataRow)
        {
            if (dataRow.Table.Columns.Contains(column.FullName))
            {
                return dataRow.IsNull(column.FullName) ? null : dataRow[column.FullName].ToString();
            }

            if (dataRow.Table.Columns.Contains(column.DataExportName))
            {
                return dataRow.IsNull(column.DataExportName) ? null : dataRow[column.DataExportName].ToString();
            }

            return null;
        }

        /// <summary>
        /// Accepts 1/Y/YES and 0/N/NO in any case, and anything else gives null. A missing column
        /// or a null cell makes GetValueFromColumn return null, and this also gives null.
        /// </summary>
        internal static bool? GetYesNoValue(SubjectImportSystemColumn column, DataRow subjectRow)
        {
            // Null becomes an empty string before ToUpper so the comparisons below never see null;
            // ToUpper uses the current culture.
            string isStringValue = (GetValueFromColumn(column, subjectRow) ?? string.Empty).ToUpper();

            if (isStringValue == "1" || isStringValue == "Y" || isStringValue == "YES")
            {
                return true;
            }
            else
            if (isStringValue == "0" || isStringValue == "N" || isStringValue == "NO")
            {
                return false;
            }

            return null;
        }

        /// <summary>
        /// Uses the same lookup order as GetValueFromColumn: a FullName column decides if present,
        /// otherwise the DataExportName column, and a row with neither column counts as null.
        /// </summary>
        internal static bool IsColumnNull(SubjectImportSystemColumn column, DataRow dataRow)
        {
            if (dataRow.Table.Columns.Contains(column.FullName))
            {
                return dataRow.IsNull(column.FullName);
            }

            return !dataRow.Table.Columns.Contains(column.DataExportName) ||
                dataRow.IsNull(column.DataExportName);
        }

        /// <summary>
        /// Unlike IsColumnNull, this ignores cell contents: a column present under either name
        /// counts even when this row's cell is DBNull.
        /// </summary>
        internal static bool DoesColumnExist(SubjectImportSystemColumn column, DataRow dataRow)
        {
            return dataRow.Table.Columns.Contains(column.FullName) || dataRow.Table.Columns.Contains(column.DataExportName);
        }

        internal static bool IsReferenceIdNull(DataRow subjectRow)
        {
            return IsColumnNull(SubjectImportSystemColumn.ReferenceId, subjectRow);
        }

        /// <summary>
        /// Checks one value against its variable and records at most one error per call. Blank or
        /// whitespace-only values pass unless blanks are not ignored and the variable is strongly
        /// required. Other values go by VariableType: Text and Memo to the length rule, Date and
        /// Numeric to parsing plus min/max rules, Checkbox to integer 0 or 1, and categorical types
        /// to a numeric pick-list match. Any other type is reported as unsupported.
        /// </summary>
        internal static bool IsValueValidForVariable(Variable variable, string value, string referenceId, 
            string sheetName, bool ignoreBlankValues, ImportActionPlan actionPlan)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                if (!ignoreBlankValues && variable.RequiredType == RequiredType.Strongly)
                {
                    actionPlan.AddError(
                        new ValidationMessage("SubjectImport.RequiredFieldHasNoData",
                            variable.DataExportName, sheetName, referenceId)); // REQUIRED variable not specified for specific subject and sheet
                    return false;
                }

                return true;
            }
            if (variable.VariableType == VariableType.Text || variable.VariableType == VariableType.Memo)
            {
                return ValidateRulesForStrings(variable, value, referenceId, actionPlan);
            }
            if (variable.VariableType == VariableType.Date)
            {
                // Any exception inside this try, including one from ValidateRulesForDate, reaches
                // the same catch and is reported as an invalid date.
                try
                {
                    DateTime dateValue = DateTime.Parse(value);

                    if (!ValidateRulesForDate(variable, dateValue, referenceId, actionPlan))
                    {
                        return false;
                    }

                    return true;
                }
                catch
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId,
                        sheetName, variable.DataExportName,
                        value, "date"));
                    return false;
                }
            }
            if (variable.VariableType == VariableType.Checkbox)
            {
                try
                {
                    // Text such as '1.0' or 'yes' throws and reaches the catch, while '2' parses
                    // and fails the range test; both paths give the same '0 or 1' error.
                    int check = int.Parse(value);

                    if (check != 0 && check != 1)
                    {
                        actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId,
                            sheetName, variable.DataExportName,
                            value, "0 or 1"));
                        return false;
                    }

                    return true;
                }
                catch
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId,
                        sheetName, variable.DataExportName,
                        value, "0 or 1"));
                    return false;
                }
            }
            if (variable.VariableType == VariableType.Numeric)
            {
                try
                {
                    // NumberStyles.Float allows a sign, decimal point, exponent and surrounding
                    // whitespace but not thousands separators. So '1e3' parses to 1000 while
                    // '1,000' throws and is reported as not a number. The decimal separator comes
                    // from the current culture.
                    double num = double.Parse(value, NumberStyles.Float);
                    return ValidateRulesForNumber(variable, num, referenceId, actionPlan);
                }
                catch
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId,
                        sheetName, variable.DataExportName,
                        value, "number"));
                    return false;
                }
            }
            if (variable.VariableType.IsCategorical())
            {
                try
                {
                    // Pick-list values are compared numerically, so '2', '2.0' and '2e0' all match
                    // an element whose value is 2. Text that is not a number reaches the catch and
                    // is reported as expecting a number, not a pick-list option.
                    double num = double.Parse(value, NumberStyles.Float);
                    foreach (VariablePickListElement pickListElement in variable.PickListElements)
                    {
                        if (pickListElement.PickListElementValue == num)
                        {
                            return true;
                        }
                    }

                    actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId,
                        sheetName, variable.DataExportName,
                        value, "picklist option"));
                        
                    return false;
                }
                catch
                {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId,
                        sheetName, variable.DataExportName,
                        value, "number"));
                        return false;
                }
            }

            // Reached only for a non-blank value whose type none of the branches above handles.
            actionPlan.AddError(new ValidationMessage("SubjectImport.UnsupportedVariableType", variable.DataExportName, 
                variable.VariableType.ToString()));

            return false;
        }

        /// <summary>
        /// Increments at most one counter. The else-if chain gives added precedence over updated
        /// and updated over deleted, so a result with several flags set is counted once.
        /// </summary>
        internal static void UpdateStatisticFromResult(VariableImportStatistics statistic, ValueUpdateResult updateResult)
        {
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

        /// <summary>
        /// Only Text has a length limit; Memo values always pass. Length counts UTF-16 chars: with
        /// FieldSize 10, an 11-character value fails and the message carries 11 and 10.
        /// </summary>
        private static bool ValidateRulesForStrings(Variable variable, string value, string referenceId, ImportActionPlan actionPlan)
        {
            if (variable.VariableType == VariableType.Text)
            {
                int fieldSize = variable.FieldSize.Value;
                if (value.Length > fieldSize)
                {
                    actionPlan.AddError(
                        new ValidationMessage("SubjectImport.MaxDataLengthExceeded",
                            referenceId,
                            variable.DataExportName,
                            value.Length.ToString(),
                            fieldSize.ToString()));
                    return false;
                }
            }

            return true;
        }

        private static bool ValidateRulesForDate(Variable variable, DateTime value, string referenceId, ImportActionPlan actionPlan)
        {
            // Empty limits fall back to DateTime.MaxValue and MinValue, so that comparison can
            // never fail. Set limits go through DateUtils.ParseNeutralDate, a different parser
            // from the DateTime.Parse used for the cell value.
            DateTime maxValue = StringUtils.IsEmpty(variable.MaxValue) ? DateTime.MaxValue : DateUtils.ParseNeutralDate(variable.MaxValue);
            DateTime minValue = StringUtils.IsEmpty(variable.MinValue) ? DateTime.MinValue : DateUtils.ParseNeutralDate(variable.MinValue);

            // Bounds are inclusive, so a value equal to a limit passes. Max is tested first and
            // returns at once, so a single call reports only one bound.
            if (value > maxValue)
            {
                actionPlan.AddError(
                    new ValidationMessage("SubjectImport.MaxDataValueExceeded",
                        referenceId,
                        variable.DataExportName, value.ToString(), maxValue.ToString())); // value is greater than the max value
                return false;
            }
            
            if (value < minValue)
            {
                actionPlan.AddError(
                    new ValidationMessage("SubjectImport.MinDataValueExceeded",
                        referenceId,
                        variable.DataExportName, value.ToString(), minValue.ToString())); // value is less than the minimum value
                return false;
            }   

            return true;
        }

        /// <summary>
        /// Limits are parsed with double.Parse under current-culture defaults, and values inside a
        /// missing-value range are exempt from both bounds. For example, with MaxValue '100' and a
        /// missing range 999 to 999, the value 999 passes and 150 fails with MaxDataValueExceeded.
        /// </summary>
        private static bool ValidateRulesForNumber(Variable variable, double value, string referenceId, ImportActionPlan actionPlan)
        {
            double maxValue = StringUtils.IsEmpty(variable.MaxValue) ? double.MaxValue : double.Parse(variable.MaxValue);
            double minValue = StringUtils.IsEmpty(variable.MinValue) ? double.MinValue : double.Parse(variable.MinValue);

            if (value > maxValue && !IsMissingValue(value, variable.MissingValues))
            {
                actionPlan.AddError(
                    new ValidationMessage("SubjectImport.MaxDataValueExceeded",
                        referenceId, variable.DataExportName, value.ToString(), maxValue.ToString())); // value is greater than the max value
                return false;
            }
            
            if (value < minValue && !IsMissingValue(value, variable.MissingValues))
            {
                actionPlan.AddError(
                    new ValidationMessage("SubjectImport.MinDataValueExceeded",
                        referenceId,
                        variable.DataExportName, value.ToString(), minValue.ToString())); // value is less than the minimum value
                return false;
            }

            return true;
        }

        /// <summary>
        /// Each entry is an inclusive range from BeginValue to EndValue; a range 97 to 99 covers
        /// 97, 98.5 and 99. The Count test only shortcuts the empty list, for which Any would also
        /// give false.
        /// </summary>
        private static bool IsMissingValue(double value, IList<IMissingValue> missingValues)
        {
            if (missingValues.Count == 0)
            {
                return false;
            }

            return missingValues.Any(m => value >= m.BeginValue && value <= m.EndValue);
        }

        /// <summary>
        /// Validates every mapped column of the sheet for one row. Cells StringUtils.IsEmpty
        /// reports as empty are skipped, and the rest are trimmed first. An unmapped export name or
        /// a system variable skips the remaining checks for that column. A category mismatch is
        /// reported, but the value check still runs afterwards.
        /// </summary>
        internal static void ValidateVariableValues(DataRow subjectRow, string referenceId, string sheetName,
            bool ignoreBlankValues, SubjectDataImportMappings importMappings, ImportActionPlan actionPlan)
        {
            IList<string> dataExportNames = importMappings.GetDataExportNames(sheetName);
            // Any sheet that is not an encounter sheet is treated as a subject sheet; encounter
            // sheets must hold interval variables.
            bool isSubjectSheet = !SubjectDataImportMappings.IsEncounterSheet(sheetName);

            foreach (string dataExportName in dataExportNames)
            {
                // The indexer needs the mapped column to exist in the table; a DBNull cell becomes
                // an empty string through ToString.
                string value = subjectRow[dataExportName].ToString();
                if (!StringUtils.IsEmpty(value))
                {
                    value = value.Trim();

                    Variable variable = importMappings.GetVariable(dataExportName);
                    if (variable == null)
                    {
                        actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName", 
                            dataExportName));
                        continue;
                    }

                    if (variable.IsSystemVariable)
                    {
                        continue;
                    }

                    //Validate the variable category
                    if (isSubjectSheet)
                    {
                        if (variable.CategoryId != (int)VariableCategory.SubjectSingle &&
                            variable.CategoryId != (int)VariableCategory.SubjectRepeat)
                        {
                            actionPlan.AddError(
                                new ValidationMessage("SubjectImport.VariableWrongCategory",
                                    dataExportName, "Subject", sheetName));
                        }
                    }
                    else // Interval sheet
                    {
                        if (variable.CategoryId != (int)VariableCategory.Interval)
                        {
                            actionPlan.AddError(
                                new ValidationMessage("SubjectImport.VariableWrongCategory",
                                    dataExportName, "Interval", sheetName));
                        }
                    }

                    bool valid = IsValueValidForVariable(variable, value, referenceId, sheetName, ignoreBlankValues, actionPlan);
                    if (!valid)
                    {
                        continue;
                    }
                }
            }
        }

        /// <summary>
        /// Reports MaxDataLengthExceeded when a system column's text is longer than maxLength. The
        /// column is named by FullName even when it was found under DataExportName. The
        /// IsColumnNull guard uses the same lookup order as GetValueFromColumn, so value is never
        /// null when Length is read.
        /// </summary>
        internal static void ValidateStringLength(DataRow subjectRow, SubjectImportSystemColumn column, int maxLength, string referenceId, ImportActionPlan actionPlan)
        {
            bool isColumnNull = IsColumnNull(column, subjectRow);     // is the current value null or not
            if (!isColumnNull)
            {
                string value = GetValueFromColumn(column, subjectRow);
                if (value.Length > maxLength)
                {
                    actionPlan.AddError(
                        new ValidationMessage("SubjectImport.MaxDataLengthExceeded",
                            referenceId,
                            column.FullName,
                            value.Length.ToString(),
                            maxLength.ToString()));
                }
            }
        }

        #endregion
    }
}

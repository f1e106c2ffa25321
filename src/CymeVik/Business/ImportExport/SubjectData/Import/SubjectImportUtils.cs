/*
 * Static helpers for importing subject data. They check raw cell text from DataRow sheets against
 * variable definitions: type, text length, date and numeric bounds, pick lists and missing-value
 * ranges. Each problem is recorded as an error on an ImportActionPlan, and accepted values are
 * written onto an encounter's variable values. AddNewVariableValue validates a value and then
 * applies it, and the ValueUpdateResult it returns feeds the counters in
 * UpdateStatisticFromResult. After values are applied, CalculateVariableGroupDataCompletionStatus
 * recomputes each variable group's completion status from the encounter's values. The column
 * readers look up a system column by its full name first and fall back to its data export name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using CymeVik.Business.Encounters;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.SubjectData.Import {
    internal static class SubjectImportUtils {
        /// <summary>
        /// Stamps the change reason onto every value whose VariableId appears in the list, and does
        /// nothing when the project has change reasons turned off. Contains on an IList is a linear
        /// search, so the cost grows with the product of both list sizes.
        /// </summary>
        public static void AddChangeReason(IList<DataEntryVariableValue> variableValues, IList<Int32> variablesThatNeedChangeReason, String changeReason, SubjectDataImportMappings importMappings) {
            if (!importMappings.ProjectValue.UseChangeReason) {
                return;
            }

            foreach (DataEntryVariableValue variableValue in variableValues) {
                if (variablesThatNeedChangeReason.Contains(variableValue.VariableId)) {
                    variableValue.ChangeReason = changeReason;
                }
            }
        }

        //VALIDATION METHODS
        internal static ValueUpdateResult AddNewVariableValue(DataEntryEncounter encounter, String referenceId, String sheetName, DataEntryVariableDefinition variable, String value, Boolean ignoreBlankValues, ImportActionPlan actionPlan) {
            var pickList = variable.PickLists.Cast<IPickListElement>().ToList();
            var missingValues = variable.MissingValues.Cast<IMissingValue>().ToList();

            // Any validation error is added to the action plan inside this call. An invalid value
            // leaves the encounter untouched and yields a result with all three flags false.
            var isValueValid = IsValueValidForVariable(variable, pickList, missingValues, value, referenceId, sheetName, ignoreBlankValues, actionPlan);
            if (isValueValid) {
                return ProcessSettingVariableValue(variable, encounter, value);
            }

            return new ValueUpdateResult(false, false, false);
        }

        /// <summary>
        /// Walks every variable group status on the encounter. A group outside
        /// variableGroupIdsToCalculate keeps its status on an existing encounter but gets a default
        /// on a new one. A group inside the set is recomputed from the values. Returns true only
        /// when a recomputed group moved into Unknown from some other status.
        /// </summary>
        internal static Boolean CalculateVariableGroupDataCompletionStatus(DataEntryEncounter encounter, HashSet<Int32> variableGroupIdsToCalculate, HashSet<Int32> variableGroupsWithModifiedDependentVariables, SubjectDataImportMappings mappings) {
            var variables = mappings.VariablesByDataExportName.Values.ToList();
            // Loaded lazily, and at most once per call, only when a new encounter has a Subject or
            // ProjectSubject group outside the calculation set.
            IList<DataEntryVariableGroupStatus> projectDefaultVariableGroupStatuses = null;
            var wasProjectSubjectModified = false;
            foreach (var status in encounter.VariableGroupStatuses) {
                var variableGroupId = status.VariableGroupId;

                if (!variableGroupIdsToCalculate.Contains(variableGroupId)) {
                    // On an existing encounter, a group that is not being recalculated keeps its
                    // current status unchanged.
                    if (encounter.IsInsert) {//the subject is new so let's check to see if there are default project variable group statuses.
                        //If not then set the value to NoData's.
                        if (status.Category == VariableGroupCategory.Subject || status.Category == VariableGroupCategory.ProjectSubject) {
                            if (projectDefaultVariableGroupStatuses == null) {
                                projectDefaultVariableGroupStatuses = ServiceLocator<IProjectSubjectServices>.Instance.GetVariableGroupStatuses(encounter.ProjectId, encounter.SubjectId, null);
                            }

                            // SingleOrDefault throws if the project defaults hold more than one
                            // status for the same group id.
                            var projectDefaultVariableGroupStatus = projectDefaultVariableGroupStatuses.SingleOrDefault(s => s.VariableGroupId == variableGroupId);
                            if (projectDefaultVariableGroupStatus != null) {
                                status.DataCompletionStatus = projectDefaultVariableGroupStatus.DataCompletionStatus;
                                continue;
                            }
                        }

                        // Reached for Interval groups, or when the project has no default for this
                        // group. The status is then derived from the group's required variables
                        // alone.
                        var dataCompletionStatus = GetCompletionStatusForVariableGroupWithNoData(encounter.IntervalId, variableGroupId, variables, mappings);
                        status.DataCompletionStatus = dataCompletionStatus;
                    }

                    continue;
                }

                var originalStatus = status.DataCompletionStatus;
                var wasVariableGroupModified = false;
                //get the variables for this variable group
                var requiredVariables = variables.Where(v => v.VariableGroupId == variableGroupId);

                // startedInterval turns true once any variable in the group holds a non-null
                // value. requiredMissingData turns true once a required variable lacks a value and
                // either has no value record or is enabled and visible.
                var startedInterval = false;
                var requiredMissingData = false;
                foreach (var variable in requiredVariables) {
                    // After data has been found, optional variables cannot affect the result, so
                    // only required ones are still examined.
                    if (startedInterval && !IsVariableRequired(variable)) {
                        continue;
                    }

                    //find the variable value
                    var variableValue = encounter.VariableValues.SingleOrDefault(v => v.VariableId == variable.VariableId);

                    if (variableValue?.Value != null) {
                        startedInterval = true;
                        continue;
                    }

                    if (IsVariableRequired(variable)) {
                        // A missing required value in a group flagged as having modified dependent
                        // variables stops the scan, and the group becomes Unknown.
                        if (variableGroupsWithModifiedDependentVariables.Contains(variableGroupId)) {
                            wasVariableGroupModified = true;
                            break;
                        }
                        // A variable with no value record counts as missing data. An existing
                        // record counts only when enabled and not hidden, so disabled or hidden
                        // required variables never make a group incomplete.
                        if (variableValue == null || (variableValue.Enabled && !variableValue.Hidden)) {
                            requiredMissingData = true;
                        }
                    }

                    // Once both flags are set the scan stops and the group is reported Incomplete.
                    if (requiredMissingData && startedInterval) {
                        break;
                    }
                }

                // Example: a group with one optional variable holding a value and one enabled,
                // visible required variable without one, not in the modified set, gives
                // startedInterval true and requiredMissingData true, so Incomplete. A group with
                // no values and no required variables gives NoDataAndComplete.
                DataCompletionStatus status1;
                if (wasVariableGroupModified) {
                    status1 = DataCompletionStatus.Unknown;
                    if (originalStatus != DataCompletionStatus.Unknown) {
                        // Only a change into Unknown marks the project subject as modified. A
                        // group that was already Unknown does not.
                        wasProjectSubjectModified = true;
                    }
                } else if (!startedInterval) {
                    status1 = requiredMissingData ? DataCompletionStatus.NoDataAndIncomplete : DataCompletionStatus.NoDataAndComplete;
                } else if (requiredMissingData) {
                    status1 = DataCompletionStatus.Incomplete;
                } else
                    status1 = DataCompletionStatus.Complete;
                status.DataCompletionStatus = status1;
            }

            return wasProjectSubjectModified;
        }

        /// <summary>
        /// Returns NoDataAndComplete when the group has no required variables, and
        /// NoDataAndIncomplete when none of those required variables is dependent for this interval
        /// according to the mappings. Otherwise returns Unknown, because a dependent required
        /// variable leaves completeness undecided.
        /// </summary>
        private static DataCompletionStatus GetCompletionStatusForVariableGroupWithNoData(Int32 intervalId, Int32 variableGroupId, IList<DataEntryVariableDefinition> variableDefinitions, SubjectDataImportMappings mappings) {
            var variableGroupRequiredVariableDefinitions = variableDefinitions.Where(v => v.VariableGroupId == variableGroupId && (v.RequiredType == RequiredType.YesValueCanBeNull || v.RequiredType == RequiredType.YesValueCanNotBeNull)).ToList();
            if (variableGroupRequiredVariableDefinitions.Count == 0) {
                return DataCompletionStatus.NoDataAndComplete;
            }

            if (!variableGroupRequiredVariableDefinitions.Any(rv => mappings.IsDependentVariable(intervalId, variableGroupId, rv.VariableId))) {
                return DataCompletionStatus.NoDataAndIncomplete;
            }

            return DataCompletionStatus.Unknown;
        }

        /// <summary>
        /// Returns one flag. Existing record with blank input: the value is cleared and
        /// ValueDeleted is set, even if it was already null. Existing record with a different
        /// converted value: ValueUpdated. No record with non-blank input: a new value is added with
        /// ValueAdded. No record with blank input: nothing changes.
        /// </summary>
        private static ValueUpdateResult ProcessSettingVariableValue(DataEntryVariableDefinition variable, DataEntryEncounter encounter, String variableValue) {
            var result = new ValueUpdateResult(false, false, false);
            var variableId = variable.VariableId;
            // SingleOrDefault throws if the encounter holds more than one value for this variable.
            var currentVariableValue = encounter.VariableValues.SingleOrDefault(v => v.VariableId == variableId);
            if (currentVariableValue != null) {
                if (String.IsNullOrEmpty(variableValue)) {
                    result.ValueDeleted = true;
                    currentVariableValue.Value = null;
                    return result;
                }

                var valueObj = ConvertVariableValueToType(variable.VariableType, variableValue);
                // The comparison uses the converted, boxed values rather than the raw text, so an
                // equal value leaves the record and flags untouched.
                if (!Object.Equals(currentVariableValue.Value, valueObj)) {
                    result.ValueUpdated = true;
                    currentVariableValue.Value = valueObj;
                }
            } else if (!String.IsNullOrEmpty(variableValue)) {
                var newVariableValue = new DataEntryVariableValue(variableId, variable.VariableGroupId, variable.VariableType, variable.RequiredType);
                newVariableValue.Value = ConvertVariableValueToType(variable.VariableType, variableValue);
                encounter.VariableValues.Add(newVariableValue);
                result.ValueAdded = true;
            }

            return result;
        }

        /// <summary>
        /// Dates go through DateTime.TryParse under the current culture, and a failure throws a
        /// plain Exception. Every other type is converted by ConvertToDataType.
        /// </summary>
        private static Object ConvertVariableValueToType(VariableType variableType, String variableValue) {
            if (variableType == VariableType.Date) {
                if (DateTime.TryParse(variableValue, out var dateTimeValue)) {
                    return dateTimeValue;
                }

                throw new Exception("Invalid date value: " + variableValue);
            }

            return variableType.ConvertToDataType(variableValue);
        }

        /// <summary>
        /// Returns true whenever electronic signatures are on and the variable's group is marked
        /// signed in the dataset, so the caller can tell the value must not be written. The error
        /// is added once per group, tracked through signedVariableGroups. It is added only when the
        /// value is non-blank or blanks count as deletions.
        /// </summary>
        internal static Boolean CheckIfVariablePartOfSignedVariableGroup(String referenceId, VariableDataEntryDataSet dataSet, DataEntryVariableDefinition variable, String value, Boolean useElectronicSignatures, Boolean treatBlankAsDelete, IList<Int32> signedVariableGroups, String sheetName, ImportActionPlan actionPlan) {
            if (useElectronicSignatures) {
                var variableGroupId = variable.VariableGroupId;
                // A group with no status row counts as unsigned.
                if (dataSet.VariableGroupStatus.FindByVariableGroupId(variableGroupId)?.IsSigned ?? false) {
                    if ((treatBlankAsDelete || !String.IsNullOrEmpty(value)) && !signedVariableGroups.Contains(variableGroupId)) {
                        signedVariableGroups.Add(variableGroupId);
                        var vgRow = dataSet.VariableGroup.FindByVariableGroupId(variableGroupId);
                        // This message carries the group's name, taken from the VariableGroup row,
                        // and that row's lookup result is used without a null check.
                        actionPlan.AddError(new ValidationMessage("SubjectImport.VariableInSignedVariableGroup", sheetName, referenceId, vgRow.VariableGroupName));
                    }
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Follows the same rules as the dataset overload, but reads the signed flag from the
        /// encounter's own statuses and reports the group id instead of its name.
        /// </summary>
        internal static Boolean CheckIfVariablePartOfSignedVariableGroup(String referenceId, DataEntryEncounter encounter, DataEntryVariableDefinition variable, String value, Boolean useElectronicSignatures, Boolean treatBlankAsDelete, IList<Int32> signedVariableGroups, String sheetName, ImportActionPlan actionPlan) {
            if (!useElectronicSignatures) {
                return false;
            }

            var variableGroupId = variable.VariableGroupId;
            var variableGroupStatus = encounter.VariableGroupStatuses.SingleOrDefault(vg => vg.VariableGroupId == variableGroupId);
            if (variableGroupStatus?.IsSigned ?? false) {
                if (treatBlankAsDelete || !String.IsNullOrEmpty(value)) {
                    if (!signedVariableGroups.Contains(variableGroupId)) {
                        signedVariableGroups.Add(variableGroupId);
                        actionPlan.AddError(new ValidationMessage("SubjectImport.VariableInSignedVariableGroup", sheetName, referenceId, variableGroupId));
                    }
                }

                return true;
            }

            return false;
        }


        /// <summary>
        /// Compares raw text, treating null and empty alike. ("", "5") is reported as an add, ("5",
        /// "") as a delete, ("5", "6") as an update, and ("5", "5") or ("", "") as no change.
        /// Unlike ProcessSettingVariableValue, whitespace and number formatting count as
        /// differences here.
        /// </summary>
        internal static ValueUpdateResult CompareValues(String originalValue, String newValue) {
            if (String.IsNullOrEmpty(originalValue)) {
                return !String.IsNullOrEmpty(newValue) ? new ValueUpdateResult(true, false, false) : new ValueUpdateResult(false, false, false);
            }

            if (String.IsNullOrEmpty(newValue)) {
                return new ValueUpdateResult(false, false, true);
            }

            return originalValue != newValue ? new ValueUpdateResult(false, true, false) : new ValueUpdateResult(false, false, false);
        }

        /// <summary>
        /// The error carries only the sheet name, since the row has no reference id to report.
        /// </summary>
        internal static Boolean DoesRowHaveReferenceId(DataRow subjectRow, String sheetName, ImportActionPlan actionPlan) {
            if (IsReferenceIdNull(subjectRow)) {
                actionPlan.AddError(new ValidationMessage("SubjectImport.ReferenceIdMissing", sheetName));
                return false;
            }
            return true;
        }

        /// <summary>
        /// A variable counts as hidden simply because a HiddenVariable row exists for its id.
        /// </summary>
        internal static Boolean IsVariableHidden(VariableDataEntryDataSet data, Int32 variableId) {
            var hiddenVariableRow = data.HiddenVariable.FindByVariableId(variableId);
            return hiddenVariableRow != null;
        }

        /// <summary>
        /// Both required types count, including the one that allows a null value.
        /// </summary>
        internal static Boolean IsVariableRequired(VariableDataEntryDataSet.VariableRow variableRow) {
            return variableRow.RequiredTypeId == (Int32)RequiredType.YesValueCanNotBeNull || variableRow.RequiredTypeId == (Int32)RequiredType.YesValueCanBeNull;
        }

        internal static bool IsVariableRequired(DataEntryVariableDefinition variable) {
            return variable.RequiredType == RequiredType.YesValueCanNotBeNull || variable.RequiredType == RequiredType.YesValueCanBeNull;
        }

        /// <summary>
        /// True when a VariableGroupExpressionAlias row exists for this group and variable pair.
        /// </summary>
        internal static Boolean IsVariableUsedInVariableGroupDependency(VariableDataEntryDataSet data, DataEntryVariableDefinition variable) {
            var vgDependency = data.VariableGroupExpressionAlias.FindByVariableGroupIdVariableId(variable.VariableGroupId, variable.VariableId);
            return vgDependency != null;
        }


        //HELPER METHODS
        internal static DateTime? GetDateValue(SubjectImportSystemColumn dateColumn, DataRow dataRow) {
            // Null or empty text gives null. Other text goes through DateTime.Parse under the
            // current culture and throws when it cannot be parsed.
            var rawValue = GetValueFromColumn(dateColumn, dataRow);
            return !StringUtils.IsEmpty(rawValue) ? DateTime.Parse(rawValue) : (Nullable<DateTime>)null;
        }

        /// <summary>
        /// If the table has a column under the full name, that column alone is used, even when its
        /// cell is null. A DBNull cell or an absent column gives null.
        /// </summary>
        internal static String GetValueFromColumn(SubjectImportSystemColumn column, DataRow dataRow) {
            if (dataRow.Table.Columns.Contains(column.FullName)) {
                return !dataRow.IsNull(column.FullName) ? dataRow[column.FullName].ToString() ?? null : null;
            }
            if (dataRow.Table.Columns.Contains(column.DataExportName)) {
                return !dataRow.IsNull(column.DataExportName) ? dataRow[column.DataExportName].ToString() ?? null : null;
            }
            return null;
        }

        internal static Boolean? GetYesNoValue(SubjectImportSystemColumn column, DataRow subjectRow) {
            // The match ignores case through ToUpper, so "yes", "Y" and "1" give true. Any other
            // text, a null cell or an absent column gives null.
            var value = GetValueFromColumn(column, subjectRow)?.ToUpper();
            if (value == "1" || value == "Y" || value == "YES")
                return true;
            if (value == "0" || value == "N" || value == "NO")
                return false;
            return null;
        }

        /// <summary>
        /// The full-name column takes precedence. When neither column name exists, the column
        /// counts as null.
        /// </summary>
        internal static Boolean IsColumnNull(SubjectImportSystemColumn column, DataRow dataRow) {
            if (dataRow.Table.Columns.Contains(column.FullName)) {
                return dataRow.IsNull(column.FullName);
            }
            return !dataRow.Table.Columns.Contains(column.DataExportName) || dataRow.IsNull(column.DataExportName);
        }

        internal static Boolean DoesColumnExist(SubjectImportSystemColumn column, DataRow dataRow) {
            return dataRow.Table.Columns.Contains(column.FullName) || dataRow.Table.Columns.Contains(column.DataExportName);
        }

        internal static Boolean IsReferenceIdNull(DataRow subjectRow) {
            return IsColumnNull(SubjectImportSystemColumn.ReferenceId, subjectRow);
        }

        internal static Boolean IsValueValidForVariable(IVariable variable, IList<IPickListElement> pickList, IList<IMissingValue> missingValues, String value, String referenceId, String sheetName, Boolean ignoreBlankValues, ImportActionPlan actionPlan) {
            // Whitespace-only text counts as blank. A blank value fails only when blanks are not
            // ignored and the variable is required with a non-null value.
            if (String.IsNullOrWhiteSpace(value)) {
                if (!ignoreBlankValues && variable.RequiredType == RequiredType.YesValueCanNotBeNull) {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.RequiredFieldHasNoData", variable.Code, sheetName, referenceId));
                    return false;
                }
                return true;
            }

            // Memo values always pass, while Text values are checked against FieldSize.
            if (variable.VariableType == VariableType.Text || variable.VariableType == VariableType.Memo) {
                return ValidateRulesForStrings(sheetName, variable, value, referenceId, actionPlan);
            }
            if (variable.VariableType == VariableType.Date) {
                // Any exception inside this try is reported as an invalid date, including one
                // raised while parsing the variable's bounds.
                try {
                    var dateTimeValue = DateTime.Parse(value);
                    if (!ValidateRulesForDate(sheetName, variable, dateTimeValue, referenceId, actionPlan)) {
                        return false;
                    }
                    return true;
                }
                catch {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, sheetName, variable.Code, value, "date"));
                    return false;
                }
            }
            if (variable.VariableType == VariableType.Checkbox) {
                try {
                    // Checkbox values must parse as integers and equal 0 or 1, so "1.0" and "2"
                    // are both rejected.
                    var num = Int32.Parse(value);
                    if (num != 0 && num != 1) {
                        actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, sheetName, variable.Code, value, "0 or 1"));
                        return false;
                    }
                    return true;
                }
                catch {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, sheetName, variable.Code, value, "0 or 1"));
                    return false;
                }
            }
            if (variable.VariableType == VariableType.Numeric) {
                try {
                    // NumberStyles.Float accepts a sign, a decimal point and an exponent, so "1e3"
                    // becomes 1000. An exception from parsing the bounds inside
                    // ValidateRulesForNumber is also reported as a number type error.
                    var doubleValue = Double.Parse(value, NumberStyles.Float);
                    return ValidateRulesForNumber(sheetName, variable, missingValues, doubleValue, referenceId, actionPlan);
                }
                catch {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, sheetName, variable.Code, value, "number"));
                    return false;
                }
            }
            if (variable.VariableType.IsCategorical()) {
                try {
                    var doubleValue = Double.Parse(value, NumberStyles.Float);
                    // The tolerance absorbs tiny float differences. With a pick-list option of 2,
                    // "2.00001" is accepted because the gap of 0.00001 is under 0.0001, while
                    // "2.001" is rejected.
                    if (pickList.Any(p => Math.Abs(p.PickListElementValue - doubleValue) < 0.0001)) {
                        return true;
                    }
                    actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, sheetName, variable.Code, value, "picklist option"));
                    return false;
                }
                catch {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, sheetName, variable.Code, value, "number"));
                    return false;
                }
            }
            // A type that matches none of the branches above is always rejected.
            actionPlan.AddError(new ValidationMessage("SubjectImport.UnsupportedVariableType", variable.Code, variable.VariableType.ToString()));
            return false;
        }

        /// <summary>
        /// At most one counter is incremented, with added taking precedence over updated, and
        /// updated over deleted. A result with no flag set changes nothing.
        /// </summary>
        internal static void UpdateStatisticFromResult(VariableImportStatistics statistic, ValueUpdateResult updateResult) {
            if (updateResult.ValueAdded) {
                ++statistic.Added;
            } else if (updateResult.ValueUpdated) {
                ++statistic.Updated;
            } else {
                if (!updateResult.ValueDeleted)
                    return;
                ++statistic.Deleted;
            }
        }

        private static Boolean ValidateRulesForStrings(String sheetName, IVariable variable, String value, String referenceId, ImportActionPlan actionPlan) {
            if (variable.VariableType == VariableType.Text) {
                // A null FieldSize means no length limit.
                var maxLength = variable.FieldSize ?? int.MaxValue;
                if (value.Length > maxLength) {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.MaxDataLengthExceeded", referenceId, sheetName, variable.Code, value.Length.ToString(), maxLength.ToString()));
                    return false;
                }
            }
            return true;
        }

        private static Boolean ValidateRulesForDate(String sheetName, IVariable variable, DateTime value, String referenceId, ImportActionPlan actionPlan) {
            // Bounds are stored as neutral-format date strings. A missing bound becomes the
            // extreme DateTime value, and error values are formatted with the invariant culture.
            var maxDate = StringUtils.IsEmpty(variable.MaxValue) ? DateTime.MaxValue : DateUtils.ParseNeutralDate(variable.MaxValue);
            var minDate = StringUtils.IsEmpty(variable.MinValue) ? DateTime.MinValue : DateUtils.ParseNeutralDate(variable.MinValue);
            if (value > maxDate) {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MaxDataValueExceeded", referenceId, sheetName, variable.Code, value.ToString(CultureInfo.InvariantCulture), maxDate.ToString(CultureInfo.InvariantCulture)));
                return false;
            }
            if (value < minDate) {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MinDataValueExceeded", referenceId, sheetName, variable.Code, value.ToString(CultureInfo.InvariantCulture), minDate.ToString(CultureInfo.InvariantCulture)));
                return false;
            }
            return true;
        }

        private static Boolean ValidateRulesForNumber(String sheetName, IVariable variable, IList<IMissingValue> missingValues, Double value, String referenceId, ImportActionPlan actionPlan) {
            // A value that falls inside any missing-value range bypasses the bounds. Example: with
            // max 100 and a missing range of 998 to 999, 999 passes while 500 raises
            // MaxDataValueExceeded. The bounds are parsed with Double.Parse using the current
            // culture's default style.
            var maxValue = StringUtils.IsEmpty(variable.MaxValue) ? Double.MaxValue : Double.Parse(variable.MaxValue);
            var minValue = StringUtils.IsEmpty(variable.MinValue) ? Double.MinValue : Double.Parse(variable.MinValue);
            if (value > maxValue && !IsMissingValue(value, missingValues)) {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MaxDataValueExceeded", referenceId, sheetName, variable.Code, value.ToString("G"), maxValue.ToString("G")));
                return false;
            }
            if (value < minValue && !IsMissingValue(value, missingValues)) {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MinDataValueExceeded", referenceId, sheetName, variable.Code, value.ToString("G"), minValue.ToString("G")));
                return false;
            }
            return true;
        }

        private static Boolean IsMissingValue(Double value, IList<IMissingValue> missingValues) {
            if (!missingValues.Any())
                return false;
            // Both ends of a range are inclusive.
            return missingValues.Any(m => value >= m.BeginValue && value <= m.EndValue);
        }

        /// <summary>
        /// A subject that is new to the project must also appear on the subject sheet of the same
        /// import, which is checked through the action plan's cache of reference ids.
        /// </summary>
        internal static Boolean VerifyNewSubjectIsOnSubjectSheet(String referenceId, String sheetName, ImportActionPlan actionPlan) {
            if (!actionPlan.Cache.ReferenceIdsOnSubjectSheet.Contains(referenceId)) {
                actionPlan.AddError(new ValidationMessage("SubjectImport.SubjectNotInOrAddedToProject", referenceId, "Subject", sheetName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs validation only. Errors go to the action plan, and no value is written. Empty cells
        /// and system variables are skipped. A wrong-category error does not stop the type checks,
        /// so one cell can produce two errors.
        /// </summary>
        internal static void ValidateVariableValues(DataRow subjectRow, String referenceId, String sheetName, Boolean ignoreBlankValues, SubjectDataImportMappings importMappings, ImportActionPlan actionPlan) {
            var fieldsFromDataRow = importMappings.GetDataExportNames(sheetName);
            var isSubjectSheet = !SubjectDataImportMappings.IsEncounterSheet(sheetName);

            foreach (var dataExportName in fieldsFromDataRow) {
                // A DBNull cell turns into an empty string, so it is skipped by the next check.
                var value = subjectRow[dataExportName].ToString();
                if (StringUtils.IsEmpty(value)) {
                    continue;
                }
                // The value is trimmed only after the empty check. Whitespace-only text therefore
                // reaches validation as an empty string and is treated as blank.
                value = value.Trim();

                // A column with no mapped variable is reported and skipped, and the remaining
                // columns are still checked.
                var variable = importMappings.GetVariable(dataExportName);
                if (variable == null) {
                    actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName", dataExportName));
                    continue;
                }
                if (variable.IsSystemVariable) {
                    continue;
                }

                if (isSubjectSheet) {
                    if (variable.Category != VariableGroupCategory.Subject && variable.Category != VariableGroupCategory.ProjectSubject) {
                        actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory", dataExportName, "Subject", sheetName));
                    }
                } else {
                    if (variable.Category != VariableGroupCategory.Interval) {
                        actionPlan.AddError(new ValidationMessage("SubjectImport.VariableWrongCategory", dataExportName, "Interval", sheetName));
                    }
                }

                var pickList = variable.PickLists.Cast<IPickListElement>().ToList();
                var missingValues = variable.MissingValues.Cast<IMissingValue>().ToList();
                IsValueValidForVariable(variable, pickList, missingValues, value, referenceId, sheetName, ignoreBlankValues, actionPlan);
            }
        }

        /// <summary>
        /// An absent or null column is skipped. The error names the column's full name even when
        /// the value was read through its data export name.
        /// </summary>
        internal static void ValidateStringLength(DataRow subjectRow, SubjectImportSystemColumn column, String sheetName, Int32 maxLength, String referenceId, ImportActionPlan actionPlan) {
            if (IsColumnNull(column, subjectRow)) {
                return;
            }

            var value = GetValueFromColumn(column, subjectRow);
            var len = value.Length;
            if (len > maxLength) {
                actionPlan.AddError(new ValidationMessage("SubjectImport.MaxDataLengthExceeded", referenceId, sheetName, column.FullName, len.ToString(), maxLength.ToString()));
            }
        }
    }
}

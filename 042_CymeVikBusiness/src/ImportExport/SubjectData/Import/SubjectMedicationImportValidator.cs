using System;
using System.Data;
using CymeVik.Business.ProjectsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    /// <summary>
    /// Checks each row of the medication sheet and records problems as errors on the action plan,
    /// never throwing for bad cell data. Rows that pass every check can also feed the duplicate and
    /// new-medication counts.
    /// </summary>
    public sealed class SubjectMedicationImportValidator
    {
        private const string SheetName = "SubjectMedication";

        private readonly DataSet _data;
        private readonly SubjectDataImportMappings _importMappings;
        private readonly SubjectMedicationImporter _medicationImporter;

        // initialized when used, all the medications in the project
        private MedicationDataSet.MedicationDataTable _medicationTable;

        public SubjectMedicationImportValidator(DataSet data, SubjectDataImportMappings importMappings, SubjectMedicationImporter medicationImporter)
        {
            _data = data;
            _importMappings = importMappings;
            _medicationImporter = medicationImporter;
        }

        /// <summary>
        /// Does nothing when the sheet is absent or the project hides medication info, so no errors
        /// or statistics come from this sheet in either case.
        /// </summary>
        internal void ValidateData(ImportActionPlan actionPlan)
        {
            // if the user doesn't have the sheet, then skip validation
            // if the project isn't tracking medications, then we don't know what the data in the sheet means
            if (!_importMappings.HaveSubjectMedicationSheet || !_importMappings.ProjectValue.IsMedicationInfoShown)
            {
                return;
            }

            DataTable table = _data.Tables[SheetName];
            foreach (DataRow dataRow in table.Rows)
            {
                // skip rows with empty reference ids
                // an error will have been generated during the first pass
                if (!SubjectImportUtils.DoesRowHaveReferenceId(dataRow, SheetName, actionPlan))
                {
                    continue;
                }

                // cache the reference id
                string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, dataRow);

                // verify that the reference id exists on the subjects sheet
                if (!actionPlan.Cache.IsSubjectInProject(referenceId))
                {
                    // A reference id unknown to the project is only acceptable if it is being
                    // created on the subjects sheet in the same import.
                    actionPlan.Cache.VerifyNewSubjectIsOnSubjectSheet(referenceId, SheetName, actionPlan);
                }

                // validate that the trade name exists and cache the result
                int? medicationId = _medicationImporter.ValidateTradeNameAndGetMedicationId(referenceId, dataRow, actionPlan);

                // if an expected value for a non-variable column is empty, setup an error
                bool requiredFieldsPresent = SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn.BeginDate, dataRow, actionPlan);
                // Uses &= rather than && so every missing field gets its own error instead of
                // stopping at the first one.
                requiredFieldsPresent &= SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn.MedicationDose, dataRow, actionPlan);
                requiredFieldsPresent &= SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn.TimesPerDay, dataRow, actionPlan);

                // check that the end date is not before the begin date
                ValidateEndDateAfterBeginDate(referenceId, dataRow, actionPlan);

                // validate the subject medication variable values
                bool areCategoricalValuesValid = ValidateVariableValues(dataRow, referenceId, _importMappings, actionPlan);

                // if the data is valid and the user wants it, do a detailed check to see how many
                // records will be new or duplicates
                if (areCategoricalValuesValid && requiredFieldsPresent)
                {
                    // Statistics read BeginDate, TimesPerDay and MedicationDose with non-failing
                    // parses, so they must only run once the required fields and variable values
                    // have passed.
                    AddToDetailedStatistics(dataRow, referenceId, medicationId, actionPlan);
                }
            }
        }

        /// <summary>
        /// Counts a row as a duplicate or a new project medication only when a medication id was
        /// found and detailed validation is on. Relies on the caller having validated the fields it
        /// parses.
        /// </summary>
        private void AddToDetailedStatistics(DataRow dataRow, string referenceId, int? medicationId, ImportActionPlan actionPlan)
        {
            // if the data is valid and the user wants it, do a detailed check to see how many
            // records will be new or duplicates
            if (medicationId != null && _medicationImporter.Options.PerformDetailedValidation)
            {
                string administrationRouteName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.AdministrationRoute, dataRow);
                int? administrationRouteId = _medicationImporter.ConvertAdministrationRouteNameToId(administrationRouteName);
                // Value is safe here because BeginDate was confirmed non-empty by the
                // required-field check.
                DateTime beginDate = SubjectImportUtils.GetDateValue(SubjectImportSystemColumn.BeginDate, dataRow).Value;
                DateTime? endDate = SubjectImportUtils.GetDateValue(SubjectImportSystemColumn.EndDate, dataRow);
                string timesPerDayText = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TimesPerDay, dataRow);
                // int.Parse and double.Parse throw on bad text, so this depends on the earlier
                // TimesPerDay and variable checks having passed.
                int timesPerDay = int.Parse(timesPerDayText);

                string doseText = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.MedicationDose, dataRow);
                double medicationDose = double.Parse(doseText);

                string tradeName = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.TradeName, dataRow);
                int subjectId = actionPlan.Cache.GetSubjectIdFromReferenceId(referenceId);

                // cache the medication names that will be added to the project
                // when the import runs
                if (_medicationImporter.Options.AddMedicationsToProject)
                {
                    if (!IsMedicationInProject(medicationId.Value))
                    {
                        // Keeps each trade name once, however many rows name the same new
                        // medication.
                        if (!actionPlan.MedicationsAddedToProject.Contains(tradeName))
                        {
                            actionPlan.MedicationsAddedToProject.Add(tradeName);
                        }
                    }
                }

                // see if it will be a duplicate
                bool isDuplicate = SubjectMedicationImporter.DoesMatchingRecordExistInDatabase(subjectId, medicationId.Value, medicationDose,
                    timesPerDay, beginDate, endDate, administrationRouteId);
                if (isDuplicate)
                {
                    actionPlan.SubjectMedicationDuplicates.Add(new ReferenceIdMedication(referenceId, tradeName));
                }
            }
        }

        /// <summary>
        /// Loads the project's medication list on first use and reuses it for every later row of
        /// this validator.
        /// </summary>
        private bool IsMedicationInProject(int medicationId)
        {
            // lazy manage getting the project medications
            if (_medicationTable == null)
            {
                _medicationTable = ProjectMedicationManager.SelectListData(_medicationImporter.ProjectId);
            }

            return (_medicationTable.FindByMedicationId(medicationId) != null);
        }

        /// <summary>
        /// Returns false and adds a MissingData error when the cell is empty, so callers can
        /// combine results with &amp;=.
        /// </summary>
        internal static bool SetErrorIfRequiredFieldMissing(SubjectImportSystemColumn column, DataRow dataRow, ImportActionPlan actionPlan)
        {
            if (SubjectImportUtils.IsColumnNull(column, dataRow))
            {
                string referenceId = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.ReferenceId, dataRow);
                actionPlan.AddError(new ValidationMessage("SubjectImport.MissingData", SheetName, column.FullName, referenceId));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds an error only when both dates parse and the end is strictly earlier; equal dates
        /// are accepted.
        /// </summary>
        private static void ValidateEndDateAfterBeginDate(string referenceId, DataRow dataRow, ImportActionPlan actionPlan)
        {
            if (SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.BeginDate, dataRow)
                || SubjectImportUtils.IsColumnNull(SubjectImportSystemColumn.EndDate, dataRow))
            {
                return;
            }

            string beginDateText = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.BeginDate, dataRow);
            string endDateText = SubjectImportUtils.GetValueFromColumn(SubjectImportSystemColumn.EndDate, dataRow);
            DateTime beginDate;
            DateTime endDate;

            // we don't care if these fail because we are just checking if one date is before another.
            // if the date are invalid, then some other routine detects this and reports an error
            if (!DateUtils.TryParse(beginDateText, out beginDate) || !DateUtils.TryParse(endDateText, out endDate))
            { 
                return;
            }

            if (endDate < beginDate)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.EndDateBeforeBegin", referenceId, SheetName));
            }
        }

        /// <summary>
        /// An unrecognised route name fails here, which also keeps a null route id out of the
        /// duplicate lookup.
        /// </summary>
        private bool ValidateAdministrationRoute(string referenceId, string value, ImportActionPlan actionPlan)
        {
            int? administrationRouteId = _medicationImporter.ConvertAdministrationRouteNameToId(value);
            if (administrationRouteId == null)
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, SheetName, 
                    SubjectImportSystemColumn.AdministrationRoute.FullName, value, SubjectImportSystemColumn.AdministrationRoute.FullName));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only checks that the text parses as an int; zero and negative counts pass.
        /// </summary>
        private static bool ValidateTimesPerDay(string referenceId, string value, ImportActionPlan actionPlan)
        {
            int dummy;
            if (!int.TryParse(value, out dummy))
            {
                actionPlan.AddError(new ValidationMessage("SubjectImport.InvalidDataType", referenceId, SheetName,
                    SubjectImportSystemColumn.TimesPerDay.FullName, value, "integer"));
                return false;
            }

            return true;
        }

        /// <summary>
        /// Empty cells are skipped, so this only checks values that are present; required fields
        /// are handled elsewhere. Keeps going after a failure so every bad cell is reported.
        /// </summary>
        private bool ValidateVariableValues(DataRow dataRow, string referenceId, SubjectDataImportMappings importMappings, ImportActionPlan actionPlan)
        {
            bool dataIsValid = true;
            foreach (SubjectImportSystemColumn column in SubjectMedicationColumns)
            {
                // we skip these since we already processed them
                if (column == SubjectImportSystemColumn.ReferenceId || column == SubjectImportSystemColumn.TradeName)
                {
                    continue;
                }

                string newValue = SubjectImportUtils.GetValueFromColumn(column, dataRow);
                if (!StringUtils.IsEmpty(newValue))
                {
                    // strip out the cell whitespace
                    newValue = newValue.Trim();

                    // get the variable mapping for the column and look for any problems
                    Variable variable = importMappings.GetVariable(column.FullName);
                    if (variable == null)
                    {
                        // A non-empty column without a variable mapping cannot be interpreted, so
                        // the row is marked invalid.
                        actionPlan.AddError(new ValidationMessage("SubjectImport.NoVariableForDataExportName", column.FullName));
                        dataIsValid = false;
                        continue;
                    }
                    else if (column == SubjectImportSystemColumn.TimesPerDay)
                    {
                        // TimesPerDay and AdministrationRoute get their own checks in place of the
                        // generic variable check.
                        bool timesPerDayIsValid = ValidateTimesPerDay(referenceId, newValue, actionPlan);
                        dataIsValid &= timesPerDayIsValid;
                        continue;
                    }
                    else if (column == SubjectImportSystemColumn.AdministrationRoute)
                    {
                        bool timesPerDayIsValid = ValidateAdministrationRoute(referenceId, newValue, actionPlan);
                        dataIsValid &= timesPerDayIsValid;
                        continue;
                    }

                    bool valueIsValid = SubjectImportUtils.IsValueValidForVariable(variable, newValue, referenceId, SheetName, true, actionPlan);
                    dataIsValid &= valueIsValid;
                }
            }

            return dataIsValid;
        }

        private static readonly SubjectImportSystemColumn[] SubjectMedicationColumns = CreateSubjectMedicationColumnList();
        /// <summary>
        /// Fixed order of the eight system columns checked on the medication sheet; the array size
        /// must match the number of assignments.
        /// </summary>
        private static SubjectImportSystemColumn[] CreateSubjectMedicationColumnList()
        {
            SubjectImportSystemColumn[] columns = new SubjectImportSystemColumn[8];
            int index = -1;
            columns[++index] = SubjectImportSystemColumn.ReferenceId;
            columns[++index] = SubjectImportSystemColumn.TradeName;
            columns[++index] = SubjectImportSystemColumn.BeginDate;
            columns[++index] = SubjectImportSystemColumn.EndDate;
            columns[++index] = SubjectImportSystemColumn.MedicationDose;
            columns[++index] = SubjectImportSystemColumn.TimesPerDay;
            columns[++index] = SubjectImportSystemColumn.AdministrationRoute;
            columns[++index] = SubjectImportSystemColumn.SubjectMedicationNote;
            return columns;
        }
    }
}

/*
 * Checks a spreadsheet of medications before it is imported and collects every problem as a
 * ValidationMessage rather than stopping at the first one. Validate runs in two stages. First it
 * checks the sheet structure: that a table exists and that the required columns are present. Only
 * if that passes does it check each row in order, because the row checks index those columns
 * directly. Per row it checks required cells, duplicates within the file, clashes with stored
 * medications and export names, the unit of measure, and text lengths, using two case-insensitive
 * sets that live only for one run.
 */
using System;
using System.Collections;
using System.Data;
using System.Collections.Generic;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Business.MedicationsNS;
using static CymeVik.Business.ImportExport.Medications.MedicationImporter;

namespace CymeVik.Business.ImportExport.Medications
{
    public sealed class MedicationImportValidator
    {
        /// <summary>
        /// Customer scope passed to the lookups of existing trade names and data export names.
        /// </summary>
        private readonly int _customerId;

        /// <summary>
        /// Shared message list that every check appends to; Validate returns this same instance, so
        /// a later Validate call clears what an earlier caller holds.
        /// </summary>
        private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();
        /// <summary>
        /// Data export names seen so far in the current run; case-insensitive, so "ABC" and "abc"
        /// count as duplicates.
        /// </summary>
        private readonly IDictionary _dataExportNames = CollectionUtils.CreateCaseInsensitiveHashtable();
        private readonly IDictionary _tradeNames = CollectionUtils.CreateCaseInsensitiveHashtable();
        private readonly DataTable _dataTable;
        /// <summary>
        /// Cache for UnitOfMeasures; null until first read.
        /// </summary>
        private IDictionary<string, string> _unitOfMeasures;

        public MedicationImportValidator(int customerId, DataTable dataTable)
        {
            _customerId = customerId;
            _dataTable = dataTable;
        }

        /// <summary>
        /// Returns with only structural errors when there are any, so row checks never run against
        /// a null table or a missing column.
        /// </summary>
        public List<ValidationMessage> Validate()
        {
            _errors.Clear();

            ValidateSpeadsheetStructure();
            if (_errors.Count > 0)
            {
                return _errors;
            }

            ValidateData();
            return _errors;
        }

        private bool DoesSpreadsheetHaveDescriptionColumn
        {
            get { return _dataTable.Columns.Contains(Description); }
        }

        /// <summary>
        /// Loaded from the resource provider on first access and reused for every later row of this
        /// validator instance.
        /// </summary>
        private IDictionary<string, string> UnitOfMeasures
        {
            get
            {
                if (_unitOfMeasures == null)
                {
                    _unitOfMeasures = ResourceContext.ResourceProvider.GetList<string>(ResourceType.EntityList, "UnitOfMeasure");
                }
                return _unitOfMeasures;
            }
        }

        private void IsUnitOfMeasureValid(DataRow medicationRow)
        {
            // The cell is trimmed before the lookup, so " mg " is looked up as "mg".
            var unitOfMeasureAbbreviation = medicationRow[UnitOfMeasure].ToString().Trim();
            if (!UnitOfMeasures.ContainsKey(unitOfMeasureAbbreviation))
            {
                var error = new ValidationMessage("InvalidUnitOfMeasure", medicationRow[TradeName],
                                                  unitOfMeasureAbbreviation);
                _errors.Add(error);
            }
        }

        /// <summary>
        /// Stops at the first missing cell, in the order trade name, generic name, data export
        /// name, unit of measure, so a row reports at most one missing-field error. Returning false
        /// makes IsRowDataValid skip the other checks, which all read these cells.
        /// </summary>
        private bool DoesRowHaveRequiredData(DataRow medicationRow)
        {
            if (medicationRow.IsNull(TradeName))
            {
                var error = new ValidationMessage("MedicationWithoutTradeName");
                _errors.Add(error);
                return false;
            }
            if (medicationRow.IsNull(GenericName))
            {
                var error = new ValidationMessage("MedicationWithoutGenericName", medicationRow[TradeName]);
                _errors.Add(error);
                return false;
            }
            if (medicationRow.IsNull(DataExportName))
            {
                var error = new ValidationMessage("MedicationWithoutDataExportName", medicationRow[TradeName]);
                _errors.Add(error);
                return false;
            }
            if (medicationRow.IsNull(UnitOfMeasure))
            {
                var error = new ValidationMessage("MedicationWithoutUnitOfMeasure", medicationRow[TradeName]);
                _errors.Add(error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Limits are on trimmed text: for example an 81-character trade name gives one
        /// ImportHasDataThatIsTooLong message with limit 80. Description is optional, so it is only
        /// checked when the sheet has that column.
        /// </summary>
        private void ValidateMedicationSystemVariableLengths(DataRow medicationRow)
        {
            IsStringLengthValid(medicationRow, TradeName, 80);
            IsStringLengthValid(medicationRow, GenericName, 80);
            if (DoesSpreadsheetHaveDescriptionColumn)
            {
                IsStringLengthValid(medicationRow, Description, 500);    
            }
            IsStringLengthValid(medicationRow, DataExportName, 80);
        }

        /// <summary>
        /// A repeat within the file is reported once for each extra occurrence, and the stored-data
        /// check is skipped for it. Example: rows "Aspirin" and "ASPIRIN " both trim and compare
        /// equal, so the second gives ImportHasDuplicateTradeName. The first occurrence is then
        /// checked against the customer's stored trade names.
        /// </summary>
        private void DoesTradeNameExist(DataRow medicationRow)
        {
            var tradeName = medicationRow[TradeName].ToString().Trim();
            if (_tradeNames.Contains(tradeName))
            {
                var error = new ValidationMessage("ImportHasDuplicateTradeName", tradeName);
                _errors.Add(error);
                return;
            }
            _tradeNames.Add(tradeName, null);

            if (MedicationManager.DoesTradeNameExist(_customerId, int.MinValue, tradeName))
            {
                var error = new ValidationMessage("TradeNameAlreadyExists", tradeName);
                _errors.Add(error);
            }
        }

        /// <summary>
        /// Runs three checks in order and stops at the first failure: a duplicate within the file,
        /// then the format rules from EntityUtils.GetCodeError, then a clash with an existing data
        /// export name.
        /// </summary>
        private void IsDataExportNameValid(DataRow medicationRow)
        {
            string identifier = medicationRow[DataExportName].ToString().Trim();

            if (_dataExportNames.Contains(identifier))
            {
                var error = new ValidationMessage("ImportHasDuplicateDataExportName", identifier);
                _errors.Add(error);
                return;
            }
            _dataExportNames.Add(identifier, null);

            object tradeNameValue = medicationRow[TradeName];
            string tradeName = tradeNameValue == null ? "" : tradeNameValue.ToString();
            CymeVikError codeError = EntityUtils.GetCodeError(EntityType.Medication, tradeName, identifier, null, null);
            if (codeError != null)
            {
                // A code error that maps to a resource key becomes a message labelled with the
                // localized "DataExportName" label plus the identifier; one with no key throws
                // instead of adding a message.
                string resourceKey = codeError.ToValidationMessage().RawResourceKey;
                if (!string.IsNullOrEmpty(resourceKey))
                {
                    var codePropertyName = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "DataExportName");
                    var codeErrorMessage = new ValidationMessage(resourceKey, codePropertyName + " (" + identifier + ")");
                    _errors.Add(codeErrorMessage);
                    return;
                }
                throw new Exception("The medication import validator returned an unmapped error code: " + (string)codeError.ErrorDefinition);
            }

            // The medication data export name cannot conflict with any other data export name, because the project
            // medication data export uses both the Medication table *and* the ProjectMedication table, so there's a
            // direct conflict if they share one of the data export names of an unused medication.
            CodeMatchResult exportNameMatch = EntityManager.DoesDataExportNameExist(_customerId, null, null, int.MinValue, DataSetExportableEntityType.Medication, identifier, null);
            if (exportNameMatch != null)
            {
                var errorKey = exportNameMatch.ErrorMessageId ?? "UniqueEntityExists"; // Keep it safe, shouldn't be able to get to that point but just in case
                var propertyName = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "DataExportName");
                var entityType = exportNameMatch.Name;
                string entityTypeOfMatch = null;
                // The entity-type and parent-type texts are looked up only when both the name and
                // its resource key are present; otherwise null is passed to the message.
                if (!string.IsNullOrEmpty(entityType) && !string.IsNullOrEmpty(exportNameMatch.EntityTypeOfMatchResourceKey))
                {
                    entityTypeOfMatch = ResourceContext.ResourceProvider.GetText(ResourceType.Entity, exportNameMatch.EntityTypeOfMatchResourceKey);
                }
                string parentEntityType = null;
                if (!string.IsNullOrEmpty(exportNameMatch.ParentName) && !string.IsNullOrEmpty(exportNameMatch.ParentTypeResourceKey))
                {
                    parentEntityType = ResourceContext.ResourceProvider.GetText(ResourceType.Entity, exportNameMatch.ParentTypeResourceKey);
                }

                var error = new ValidationMessage(errorKey, propertyName + " (" + identifier + ")", entityTypeOfMatch, entityType, parentEntityType, exportNameMatch.ParentName);
                _errors.Add(error);
                return;
            }
        }

        /// <summary>
        /// Once the required cells are present, all four checks run even if earlier ones add
        /// errors, so one row can produce several messages.
        /// </summary>
        private void IsRowDataValid(DataRow medicationRow)
        {
            if (!DoesRowHaveRequiredData(medicationRow))
                 return;

            DoesTradeNameExist(medicationRow);
            IsDataExportNameValid(medicationRow);
            IsUnitOfMeasureValid(medicationRow);
            ValidateMedicationSystemVariableLengths(medicationRow);
        }

        private void IsStringLengthValid(DataRow medicationRow, string columnName, int maxLength)
        {
            // Null cells are skipped here because missing required cells are reported by
            // DoesRowHaveRequiredData.
            if (!medicationRow.IsNull(columnName) && medicationRow[columnName].ToString().Trim().Length > maxLength)
            {
                // The message uses the untrimmed trade name, while the length test uses the
                // trimmed value of the checked column.
                var tradeName = medicationRow[TradeName].ToString();
                var error = new ValidationMessage("ImportHasDataThatIsTooLong", tradeName, columnName, maxLength);
                _errors.Add(error);
            }
        }

        private void ValidateSpeadsheetStructure()
        {
            _errors.Clear();
            // A null table means the workbook had no sheet to read.
            if (_dataTable == null)
            {
                var error = new ValidationMessage("ImportNeedsAtLeastOneSheet");
                _errors.Add(error);
                return;
            }

            ValidateRequiredColumnsExist();
        }

        private void ValidateData()
        {
            // The sets are emptied before the run so names from an earlier Validate call do not
            // count as duplicates. They are emptied again afterwards so they hold nothing between
            // runs.
            _tradeNames.Clear();
            _dataExportNames.Clear();
            foreach (DataRow row in _dataTable.Rows)
            {
                IsRowDataValid(row);
            }
            _tradeNames.Clear();
            _dataExportNames.Clear();
        }

        /// <summary>
        /// Stops at the first missing column, so at most one missing-column error is reported.
        /// Description is not required, but all three medication class columns must exist even
        /// though their cells may be empty.
        /// </summary>
        private void ValidateRequiredColumnsExist()
        {
            DataColumnCollection columns = _dataTable.Columns;

            if (!columns.Contains(TradeName))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", TradeName));
                return;
            }
            if (!columns.Contains(GenericName))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", GenericName));
                return;
            }
            if (!columns.Contains(DataExportName))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", DataExportName));
                return;
            }
            if (!columns.Contains(UnitOfMeasure))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", UnitOfMeasure));
                return;
            }
            if (!columns.Contains(MedicationClass1))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", MedicationClass1));
                return;
            }
            if (!columns.Contains(MedicationClass2))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", MedicationClass2));
                return;
            }
            if (!columns.Contains(MedicationClass3))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", MedicationClass3));
            }
        }
    }
}

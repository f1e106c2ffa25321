/*
 * Checks a medication spreadsheet, already loaded into a DataTable, before import for one
 * customer. It collects every problem as a ValidationMessage rather than stopping at the first.
 * Validate runs a structure check (table present, required columns present) and, only if that
 * passes, a pass over every row. Each row is checked for required values, repeated or already-used
 * trade names and data export names, data export name syntax, a known unit of measure and length
 * limits. The name sets are fields shared by the row checks, and ValidateData empties them around
 * its loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Business.MedicationsNS;

namespace CymeVik.Business.ImportExport.Medications
{
    public sealed class MedicationImportValidator
    {
        #region [ Fields ]
        
        private readonly int _customerId;
        private readonly DataTable _dataTable;
        /// <summary>
        /// Keys are the trimmed data export names seen in the current row pass. Values are always
        /// null, since only membership is tested.
        /// </summary>
        private readonly IDictionary _dataExportNames = CollectionUtils.CreateCaseInsensitiveHashtable();
        private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();
        /// <summary>
        /// Trimmed trade names seen in the current row pass, used the same way.
        /// </summary>
        private readonly IDictionary _tradeNames = CollectionUtils.CreateCaseInsensitiveHashtable();
        /// <summary>
        /// Filled on first use by UnitOfMeasures and kept for the life of the instance.
        /// </summary>
        private IDictionary<string, string> _unitOfMeasures;

        #endregion
        
        #region [ Constructor ]

        public MedicationImportValidator(int customerId, DataTable dataTable)
        {
            _customerId = customerId;
            _dataTable = dataTable;
        }

        #endregion

        #region [ Public Methods ]

        /// <summary>
        /// Returns the instance's own _errors list, not a copy, so a later Validate call on the
        /// same validator clears the list the caller already holds. An empty result means every
        /// check passed. The early return matters because the row checks index the required columns
        /// by name, and a DataRow throws on an unknown column.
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

        #endregion
        
        #region [ Private Properties ]

        private bool DoesSpreadsheetHaveDescriptionColumn
        {
            get
            {
                var columns = _dataTable.Columns;
                return columns.Contains("Description");
            }
        }

        /// <summary>
        /// Gets the unit of measures as being mapped to their server values.
        /// </summary>
        // Exceptions: No known exceptions.
        private IDictionary<string, string> UnitOfMeasures
        {
            get
            {
                // Fetched from the resource provider only once per validator; later rows reuse it.
                if (_unitOfMeasures == null)
                {
                    _unitOfMeasures = ResourceContext.ResourceProvider.GetList<string>(ResourceType.Enumeration, "UnitOfMeasure");
                }

                return _unitOfMeasures;
            }
        }
        
        #endregion

        #region [ Private Methods ]

        // Exceptions: No known exceptions.
        private void IsUnitOfMeasureValid(DataRow medicationRow)
        {
            // The value is trimmed before the lookup, so a padded unit matches when its trimmed
            // form is a key. The error carries the trade name and the trimmed unit.
            var unitOfMeasure = medicationRow["Unit of Measure"].ToString().Trim();
            if (!UnitOfMeasures.ContainsKey(unitOfMeasure))
            {
                var error = new ValidationMessage("InvalidUnitOfMeasure", medicationRow["Trade Name"], unitOfMeasure);
                _errors.Add(error);
            }
        }

        // Exceptions: No known exceptions.
        private bool DoesRowHaveRequiredData(DataRow medicationRow)
        {
            // Checks run in this order and stop at the first missing value, so a row lacking both
            // Generic Name and Unit of Measure reports only the Generic Name error. IsNull only
            // detects DBNull, so an empty string passes. A false result makes IsRowDataValid skip
            // every other check for the row.
            if (medicationRow.IsNull("Trade Name"))
            {
                var error = new ValidationMessage("MedicationWithoutTradeName");
                _errors.Add(error);
                return false;
            }

            if (medicationRow.IsNull("Generic Name"))
            {
                var error = new ValidationMessage("MedicationWithoutGenericName", medicationRow["Trade Name"]);
                _errors.Add(error);
                return false;
            }

            if (medicationRow.IsNull("Data Export Name"))
            {
                var error = new ValidationMessage("MedicationWithoutDataExportName", medicationRow["Trade Name"]);
                _errors.Add(error);
                return false;
            }

            if (medicationRow.IsNull("Unit of Measure"))
            {
                var error = new ValidationMessage("MedicationWithoutUnitOfMeasure", medicationRow["Trade Name"]);
                _errors.Add(error);
                return false;
            }

            return true;
        }

        // Exceptions: No known exceptions.
        private void ValidateMedicationSystemVariableLengths(DataRow medicationRow)
        {
            // Limits are 80 characters for Trade Name, Generic Name and Data Export Name, and 500
            // for Description; Description is measured only when the sheet has that column.
            IsStringLengthValid(medicationRow, "Trade Name", 80);
            IsStringLengthValid(medicationRow, "Generic Name", 80);
            if (DoesSpreadsheetHaveDescriptionColumn)
            {
                IsStringLengthValid(medicationRow, "Description", 500);
            }
            IsStringLengthValid(medicationRow, "Data Export Name", 80);
        }

        // Exceptions: No known exceptions.
        private void DoesTradeNameExist(DataRow medicationRow)
        {
            var tradeName = medicationRow["Trade Name"].ToString().Trim();

            // A repeat within the file is reported and returns before the customer lookup, so
            // later copies never reach MedicationManager. The first copy is recorded before its
            // lookup, so later copies are still flagged even when it already exists for the
            // customer.
            if (_tradeNames.Contains(tradeName))
            {
                var error = new ValidationMessage("ImportHasDuplicateTradeName", tradeName);
                _errors.Add(error);
                return;
            }

            _tradeNames.Add(tradeName, null);

            // Check against the medication data set for the given customer
            if (MedicationManager.DoesTradeNameExist(_customerId, int.MinValue, tradeName))
            {
                var error = new ValidationMessage("TradeNameAlreadyExists", tradeName);
                _errors.Add(error);
            }
        }

        private void IsDataExportNameValid(DataRow medicationRow)
        {
            // The in-file repeat check comes first, then syntax, then uniqueness against existing
            // entities. Each failing stage returns, so one row yields at most one data export name
            // error.
            var dataExportName = medicationRow["Data Export Name"].ToString().Trim();

            if (_dataExportNames.Contains(dataExportName))
            {
                var error = new ValidationMessage("ImportHasDuplicateDataExportName", dataExportName);
                _errors.Add(error);
                return;
            }

            _dataExportNames.Add(dataExportName, null);

            // [ Syntax Error Checks ]

            var tradeName = medicationRow["Trade Name"];
            var syntaxError = EntityUtils.GetCodeError(EntityType.Medication, tradeName == null ? "" : tradeName.ToString(), dataExportName);

            // A syntax error whose message has no resource key is thrown rather than added to
            // _errors, which ends the whole Validate call with an exception.
            if (syntaxError != null)
            {
                var errorKey = syntaxError.ToValidationMessage().RawResourceKey;
                if (!string.IsNullOrEmpty(errorKey))
                {
                    var entityTypeNameText = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "DataExportName");
                    var error = new ValidationMessage(errorKey, entityTypeNameText + " (" + dataExportName + ")");
                    _errors.Add(error);
                }
                else
                {
                    throw new Exception("The medication import validator returned an unmapped error code: " + syntaxError.ErrorDefinition);
                }

                return;
            }
            
            // [ Uniqueness Error Check ]

            var uniquenessError = EntityManager.DoesDataExportNameExist(_customerId, null, null, int.MinValue, DataSetExportableEntityType.Medication, dataExportName);

            // With no ErrorMessageId the generic UniqueEntityExists key is used. The matched
            // entity's type text and the parent's type text are each looked up only when both the
            // name and its resource key are present; otherwise null fills that message argument.
            if (uniquenessError != null)
            {
                // We have a match
                var errorKey = uniquenessError.ErrorMessageId ?? "UniqueEntityExists";
                var entityTypeNameText = ResourceContext.ResourceProvider.GetText(ResourceType.Label, "DataExportName");

                string name = uniquenessError.Name;
                string entityTypeOfMatchText = null;
                if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(uniquenessError.EntityTypeOfMatchResourceKey))
                {
                    entityTypeOfMatchText = ResourceContext.ResourceProvider.GetText(ResourceType.Entity, uniquenessError.EntityTypeOfMatchResourceKey);
                }

                string parentTypeText = null;
                if (!string.IsNullOrEmpty(uniquenessError.ParentName) && !string.IsNullOrEmpty(uniquenessError.ParentTypeResourceKey))
                {
                    parentTypeText = ResourceContext.ResourceProvider.GetText(ResourceType.Entity, uniquenessError.ParentTypeResourceKey);
                }

                var error = new ValidationMessage(errorKey, entityTypeNameText + " (" + dataExportName + ")", entityTypeOfMatchText, name, parentTypeText, uniquenessError.ParentName);
                _errors.Add(error);
            }
        }

        /// <summary>
        /// The four checks all run once required data is present, even if an earlier one adds an
        /// error, so one row can produce several messages.
        /// </summary>
        private void IsRowDataValid(DataRow medicationRow)
        {
            if (DoesRowHaveRequiredData(medicationRow))
            {
                DoesTradeNameExist(medicationRow);
                IsDataExportNameValid(medicationRow);
                IsUnitOfMeasureValid(medicationRow);
                ValidateMedicationSystemVariableLengths(medicationRow);
            }
        }
        
        // Exceptions: No known exceptions.
        private void IsStringLengthValid(DataRow medicationRow, string columnName, int maxLength)
        {
            var isNull = medicationRow.IsNull(columnName);

            // Length is measured after trimming, e.g. an 81-character Trade Name gives
            // ImportHasDataThatIsTooLong with that name, "Trade Name" and 80, while 80 characters
            // plus trailing spaces passes. Null values are skipped, and the trade name in the
            // message is not trimmed.
            if (!isNull && medicationRow[columnName].ToString().Trim().Length > maxLength)
            {
                var tradeName = medicationRow["Trade Name"].ToString();
                var error = new ValidationMessage("ImportHasDataThatIsTooLong", tradeName, columnName, maxLength);
                _errors.Add(error);
            }
        }

        // Exceptions: No known exceptions.
        private void ValidateSpeadsheetStructure()
        {
            _errors.Clear();

            // A null table produces a single error and skips the column checks.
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
            // Clearing before and after the loop limits repeat detection to this one pass, so
            // names from an earlier Validate call never count as repeats.
            _tradeNames.Clear();
            _dataExportNames.Clear();

            foreach (DataRow medicationRow in _dataTable.Rows)
            {
                IsRowDataValid(medicationRow);
            }

            _tradeNames.Clear();
            _dataExportNames.Clear();
        }

        // Exceptions: No known exceptions.
        private void ValidateRequiredColumnsExist()
        {
            var columns = _dataTable.Columns;

            // Stops at the first missing column, so a sheet lacking several required columns
            // reports only the earliest in this order. Medication Class1 to Class3 must exist as
            // columns, whereas Description may be absent.
            if (!columns.Contains("Trade Name"))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", "Trade Name"));
                return;
            }

            if (!columns.Contains("Generic Name"))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", "Generic Name"));
                return;
            }

            if (!columns.Contains("Data Export Name"))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", "Data Export Name"));
                return;
            }

            if (!columns.Contains("Unit of Measure"))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", "Unit of Measure"));
                return;
            }

            if (!columns.Contains("Medication Class1"))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", "Medication Class1"));
                return;
            }

            if (!columns.Contains("Medication Class2"))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", "Medication Class2"));
                return;
            }

            if (!columns.Contains("Medication Class3"))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", "Medication Class3"));
                return;
            }
        }

        #endregion
    }
}

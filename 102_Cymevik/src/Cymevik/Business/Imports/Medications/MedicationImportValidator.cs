using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using CymeVik.Business.MedicationsNS;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Imports.Medications
{
    /// <summary>
    /// Validates that a medication import can be done successfully
    /// </summary>
    public sealed class MedicationImportValidator
    {
        #region Fields
        /// <summary>
        /// The customer id
        /// </summary>
        private readonly int _customerId;

        /// <summary>
        /// A dictionary of data export names found on the spreadsheet
        /// </summary>
        private readonly IDictionary _dataExportNames = CollectionUtils.CreateCaseInsensitiveHashtable();

        /// <summary>
        /// The list of validation errors
        /// </summary>
        private readonly List<ValidationMessage> _errors = new List<ValidationMessage>();

        /// <summary>
        /// The deserialized data ready to be imported
        /// </summary>
        private readonly DataTable _dataTable;

        /// <summary>
        /// Trade names that are in the import
        /// </summary>
        private readonly IDictionary _tradeNames = CollectionUtils.CreateCaseInsensitiveHashtable();

        /// <summary>
        /// The list of valid UOMs
        /// </summary>
        private IDictionary<string,string> _unitOfMeasures;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="customerId">the customer id</param>
        /// <param name="dataTable">The data that is being imported</param>
        public MedicationImportValidator(int customerId, DataTable dataTable)
        {
            _customerId = customerId;
            _dataTable = dataTable;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Validates everything needed both structure and data
        /// </summary>
        /// <returns>Any validation errors found</returns>
        public List<ValidationMessage> Validate()
        {
            // The list is reused between calls, so it is cleared to keep errors from an earlier
            // run out of this result.
            _errors.Clear();

            //Validate Structure
            ValidateSpeadsheetStructure();

            //Return back validation errors if there are any
            if (_errors.Count > 0)
            {
                // Data checks index columns by name, so they must not run once a structure error
                // is found. A missing column would otherwise throw instead of producing a message.
                return _errors;
            }

            //Validate the actual data points
            ValidateData();

            // An empty list means the import passed both the structure and data checks.
            return _errors;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Checks if the spreadsheet has a Description Column. 
        /// </summary>
        private bool DoesSpreadsheetHaveDescriptionColumn
        {
            get
            {
                DataColumnCollection columns = _dataTable.Columns;
                // Description is optional, so its length is checked only when the column is
                // present.
                return columns.Contains("Description");
            }
        }

        /// <summary>
        /// Gets the list of valid UOMs
        /// </summary>
        private IDictionary<string, string> UnitOfMeasures
        {
            get
            {
                //fetch if not set
                if (_unitOfMeasures == null)
                {
                    // The lookup list is fetched once per validator and reused for every row. The
                    // first row pays the cost of the fetch.
                    _unitOfMeasures= ApplicationContext.ResourceProvider.GetList<string>(ResourceType.LookupName, "UnitOfMeasure");
                }
                return _unitOfMeasures;
            }
        }
        #endregion

        #region Helper Methods

        /// <summary>
        /// Validates that the UOM is valid
        /// </summary>
        /// <param name="medicationRow">the medication row of data</param>
        private void IsUnitOfMeasureValid(DataRow medicationRow)
        {
            //get the unit of measure from the excel
            string unitOfMeasure = medicationRow["Unit of Measure"].ToString().Trim();

            // The trimmed cell must appear exactly as a key in the lookup list; an empty value
            // fails this check.
            if (!UnitOfMeasures.ContainsKey(unitOfMeasure))
            {
                //add an error
                ValidationMessage message = new ValidationMessage("InvalidUnitOfMeasure", medicationRow["Trade Name"], unitOfMeasure);
                _errors.Add(message);
            }
        }

        /// <summary>
        /// Checks if a medication row has the required data pieces
        /// </summary>
        /// <param name="medicationRow">the medication row of data</param>
        /// <returns>True if it has all the required data</returns>
        private bool DoesRowHaveRequiredData(DataRow medicationRow)
        {
            // Checks stop at the first missing value, so a row reports at most one missing-field
            // error. The later messages name the row by trade name, which is why trade name is
            // checked first.
            if (medicationRow.IsNull("Trade Name"))
            {
                ValidationMessage message = new ValidationMessage("MedicationWithoutTradeName");
                _errors.Add(message);
                return false;
            }

            if (medicationRow.IsNull("Generic Name"))
            {
                ValidationMessage message = new ValidationMessage("MedicationWithoutGenericName",medicationRow["Trade Name"]);
                _errors.Add(message);
                return false;
            }

            if (medicationRow.IsNull("Data Export Name"))
            {
                ValidationMessage message = new ValidationMessage("MedicationWithoutDataExportName",medicationRow["Trade Name"]);
                _errors.Add(message);
                return false;
            }

            if (medicationRow.IsNull("Unit of Measure"))
            {
                ValidationMessage message = new ValidationMessage("MedicationWithoutUnitOfMeasure",medicationRow["Trade Name"]);
                _errors.Add(message);
                return false;
            }

            // Only rows that reach this point go on to the duplicate, export-name, unit and length
            // checks.
            return true;
        }

        /// <summary>
        /// Validates that the character lengths of the data are valid, inserts errors if not.
        /// </summary>
        /// <param name="medicationRow">the medication row of data to check</param>
        private void ValidateMedicationSystemVariableLengths(DataRow medicationRow)
        {
            // Lengths are measured after trimming, so padding does not count toward the limit. For
            // example, an 81-character trade name fails while 80 characters pass.
            IsStringLengthValid(medicationRow, "Trade Name", 80);
            IsStringLengthValid(medicationRow, "Generic Name", 80);

            if(DoesSpreadsheetHaveDescriptionColumn)
            {
                // Description allows up to 500 characters, compared with 80 for the name fields.
                IsStringLengthValid(medicationRow, "Description", 500);
            }

            IsStringLengthValid(medicationRow, "Data Export Name", 80);
        }

        /// <summary>
        /// Checks if a medication with a given trade name already exists
        /// </summary>
        /// <param name="medicationRow">the medication row of data to test</param>
        private void DoesTradeNameExist(DataRow medicationRow)
        {
            //get the trade name
            string tradeName = medicationRow["Trade Name"].ToString().Trim();

            //check if the trade name exists during the addition
            if (_tradeNames.Contains(tradeName))
            {
                // A trade name repeated later in the file is reported on each repeat, but the
                // database lookup runs only for its first occurrence.
                ValidationMessage existsDDataExportNameInImport = new ValidationMessage("ImportHasDuplicateTradeName", tradeName);
                _errors.Add(existsDDataExportNameInImport);
                // Returning here keeps a duplicate row from also raising an "already exists"
                // error.
                return;
            }

            //add the trade name and continue
            _tradeNames.Add(tradeName, null);

            //check if it exists currently
            bool exists = MedicationManager.DoesTradeNameExist(_customerId, Int32.MinValue, tradeName);

            //if exists then add an error
            if (exists)
            {
                // The Int32.MinValue argument is passed in place of an existing medication id for
                // a new import row.
                ValidationMessage alreadyExists = new ValidationMessage("TradeNameAlreadyExists", tradeName);
                _errors.Add(alreadyExists);
            }
        }

        /// <summary>
        /// Checks the validity of the Data Export Name
        /// </summary>
        /// <param name="medicationRow">the medication row of data</param>
        private void IsDataExportNameValid(DataRow medicationRow)
        {
            //get the data export name from the excel
            string name = medicationRow["Data Export Name"].ToString().Trim();
            
            //check if the name exists during the addition
            if (_dataExportNames.Contains(name))
            {
                // Names are compared after trimming and without regard to case, so "DOSE" and "
                // dose" count as duplicates.
                ValidationMessage existsDDataExportNameInImport = new ValidationMessage("ImportHasDuplicateDataExportName", name);
                _errors.Add(existsDDataExportNameInImport);
                // The first occurrence has already been checked, so a duplicate skips the pattern
                // and database checks.
                return;
            }
            //add the name & validate against the next rows
            _dataExportNames.Add(name,null);

            //validate pattern
            string errorMsg = EntityUtils.IsCodeValid(name);

            //check if the resource key/error msg has a value = failed validation
            if (!StringUtils.IsEmpty(errorMsg))
            {
                // A non-empty result from IsCodeValid is a resource key for the message, not
                // display text.
                string text = ApplicationContext.ResourceProvider.GetText(ResourceType.CodeLabel, "DataExportName");
                ValidationMessage invalidDataExportName = new ValidationMessage(errorMsg, text + " (" + name + ")");
                _errors.Add(invalidDataExportName);
                // A name that fails the pattern is not looked up in the database.
                return;
            }

            //check if that name exists on the dbase table
            CodeMatchResult result = EntityManager.DoesDataExportNameExist(_customerId, null, null, int.MinValue,
                                                                            DataSetExportableEntityType.MedicationVariableDefinition, name);

            // A null result means no existing entity uses this export name.
            if (result != null)
            {
                //a non null result means the name matches an existing entity
                errorMsg = result.ErrorMessageId ?? "UniqueEntityExists";
                string dataExportName = ApplicationContext.ResourceProvider.GetText(ResourceType.CodeLabel, "DataExportName");

                string matchEntityTypeName = null;
                // The entity type is named only when the match has both a name and a type key;
                // otherwise the argument stays null.
                if (!string.IsNullOrEmpty(result.Name) && !string.IsNullOrEmpty(result.EntityTypeOfMatchResourceKey))
                {
                    matchEntityTypeName = ApplicationContext.ResourceProvider.GetText(ResourceType.EntityType, result.EntityTypeOfMatchResourceKey);
                }

                string matchParentEntityTypeName = null;
                if (!string.IsNullOrEmpty(result.ParentName) && !string.IsNullOrEmpty(result.ParentTypeResourceKey))
                {
                    matchParentEntityTypeName = ApplicationContext.ResourceProvider.GetText(ResourceType.EntityType, result.ParentTypeResourceKey);
                }

                // The argument order (label, type, name, parent type, parent name) must match the
                // placeholders in the message resource.
                ValidationMessage targetMessage = new ValidationMessage(errorMsg, dataExportName + " (" + name + ")", matchEntityTypeName, result.Name, matchParentEntityTypeName, result.ParentName);
                _errors.Add(targetMessage);
            }
        }

        /// <summary>
        /// Checks if the medication row is valid
        /// </summary>
        /// <param name="medicationRow">the medication row of data</param>
        private void IsRowDataValid(DataRow medicationRow)
        {
            //check the row has data
            if(!DoesRowHaveRequiredData(medicationRow))
            {
                return;
            }

            // These checks run regardless of each other's results, so one row can report several
            // errors.
            DoesTradeNameExist(medicationRow);
            IsDataExportNameValid(medicationRow);
            IsUnitOfMeasureValid(medicationRow);
            ValidateMedicationSystemVariableLengths(medicationRow);
        }

        /// <summary>
        /// Checks if a value is present, if it is and is > the max char length then an error is inserted
        /// </summary>
        /// <param name="medicationRow">the medication</param>
        /// <param name="columnName">the column to check</param>
        /// <param name="maxLength">the max length according to the table</param>
        private void IsStringLengthValid(DataRow medicationRow, string columnName, int maxLength)
        {
            bool isNull = medicationRow.IsNull(columnName);

            if (!isNull)
            {
                string data = medicationRow[columnName].ToString().Trim();

                // The limit is exclusive, so exactly maxLength characters is accepted.
                if (data.Length > maxLength)
                {
                    //get the trade name
                    string tradeName = medicationRow["Trade Name"].ToString();

                    ValidationMessage message = new ValidationMessage("ImportHasDataThatIsTooLong", tradeName, columnName, maxLength);
                    _errors.Add(message);
                }
            }
        }

        /// <summary>
        /// Validates that the spreadsheet structure is valid.
        /// </summary>
        private void ValidateSpeadsheetStructure()
        {
            // Also cleared here, so this method gives correct results even when called without
            // Validate.
            _errors.Clear();

            //Check to make sure we have a sheet
            if (_dataTable == null)
            {
                // A null table is taken to mean the workbook had no sheet to read.
                ValidationMessage message = new ValidationMessage("ImportNeedsAtLeastOneSheet");
                _errors.Add(message);
                return;
            }

            //now check that the required columns are there
            ValidateRequiredColumnsExist();
        }

        /// <summary>
        /// Validates the data in the rows
        /// </summary>
        private void ValidateData()
        {
            // The sets are cleared before the loop so duplicate detection only covers rows in this
            // run.
            _tradeNames.Clear();
            _dataExportNames.Clear();

            // Rows are checked in sheet order, so the first occurrence of a name is the one
            // accepted.
            foreach (DataRow row in _dataTable.Rows)
            {
                IsRowDataValid(row);
            }

            // They are cleared again afterward so the names are not kept once validation ends.
            _tradeNames.Clear();
            _dataExportNames.Clear();
        }

        /// <summary>
        /// Validates that the needed columns schematically exist
        /// </summary>
        private void ValidateRequiredColumnsExist()
        {
            // The checks stop at the first missing column, so only one missing column is reported
            // per run.
            DataColumnCollection columns = _dataTable.Columns;

            //check trade name
            if (!columns.Contains("Trade Name"))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn","Trade Name"));
                return;
            }

            //check generic name
            if (!columns.Contains("Generic Name"))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", "Generic Name"));
                return;
            }

            //check data export name
            if (!columns.Contains("Data Export Name"))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", "Data Export Name"));
                return;
            }

            //check unit of measure
            if (!columns.Contains("Unit of Measure"))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", "Unit of Measure"));
                return;
            }

            //check med class1
            if (!columns.Contains("Medication Class1"))
            {
                // All three Medication Class columns must exist, but their values are not checked
                // here.
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", "Medication Class1"));
                return;
            }

            //check med class2
            if (!columns.Contains("Medication Class2"))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", "Medication Class2"));
                return;
            }

            //check med class3
            if (!columns.Contains("Medication Class3"))
            {
                _errors.Add(new ValidationMessage("ImportIsMissingColumn", "Medication Class3"));
            }
        }
        #endregion
    }
}

/*
 * Reads medications from the first sheet of an Excel stream, validates them, then saves each row
 * as a medication for one customer. Any medication class named in the three class columns but
 * missing from the customer's class table is created first. The constructor loads both the sheet
 * and the customer's classes, and `Import` uses them row by row. Each new medication id is
 * recorded, and each new class is appended to the in-memory class table. If any row fails,
 * `RollbackImport` uses those two records to delete what this import created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using NLog;
using CymeVik.Business.MedicationsNS;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;


namespace CymeVik.Business.ImportExport.Medications
{
    public sealed class MedicationImporter
    {
        /// <summary>
        /// Sentinel returned by `GetMedicationClassId` when no class matches. Callers compare
        /// against it instead of testing for zero or a negative id.
        /// </summary>
        private const int NullMedicationClassId = int.MinValue;

        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Column headers as they must appear in the sheet. `DataRow` indexers look columns up by
        /// these names and throw if a column is absent; only Description is checked for first.
        /// </summary>
        internal const string TradeName = "Trade Name";
        internal const string GenericName = "Generic Name";
        internal const string Description = "Description";
        internal const string DataExportName = "Data Export Name";
        internal const string UnitOfMeasure = "Unit of Measure";
        internal const string MedicationClass1 = "Medication Class1";
        internal const string MedicationClass2 = "Medication Class2";
        internal const string MedicationClass3 = "Medication Class3";
        
        private readonly int _userId;
        private readonly int _customerId;
        private readonly DataTable _dataTable;
        /// <summary>
        /// The customer's classes, loaded once in the constructor. Classes created during import
        /// are appended here, so later rows reuse them instead of creating duplicates.
        /// </summary>
        private readonly MedicationDataSet.MedicationClassDataTable _medicationClasses;
        /// <summary>
        /// Holds errors from an unexpected import or rollback failure. Once non-empty, every later
        /// `Import` call returns it without touching the database.
        /// </summary>
        private readonly IList<ValidationMessage> _errors = new List<ValidationMessage>();
        /// <summary>
        /// Ids of medications saved by the current `Import` run, used only by `RollbackImport`.
        /// </summary>
        private readonly IList<int> _medicationsAdded = new List<int>();

        public MedicationImporter(int userId, int customerId, Stream excelStream)
        {
            var dataSet = ExcelDAO.GetData(excelStream);
            // If the workbook yields no tables, `_dataTable` stays null.
            if (dataSet.Tables.Count > 0)
            {
                _dataTable = dataSet.Tables[0];
            }
            _userId = userId;
            _customerId = customerId;
            
            _medicationClasses = MedicationClassManager.SelectListData(_customerId);

        }

        /// <summary>
        /// Using the stream to an excel file passed to the constuctor, this method will
        /// return a list of <see cref="ValidationMessage"/>'s if there were any issues 
        /// validating the excel document or an EmptyList for validation success.
        /// </summary>
        public IList<ValidationMessage> Validate()
        {
            //Validates Excel Data without posting changes to the database.
            var validator = new MedicationImportValidator(_customerId, _dataTable);
            return validator.Validate();
        }
       
        /// <summary>
        /// Runs `Validate` first and returns its messages unchanged if there are any. Otherwise it
        /// saves every row. On success it returns the empty `_errors` list; on an exception it
        /// rolls back and returns a single unexpected-error message, plus any rollback error.
        /// </summary>
        public IList<ValidationMessage> Import()
        {
            var validationErrors = Validate();
            if (validationErrors != null && validationErrors.Count > 0)
            {
                return validationErrors;
            }
            
            if(_errors.Count > 0)
            {
                return _errors;
            }

            // Starts a fresh record of added ids so a rollback deletes only medications from this
            // run.
            _medicationsAdded.Clear();

            try
            {
                foreach (DataRow medicationRow in _dataTable.Rows)
                {
                    // Classes must exist in `_medicationClasses` before the medication is built,
                    // or `SetMedicationClassOnMedication` would find no id and silently leave the
                    // class off.
                    CreateMedicationClassesIfNeeded(medicationRow);

                    //Adds Medication and Returns the ID
                    var medicationId = AddMedicationRow(medicationRow);

                    _medicationsAdded.Add(medicationId);
                }
                
            }
            catch (Exception ex)
            {
                // Runs before logging. A row that throws after creating its classes still has
                // those classes deleted, because they are already in the table as added rows.
                RollbackImport();
                
                Logger.FatalException("Error occurred during Import.", ex);
                _errors.Add(new ValidationMessage("UnexpectedErrorDuringMedicationImport", ex.Message));
            }
            
            return _errors;
        }

        /// <summary>
        /// Deletes every medication recorded in `_medicationsAdded`, then every class row still in
        /// the `Added` row state. Nothing in this code accepts changes on the class table, so
        /// exactly the rows appended during import are in that state. A failure part-way stops the
        /// deletion and is added to `_errors`.
        /// </summary>
        public void RollbackImport()
        {
            //Delete All Medications Added in this Import
            try
            {
                foreach (var medicationId in _medicationsAdded)
                {
                    MedicationManager.Delete(medicationId);    
                }
                
                //Deletes all Medication Classes Added in this import.
                foreach (MedicationDataSet.MedicationClassRow medicationClassRow in _medicationClasses)
                {
                    if (medicationClassRow.RowState == DataRowState.Added)
                    {
                        MedicationClassManager.Delete(medicationClassRow.MedicationClassId);            
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.FatalException("Error in Rollback",ex);
                _errors.Add(new ValidationMessage("UnexpectedErrorDuringMedicationImport", ex.Message));
            }      
        }
        /// <summary>
        /// Exposes the live class table, including any rows added by `Import`, not a copy.
        /// </summary>
        public MedicationDataSet.MedicationClassDataTable MedicationClassDataTable
        {
            get
            {
                return _medicationClasses;
            }
        }

        /// <summary>
        /// Copies the text columns onto a new `Medication` and attaches up to three classes. It
        /// then saves through `MedicationManager.UpdateData` and returns the `MedicationId` the
        /// medication holds after the save. Description is copied only when the sheet has that
        /// column.
        /// </summary>
        private int AddMedicationRow(DataRow medicationRow)
        {
            var medication = new Medication(_userId, _customerId);
            medication.TradeName = medicationRow[TradeName].ToString();
            medication.GenericName = medicationRow[GenericName].ToString();
            
            if(DoesSpreadsheetHaveDescriptionColumn)
            {
                medication.Description = medicationRow[Description].ToString();
            }

            medication.DataExportName = medicationRow[DataExportName].ToString();
            medication.UnitOfMeasure = medicationRow[UnitOfMeasure].ToString();

            AddMedicationClassesToMedication(medication, medicationRow);

            MedicationManager.UpdateData(medication);

            return medication.MedicationId;
        }

        private void AddMedicationClassesToMedication(Medication medication, DataRow medicationRow)
        {
            SetMedicationClassOnMedication(medication, medicationRow, MedicationClass1);
            SetMedicationClassOnMedication(medication, medicationRow, MedicationClass2);
            SetMedicationClassOnMedication(medication, medicationRow, MedicationClass3);
        }


        /// <summary>
        /// Assigns the Medication Classes for this medication.
        /// </summary>
        /// <param name="medication"></param>
        /// <param name="medicationRow"></param>
        private void SetMedicationClassOnMedication(Medication medication, DataRow medicationRow, string medicationClassColumnName)
        {
            // An empty cell means no class in this column. A blank string after trimming is also
            // skipped, because `GetMedicationClassId` returns the sentinel for it.
            if (medicationRow.IsNull(medicationClassColumnName))
            {
                return;
            }

            // Trimmed the same way as in `CreateMedicationClassIfNeeded`, so a cell such as "
            // Analgesic " finds the class created for it earlier in the same row.
            var medicationClassName = medicationRow[medicationClassColumnName].ToString().Trim();

            var medicationClassId = GetMedicationClassId(medicationClassName);

            if (medicationClassId != NullMedicationClassId)
            {
                //Only Adds Medication Class if the medication class name gets a valid medication class id.
                medication.SetMedicationClass(medicationClassId, true);
            }
            
        }
        /// <summary>
        /// Creates Medication Classes that don't exist and adds them to
        /// "our" existing medication classes.
        /// </summary>
        /// <param name="medicationRow"></param>
        private void CreateMedicationClassesIfNeeded(DataRow medicationRow)
        {
            CreateMedicationClassIfNeeded(medicationRow, MedicationClass1);
            CreateMedicationClassIfNeeded(medicationRow, MedicationClass2);
            CreateMedicationClassIfNeeded(medicationRow, MedicationClass3);

        }

        /// <summary>
        /// Creates and saves a class for a non-blank, trimmed name that has no match in
        /// `_medicationClasses`. It then appends a row with the saved id to that table. Example:
        /// Class1 is "Statin" and Class2 is "statin". If `IsEqualIgnoreCase` treats the two as
        /// equal, the Class2 lookup finds the row just added for Class1, so only one class is
        /// created.
        /// </summary>
        private void CreateMedicationClassIfNeeded(DataRow medicationRow, string medicationClassColumnName)
        {
            if (medicationRow.IsNull(medicationClassColumnName))
            {
                return;
            }

            var medicationClassName = medicationRow[medicationClassColumnName].ToString().Trim();
            if (string.IsNullOrEmpty(medicationClassName) || DoesMedicationClassExist(medicationClassName))
            {
                //no need to create medication class, or it already exists.
                return;
            }

            //Create this medication class.
            var medicationClass = new MedicationClass(_userId,_customerId);
            medicationClass.MedicationClassName = medicationClassName;

            //Persist to the database
            MedicationClassManager.UpdateData(medicationClass);
            
            //creates a new medicationClassRow
            var medicationClassRow = _medicationClasses.NewMedicationClassRow();
            // The id is read after `UpdateData`, so the appended row carries the id assigned on
            // save.
            medicationClassRow.MedicationClassId = medicationClass.MedicationClassId;
            medicationClassRow.MedicationClassName = medicationClassName;
            
            //Adds row to medicationClasses
            _medicationClasses.AddMedicationClassRow(medicationClassRow);

        }

        private bool DoesMedicationClassExist(string medicationClass)
        {
            var medicationClassId = GetMedicationClassId(medicationClass);
           
            if(medicationClassId == NullMedicationClassId)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns <see cref="NullMedicationClassId"/> if the <see paramref="medicationClassName"/> does not exist in
        /// the data table <see cref="_medicationClasses"/>
        /// </summary>
        /// <param name="medicationClass"></param>
        /// <returns></returns>
        private int GetMedicationClassId(string medicationClass)
        {
            if (string.IsNullOrEmpty(medicationClass))
            {
                return NullMedicationClassId;
            }

            foreach (MedicationDataSet.MedicationClassRow classRow in _medicationClasses)
            {
                if (medicationClass.IsEqualIgnoreCase(classRow.MedicationClassName))
                {
                    return classRow.MedicationClassId;
                }
            }

            return NullMedicationClassId;
        }

        /// <summary>
        /// Evaluated on every row; the sheet may omit the Description column, unlike the other
        /// columns read in `AddMedicationRow`.
        /// </summary>
        private bool DoesSpreadsheetHaveDescriptionColumn
        {
            get
            {
                var columns = _dataTable.Columns;
                return columns.Contains(Description);
            }
        }
    }
}

/*
 * Imports medications from a spreadsheet stream: the first table read from the stream is checked
 * by MedicationImportValidator, then each row is saved as a medication linked to up to three
 * medication classes. The customer's classes are loaded once into _medicationClasses. Classes
 * created during import are appended to that table, so later rows and columns match them by
 * case-insensitive name and do not create them again. Ids of saved medications are kept in
 * _medicationsAdded. If any exception occurs, RollbackImport deletes those medications and every
 * class row whose state is Added. Callers receive a list of ValidationMessage, which is empty when
 * the import succeeded.
 */
using System.Data;
using System.IO;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Core;
using CymeVik.Core.Value;
using CymeVik.Business.MedicationsNS;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using System.Collections.Generic;

namespace CymeVik.Business.Imports.Medications
{
    public sealed class MedicationImporter
    {
        /// <summary>
        /// Null medication class is set to -2147483648 so the rest of our data can be a vaild natural number. For example, 0 is a 
        /// valid CymeVik.data.medicationClassId and other places we use record keys. Use anything natural
        /// and you or I now or in the future will have problems.
        /// </summary>
        private const int NullMedicationClassId = -2147483648;

        //spreadsheet column names
        internal const string TradeName = "Trade Name";
        internal const string GenericName = "Generic Name";
        internal const string Description = "Description";
        internal const string DataExportName = "Data Export Name";
        internal const string UnitOfMeasure = "Unit of Measure";
        /// <summary>
        /// The three class columns are each optional per row; a null or blank cell links no class.
        /// </summary>
        internal const string MedicationClass1 = "Medication Class1";
        internal const string MedicationClass2 = "Medication Class2";
        internal const string MedicationClass3 = "Medication Class3";

        private readonly int _userId;
        private readonly int _customerId;
        /// <summary>
        /// Collects messages from Import and RollbackImport for the life of the instance; nothing
        /// in this class clears it.
        /// </summary>
        private readonly IList<ValidationMessage> _errors = new List<ValidationMessage>();
        /// <summary>
        /// Stays null when the stream yields no tables.
        /// </summary>
        private readonly DataTable _dataTable;
        /// <summary>
        /// Besides lookups, this table is how RollbackImport finds classes to delete, by their
        /// Added row state.
        /// </summary>
        private readonly MedicationDataSet.MedicationClassDataTable _medicationClasses;
        /// <summary>
        /// Holds the ids saved by the current Import run, cleared at the start of each run.
        /// </summary>
        private readonly IList<int> _medicationsAdded = new List<int>();

        public MedicationImporter(int userId, int customerId, Stream excelStream)
        {
            // Only the first table of the returned DataSet is imported; any further tables are
            // ignored.
            DataSet ds = ExcelDAO.GetData(excelStream);
            if (ds.Tables.Count > 0)
            {
                _dataTable = ds.Tables[0];
            }
            _userId = userId;
            _customerId = customerId;
            // Loaded before any row is processed, so existing class names are matched rather than
            // created again.
            _medicationClasses = MedicationClassManager.SelectListData(_customerId);
        }

        public IList<ValidationMessage> Validate()
        {
            // A new validator is built on each call and its list is returned as is; _errors is not
            // touched here.
            MedicationImportValidator validator = new MedicationImportValidator(_customerId, _dataTable);
            return validator.Validate();
        }

        public IList<ValidationMessage> Import()
        {
            // The validator's messages are added to the importer's own list before this check.
            foreach (ValidationMessage message in Validate())
            {
                _errors.Add(message);
            }
            // Any message at all from the validator stops the import before anything is written.
            if (_errors.Count != 0)
            {
                return _errors;
            }

            _medicationsAdded.Clear();
            try
            {
                foreach (DataRow medicationRow in _dataTable.Rows)
                {
                    // Classes must exist in _medicationClasses before the row is saved, because
                    // AddMedicationRow looks up their ids there.
                    CreateMedicationClassesIfNeeded(medicationRow);
                    int medicationId = AddMedicationRow(medicationRow);
                    // The id is recorded only after the save returns, so a row that throws while
                    // saving is not in the rollback list. Any class created for that row is still
                    // deleted through its Added state.
                    _medicationsAdded.Add(medicationId);
                }
            }
            catch (System.Exception ex)
            {
                // Rollback runs before the error is logged. Its own failures are appended to
                // _errors rather than thrown, so the caller still gets a list.
                RollbackImport();
                LogFactory.GetErrorLogger().LogAndEmail(ex, ""); 
                _errors.Add(new ValidationMessage("UnexpectedErrorDuringMedicationImport", ex.Message));
            }

            return _errors;
        }

        public void RollbackImport()
        {
            try
            {
                // Medications are deleted before the classes they may be linked to.
                foreach (int medicationId in _medicationsAdded)
                {
                    MedicationManager.Delete(medicationId);
                }
                foreach (MedicationDataSet.MedicationClassRow medicationClass in _medicationClasses)
                {
                    // Rows appended through AddMedicationClassRow by this instance carry the Added
                    // state, which marks them as created by this import.
                    if (medicationClass.RowState == DataRowState.Added)
                    {
                        MedicationClassManager.Delete(medicationClass.MedicationClassId);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LogFactory.GetErrorLogger().LogAndEmail(ex, ""); 
                _errors.Add(new ValidationMessage("UnexpectedErrorDuringMedicationImport", ex.Message));
            }
        }

        public MedicationDataSet.MedicationClassDataTable MedicationClassDataTable
        {
            get { return _medicationClasses; }
        }

        /// <summary>
        /// Copies one row into a new Medication, saves it through MedicationManager, and returns
        /// the MedicationId read after saving.
        /// </summary>
        private int AddMedicationRow(DataRow medicationRow)
        {
            Medication medication = new Medication(_userId, _customerId);
            // A DBNull cell becomes an empty string through ToString.
            medication.TradeName = medicationRow[MedicationImporter.TradeName].ToString();
            medication.GenericName = medicationRow[MedicationImporter.GenericName].ToString();
            // Description is the only column checked for existence; the other columns are read
            // unconditionally.
            if (DoesSpreadsheetHaveDescriptionColumn)
            {
                medication.Description = medicationRow[MedicationImporter.Description].ToString();
            }
            medication.DataExportName = medicationRow[MedicationImporter.DataExportName].ToString();
            medication.UnitOfMeasure = medicationRow[MedicationImporter.UnitOfMeasure].ToString();
            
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
        /// For example, the cell "  Analgesic " trims to "Analgesic" and links a class named
        /// "ANALGESIC". A name that trims to empty or matches no class is skipped without an error.
        /// </summary>
        private void SetMedicationClassOnMedication(
            Medication medication, 
            DataRow medicationRow, 
            string medicationClassColumnName)
        {
            if(medicationRow.IsNull(medicationClassColumnName))
            {
                return;
            }
            string medicationClassName = medicationRow[medicationClassColumnName].ToString().Trim();
            int medicationClassId = GetMedicationClassId(medicationClassName);
            if (medicationClassId != NullMedicationClassId)
            {
                medication.SetMedicationClass(medicationClassId, true);
            }
        }

        private void CreateMedicationClassesIfNeeded(DataRow medicationRow)
        {
            CreateMedicationClassIfNeeded(medicationRow, MedicationClass1);
            CreateMedicationClassIfNeeded(medicationRow, MedicationClass2);
            CreateMedicationClassIfNeeded(medicationRow, MedicationClass3);
        }

        /// <summary>
        /// The class is saved first, then its row is appended to _medicationClasses, so two rows
        /// naming the same class create it only once.
        /// </summary>
        private void CreateMedicationClassIfNeeded(DataRow medicationRow, string medicationClassColumnName)
        {
            if(medicationRow.IsNull(medicationClassColumnName))
            {
                return;
            }
            
            string medicationClass = medicationRow[medicationClassColumnName].ToString().Trim();
            // Whitespace-only names pass IsNull but become empty after Trim and are ignored here.
            if (string.IsNullOrEmpty(medicationClass) || DoesMedicationClassExist(medicationClass))
            {
                return;
            }
            MedicationClass medClass = new MedicationClass(_userId, _customerId);
            medClass.MedicationClassName = medicationClass;
            MedicationClassManager.UpdateData(medClass);

            MedicationDataSet.MedicationClassRow medClassToAdd =
                this._medicationClasses.NewMedicationClassRow();
            // The id is read back after saving, so the cached row carries the stored id.
            medClassToAdd.MedicationClassId = medClass.MedicationClassId;
            medClassToAdd.MedicationClassName = medicationClass;
            this._medicationClasses.AddMedicationClassRow(medClassToAdd);
        }

        private bool DoesMedicationClassExist(string medicationClass)
        {
            int medicationClassId = GetMedicationClassId(medicationClass);
            if (medicationClassId == NullMedicationClassId)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A linear scan in which the first case-insensitive match wins. The sentinel means the
        /// name was empty or not found.
        /// </summary>
        private int GetMedicationClassId(string medicationClass)
        {
            if (string.IsNullOrEmpty(medicationClass))
            {
                return NullMedicationClassId;
            }
            foreach (MedicationDataSet.MedicationClassRow medicationClassRow in this._medicationClasses)
            {
                if (StringUtils.IsEqualIgnoreCase(medicationClass, medicationClassRow.MedicationClassName))
                {
                    return medicationClassRow.MedicationClassId;
                }
            }
            return NullMedicationClassId;
        }

        private bool DoesSpreadsheetHaveDescriptionColumn
        {
            get
            {
                DataColumnCollection columns = this._dataTable.Columns;

                // Re-evaluated on every row, because it reads the columns of _dataTable each time.
                return columns.Contains(Description) ? true : false;
            }
        }
    }
}

/*
 * Imports medications from the first sheet of an Excel stream for one user and customer. Import
 * first runs MedicationImportValidator and writes nothing if it reports any message. Otherwise,
 * for each row it creates any missing medication classes, then saves the medication with its
 * classes. Ids of saved medications and the in-memory class table are shared state. RollbackImport
 * uses them to delete what was written when an exception stops the run partway.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Collections.Generic;
using NLog;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Validation;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Dao;
using CymeVik.Business.MedicationsNS;
using CymeVik.Data.Xsd;

namespace CymeVik.Business.ImportExport.Medications
{
    public sealed class MedicationImporter
    {
        private readonly int _userId;
        private readonly int _customerId;

        /// <summary>
        /// First sheet of the workbook, or null when the workbook has no sheets; the validator
        /// reports that case.
        /// </summary>
        private readonly DataTable _dataTable;
        /// <summary>
        /// Starts as the customer's stored classes; classes created during the import are appended,
        /// so later lookups find them by name.
        /// </summary>
        private readonly MedicationDataSet.MedicationClassDataTable _medicationClasses;
        /// <summary>
        /// Marker returned by GetMedicationClassId when a name is empty or not found.
        /// </summary>
        private const int NullMedicationClassId = int.MinValue;

        private readonly IList<ValidationMessage> _errors = new List<ValidationMessage>();
        /// <summary>
        /// Ids of medications saved by the current Import call; RollbackImport deletes exactly
        /// these.
        /// </summary>
        private readonly IList<int> _medicationsAdded = new List<int>();

        private static readonly global::NLog.Logger Logger = global::NLog.LogManager.GetCurrentClassLogger();

        public MedicationImporter(int userId, int customerId, Stream excelStream)
        {
            DataSet dataSet = ExcelDAO.GetData(excelStream);
            if (dataSet.Tables.Count > 0)
            {
                _dataTable = dataSet.Tables[0];
            }

            _userId = userId;
            _customerId = customerId;
            _medicationClasses = MedicationClassManager.SelectListData(_customerId);
        }

        /// <summary>
        /// Uses a new validator on each call, so in-file duplicate tracking starts fresh.
        /// </summary>
        public IList<ValidationMessage> Validate()
        {
            var validator = new MedicationImportValidator(_customerId, _dataTable);
            return validator.Validate();
        }

        public IList<ValidationMessage> Import()
        {
            foreach (ValidationMessage message in Validate())
            {
                _errors.Add(message);
            }
            if (_errors.Count > 0)
            {
                return _errors;
            }

            _medicationsAdded.Clear();

            try
            {
                foreach (DataRow row in _dataTable.Rows)
                {
                    // Classes must exist in _medicationClasses before AddMedicationRow looks up
                    // their ids for this row.
                    CreateMedicationClassesIfNeeded(row);

                    int medicationId = AddMedicationRow(row);
                    _medicationsAdded.Add(medicationId);
                }
            }
            catch (Exception exc)
            {
                RollbackImport();
                Logger.FatalException("Error occurred during Import.", exc);
                _errors.Add(new ValidationMessage("UnexpectedErrorDuringMedicationImport", exc.Message));
            }

            return _errors;
        }

        /// <summary>
        /// Medications are deleted before classes. Errors here are logged and added to the returned
        /// messages instead of being thrown.
        /// </summary>
        public void RollbackImport()
        {
            try
            {
                foreach (int medicationId in _medicationsAdded)
                {
                    MedicationManager.Delete(medicationId);
                }

                // Then remove any medication classes that were created.
                foreach (MedicationDataSet.MedicationClassRow medClassRow in _medicationClasses)
                {
                    // Classes created by CreateMedicationClassIfNeeded were appended with
                    // AddMedicationClassRow and so carry RowState Added; that is how they are
                    // picked out for deletion.
                    if (medClassRow.RowState == DataRowState.Added)
                    {
                        MedicationClassManager.Delete(medClassRow.MedicationClassId);
                    }
                }
            }
            catch (Exception exc)
            {
                Logger.FatalException("Error in Rollback", exc);
                _errors.Add(new ValidationMessage("UnexpectedErrorDuringMedicationImport", exc.Message));
            }
        }

        public MedicationDataSet.MedicationClassDataTable MedicationClassDataTable
        {
            get { return _medicationClasses; }
        }

        /// <summary>
        /// Cells are copied with ToString and are not trimmed, although the validator checked
        /// trimmed values. The id read after UpdateData is the one recorded for rollback.
        /// </summary>
        private int AddMedicationRow(DataRow medicationRow)
        {
            var medication = new Medication(_userId, _customerId);

            medication.TradeName = medicationRow[TradeName].ToString();
            medication.GenericName = medicationRow[GenericName].ToString();
            if (DoesSpreadsheetHaveDescriptionColumn)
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
        /// A null or blank cell resolves to NullMedicationClassId and leaves the medication
        /// unchanged.
        /// </summary>
        private void SetMedicationClassOnMedication(Medication medication, DataRow medicationRow, string medicationClassColumnName)
        {
            if (medicationRow.IsNull(medicationClassColumnName))
            {
                return;
            }
            
            var medClassName = medicationRow[medicationClassColumnName].ToString().Trim();
            var medClassId = GetMedicationClassId(medClassName);

            if (medClassId != NullMedicationClassId)
            {
                medication.SetMedicationClass(medClassId, true);
            }
        }

        private void CreateMedicationClassesIfNeeded(DataRow medicationRow)
        {
            CreateMedicationClassIfNeeded(medicationRow, MedicationClass1);
            CreateMedicationClassIfNeeded(medicationRow, MedicationClass2);
            CreateMedicationClassIfNeeded(medicationRow, MedicationClass3);
        }
        /// <summary>
        /// Saves the class first, then appends a row with its new id, so the same row's other class
        /// columns and later rows reuse it. Example: Class1 "Analgesic" and Class2 "analgesic"
        /// create one class, because the second name matches case-insensitively.
        /// </summary>
        private void CreateMedicationClassIfNeeded(DataRow medicationRow, string medicationClassColumnName)
        {
            if (medicationRow.IsNull(medicationClassColumnName))
            {
                return;
            }

            var medClassName = medicationRow[medicationClassColumnName].ToString().Trim();
            if (string.IsNullOrEmpty(medClassName) || DoesMedicationClassExist(medClassName))
            {
                return;
            }

            var medClass = new MedicationClass(_userId, _customerId);
            medClass.MedicationClassName = medClassName;
            MedicationClassManager.UpdateData(medClass);

            MedicationDataSet.MedicationClassRow dsRow = _medicationClasses.NewMedicationClassRow();
            dsRow.MedicationClassId = medClass.MedicationClassId;
            dsRow.MedicationClassName = medClassName;
            _medicationClasses.AddMedicationClassRow(dsRow);
        }

        private bool DoesMedicationClassExist(string medicationClass)
        {
            var medClassId = GetMedicationClassId(medicationClass);
            if (medClassId == NullMedicationClassId)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Linear, case-insensitive scan; the first matching row's id wins.
        /// </summary>
        private int GetMedicationClassId(string medicationClass)
        {
            if (string.IsNullOrEmpty(medicationClass))
            {
                return NullMedicationClassId;
            }

            foreach (MedicationDataSet.MedicationClassRow medClassRow in _medicationClasses)
            {
                if (StringUtils.IsEqualIgnoreCase(medicationClass, medClassRow.MedicationClassName))
                {
                    return medClassRow.MedicationClassId;
                }
            }

            return NullMedicationClassId;
        }

        private bool DoesSpreadsheetHaveDescriptionColumn
        {
            get { return _dataTable.Columns.Contains(Description); }
        }

        /// <summary>
        /// Expected column headers, shared with MedicationImportValidator through its using static
        /// import.
        /// </summary>
        internal const string TradeName = "Trade Name";
        internal const string GenericName = "Generic Name";
        internal const string Description = "Description";
        internal const string DataExportName = "Data Export Name";
        internal const string UnitOfMeasure = "Unit of Measure";
        internal const string MedicationClass1 = "Medication Class1";
        internal const string MedicationClass2 = "Medication Class2";
        internal const string MedicationClass3 = "Medication Class3";
    }
}

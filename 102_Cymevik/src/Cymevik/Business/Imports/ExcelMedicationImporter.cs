/*
 * Imports medications from a one-sheet Excel workbook into the database for a customer, and
 * reports problems as a list of message strings. The constructor reads the sheet's column
 * metadata, takes the first sheet name and loads the customer's medication classes into a local
 * cache. Validate checks the sheet's structure first, then every row. Import re-runs Validate and,
 * only if it found nothing, saves each row, creating any missing classes first. The ids of new
 * medications and the cached class rows it adds are what RollbackImport uses to undo a failed
 * import.
 */
namespace CymeVik.Business.Imports 
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.SqlTypes;
	using CymeVik.Business.ExportEntity;
	using CymeVik.Business.Medications;
	using CymeVik.Common.Core;
	using CymeVik.Common.Core.Enums;
	using CymeVik.Common.Core.Utils;
	using CymeVik.Data.Dao;
	using CymeVik.Data.Xsd;
	
	
	public class ExcelMedicationImporter 
	{
		private const string TRADE_NAME = "Trade Name";
		private const string GENERIC_NAME = "Generic Name";
		private const string DESCRIPTION = "Description";
		private const string DATA_EXPORT_NAME = "Data Export Name";
		private const string UNIT_OF_MEASURE = "Unit of Measure";
		private const string MEDICATION_CLASS1= "Medication Class1";
		private const string MEDICATION_CLASS2= "Medication Class2";
		private const string MEDICATION_CLASS3= "Medication Class3";
		
		private readonly int _userId;
		private readonly int _customerId;
		private readonly string _excelFileName;
		/// <summary>
		/// Sheet name mapped to that sheet's column names, as returned by
		/// ImportUtils.GetExcelMetaData; only the entry under _sheetName is read.
		/// </summary>
		private readonly IDictionary<string, IList<string>> _excelMetaData;
		/// <summary>
		/// Trade names already seen in the current pass over the rows; case-insensitive, so
		/// "Aspirin" and "ASPIRIN" count as duplicates.
		/// </summary>
		private readonly IDictionary _tradeNames = CollectionUtils.CreateCaseInsensitiveHashtable();
		private readonly IDictionary _dataExportNames = CollectionUtils.CreateCaseInsensitiveHashtable();
		/// <summary>
		/// Cache of the customer's medication classes; CreateMedicationClassIfNeeded appends rows
		/// for classes it creates, so later rows and RollbackImport see them.
		/// </summary>
		private readonly MedicationDataSet _medicationClasses;
		/// <summary>
		/// Shared error list that every validation step appends to; Validate and Import return this
		/// same instance.
		/// </summary>
		private readonly IList _errors = new ArrayList();
		/// <summary>
		/// Ids of medications saved by the current Import call, which RollbackImport deletes.
		/// </summary>
		private readonly IList _medicationsAdded = new ArrayList();

		private string _sheetName;

		///<summary> Return the medication class table </summary> 
		public MedicationDataSet.MedicationClassDataTable MedicationClassDataTable
		{
			get { return _medicationClasses.MedicationClass; }
		}

		public ExcelMedicationImporter(int userId, int customerId, string excelFileName) {
			var excelMetaData = ImportUtils.GetExcelMetaData(excelFileName);
			_userId = userId;
			_customerId = customerId;
			_excelFileName = excelFileName;
			_excelMetaData = excelMetaData;
			// With no sheets this is an empty string; ValidateSpeadsheetStructure then reports the
			// sheet count and never looks up columns under that name.
			_sheetName = DetermineSheetName((IDictionary)excelMetaData);
			_medicationClasses = MedicationClassManager.SelectListData(_customerId);
		}

		/// <summary> Validate the excel file </summary>
		public IList Validate() {
			_errors.Clear();
			// Structure errors end validation early, because the row checks index columns that
			// might not exist.
			ValidateSpeadsheetStructure();
			if( _errors.Count > 0 ) {
				return _errors;
			}
			
			ValidateData();
			return _errors;
		}

		///<summary> Import the contents of the excel file into the database </summary>
		public IList Import() {
			Validate();
			// Validate is run again so that an Import call is checked even without a prior
			// Validate call; the list of added ids is reset only for this run.
			_medicationsAdded.Clear();
			if( _errors.Count > 0 ) {
				return _errors;
			}

			try {
				var table = ExcelDAO.GetTableData(_excelFileName, _sheetName);
				foreach (DataRow medicationRow in table.Rows) {
					// Validation has already passed, so this call mainly re-registers names in the
					// duplicate sets; it also repeats the database checks for each row before that
					// row is saved.
					if (IsRowDataValid(medicationRow)) {
						// Classes must exist in the cache before AddMedicationRow resolves their
						// ids, or GetMedicationClassId would return int.MinValue.
						CreateMedicationClassesIfNeeded(medicationRow);
						var medicationId = AddMedicationRow(medicationRow);						
						_medicationsAdded.Add( medicationId );
						
					}
				}
			} catch( Exception exception ) {
				// Any failure undoes everything saved so far in this run; the message is added
				// after the rollback's own messages, if any.
				RollbackImport();
				LogFactory.GetErrorLogger(LogType.UnitTest).LogAndEmail( exception , "" );
				_errors.Add("Unexpected Error during import rollback: " + exception.Message);
			}

			return _errors;
		}

		public void RollbackImport() {
			try {
				foreach (int medicationId in _medicationsAdded) {
					MedicationManager.Delete(medicationId);
				}
				// Cached class rows in the Added state are treated as the classes this import
				// created.
				foreach (MedicationDataSet.MedicationClassRow medicationClassRow in _medicationClasses.MedicationClass) {
					if (medicationClassRow.RowState == DataRowState.Added) {
						MedicationClassManager.Delete(medicationClassRow.MedicationClassId);
					}
				}
			} catch( Exception exception ) {
				LogFactory.GetErrorLogger( LogType.UnitTest ).LogAndEmail( exception , "" );
				_errors.Add( "Unexpected Error during import rollback: " + exception.Message );
			} 
		}

		#region Validation

		private void ValidateSpeadsheetStructure() {
			_errors.Clear();
			// Exactly one sheet is required; both zero and two or more sheets produce the same
			// error.
			if( _excelMetaData.Count != 1 ) {
				_errors.Add( "Excel spreadsheet should have exactly one sheet, but has " + _excelMetaData.Count );
			} else {
				ValidateColumnsInMetaData();
			}
		}

		private void ValidateData() {
			// The duplicate sets start empty, so names are compared only within this validation
			// pass.
			_tradeNames.Clear();
			_dataExportNames.Clear();

			var table = ExcelDAO.GetTableData(_excelFileName, _sheetName);

			// Type errors are recorded, but the row checks still run, so one Validate call can
			// report both kinds.
			ValidateDataTypes(table);

			foreach (DataRow medicationRow in table.Rows) {
				IsRowDataValid(medicationRow);
			}

			// Cleared again so that Import's pass over the rows does not report every name as a
			// duplicate of the validation pass.
			_tradeNames.Clear();
			_dataExportNames.Clear();

		}
		#endregion

		private int AddMedicationRow(DataRow medicationRow) {
			var medication = new Medication(_userId, _customerId);
			medication.TradeName = medicationRow[TRADE_NAME].ToString();
			medication.GenericName = medicationRow[GENERIC_NAME].ToString();
			// Description is optional, so it is read only when the sheet has that column.
			if (DoesSpreadsheetHaveDescriptionColumn) {
				medication.Description = medicationRow[DESCRIPTION].ToString();
			}
			medication.DataExportName = medicationRow[DATA_EXPORT_NAME].ToString();
			medication.UnitOfMeasure = medicationRow[UNIT_OF_MEASURE].ToString();
			AddMedicationClassesToMedication(medication, medicationRow);
			MedicationManager.UpdateData(medication);
			// The id is read back from the medication after UpdateData has saved it.
			return medication.MedicationId.Value;
		}

		private void AddMedicationClassesToMedication( Medication medication, DataRow medicationRow ) {
			// Up to three classes are linked; an empty class cell is skipped.
			if( !medicationRow.IsNull( MEDICATION_CLASS1 ) ) {
				var medicationClassName = medicationRow[MEDICATION_CLASS1].ToString();
				var medicationClassId = GetMedicationClassId(medicationClassName);
				medication.SetMedicationClass(medicationClassId, true);
			}
			if( !medicationRow.IsNull( MEDICATION_CLASS2 ) ) {
				var medicationClassName = medicationRow[MEDICATION_CLASS2].ToString();
				var medicationClassId = GetMedicationClassId(medicationClassName);
				medication.SetMedicationClass(medicationClassId, true);
			}
			if( !medicationRow.IsNull( MEDICATION_CLASS3 ) ) {
				var medicationClassName = medicationRow[MEDICATION_CLASS3].ToString();
				var medicationClassId = GetMedicationClassId(medicationClassName);
				medication.SetMedicationClass(medicationClassId, true);
			}
		}

		/// <summary>
		/// Checks run in a chain: a missing field, a duplicate or existing trade name, or a bad
		/// export name stops the later checks for that row. Unit of measure and field lengths are
		/// both checked, so one row can add two errors.
		/// </summary>
		private bool IsRowDataValid(DataRow medicationRow) {
			var ok = true;

			if (!DoesRowHaveRequiredData(medicationRow)) {
				ok = false;
			} else if( DoesTradeNameExist(medicationRow) ) {
				ok = false;
			} else if( !IsDataExportNameValid(medicationRow) ) {
				ok = false;
			} else {
				if (!IsUnitOfMeasureValid(medicationRow)) {
					ok = false;
				}
				if (!ValidateMedicationSystemVariableLengths(medicationRow) ) {
					ok = false;
				}
			}

			return ok;
		}

		private bool DoesTradeNameExist(DataRow medicationRow) {
			var tradeName = medicationRow[TRADE_NAME].ToString();
			if( _tradeNames.Contains( tradeName ) ) {
				_errors.Add( "Spreadsheet has more than one medication with Trade Name: " + tradeName );
				return true;
			}
			// The name is recorded before the database check, so a second row with the same name
			// is reported as a spreadsheet duplicate even when the first row failed the database
			// check.
			_tradeNames.Add( tradeName , null );
			
			var tradeNameExist = 
				MedicationManager.DoesTradeNameExist(_customerId, int.MinValue, tradeName);

			if (tradeNameExist) {
				var msg = String.Format("Trade Name ({0}) already exists in the database", tradeName);
				_errors.Add(msg);
				return true;
			}
			return false;
		}

		private bool IsDataExportNameValid(DataRow medicationRow) {
			var dataExportName = medicationRow[DATA_EXPORT_NAME].ToString();
			if( _dataExportNames.Contains( dataExportName ) ) {
				_errors.Add( "Spreadsheet has more than one medication with Data Export Name: " + dataExportName );
				return false;
			}
			// This is only reached after the trade name checks pass, so a row rejected earlier
			// does not claim its export name.
			_dataExportNames.Add( dataExportName , null );
			var dbDataExportName = 
				EntityManager.DoesDataExportNameExist(_customerId , SqlInt32.Null , int.MinValue , EntityType.Medication , dataExportName );
			// A non-empty result means the name is already used by a medication in the database.
			if( !StringUtils.IsEmpty( dbDataExportName ) ) {
				var msg = String.Format("Data Export Name ({0}) already exists in the database", dataExportName);
				_errors.Add(msg);
				return false;
			} else {
				// A non-empty message from EntityUtils means the name's format is rejected; the
				// message is quoted in the error.
				var msg = EntityUtils.IsDataExportNameValid( dataExportName );
				if( !StringUtils.IsEmpty( msg ) ) {
					var errorMessage = String.Format("Data Export Name ({0}) is invalid: {1}", dataExportName, msg);
					_errors.Add(errorMessage);
					return false;
				}
			}
			return true;
		}

		// If any of the medication classes in the medication row do not already exist in the
		// database they will need to be created.
		private void CreateMedicationClassesIfNeeded( DataRow medicationRow ) {
			if( !medicationRow.IsNull( MEDICATION_CLASS1 ) ) {
				var medicationClassName = medicationRow[MEDICATION_CLASS1].ToString();
				CreateMedicationClassIfNeeded(medicationClassName);
			}
			if( !medicationRow.IsNull( MEDICATION_CLASS2 ) ) {
				var medicationClassName = medicationRow[MEDICATION_CLASS2].ToString();
				CreateMedicationClassIfNeeded(medicationClassName);
			}
			if( !medicationRow.IsNull( MEDICATION_CLASS3 ) ) {
				var medicationClassName = medicationRow[MEDICATION_CLASS3].ToString();
				CreateMedicationClassIfNeeded(medicationClassName);
			}
		}

		private void CreateMedicationClassIfNeeded(string medicationClassName) {
			if( DoesMedicationClassExist(medicationClassName) ) {
				return;
			}

			var medicationClass = new MedicationClass(_userId, _customerId);
			medicationClass.MedicationClassName = medicationClassName;
			// The class is saved before it is cached, so its id is available for the new cache
			// row.
			MedicationClassManager.UpdateData(medicationClass.DataSet);

			var newRow = _medicationClasses.MedicationClass.NewMedicationClassRow();
			newRow.MedicationClassId = medicationClass.MedicationClassId.Value;
			newRow.MedicationClassName = medicationClassName;
			// Caching the new class stops later rows that use the same name, in any letter case,
			// from creating it again.
			_medicationClasses.MedicationClass.AddMedicationClassRow(newRow);
		}
		
		/// <summary>
		/// Checks if this medication class already exists (is case insensitive)
		/// </summary>
		private bool DoesMedicationClassExist( string medicationClass ) {
			var medicationClassId = GetMedicationClassId( medicationClass );
			if( medicationClassId == int.MinValue ) {
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Gets the medication class id from the medication class name (is case insensitive)
		/// </summary>
		private int GetMedicationClassId( string medicationClass ) {
			// int.MinValue is the "not found" result; DoesMedicationClassExist relies on it.
			var medicationClassId = int.MinValue;
			// A linear, case-insensitive scan; the first row whose name matches wins.
			foreach (MedicationDataSet.MedicationClassRow medicationClassRow in _medicationClasses.MedicationClass) {
				if( StringUtils.IsEqualIgnoreCase( medicationClass , medicationClassRow.MedicationClassName ) ) {
					medicationClassId = medicationClassRow.MedicationClassId;
					break;
				}
			}
			
			return medicationClassId;
		}

		private bool IsUnitOfMeasureValid(DataRow medicationRow) {
			var unitOfMeasure = medicationRow[UNIT_OF_MEASURE].ToString();
			// The unit list is fetched again for every row checked.
			var units = ListManager.Instance.SelectUnitOfMeasureList();
			if (!units.Contains(unitOfMeasure)) {
				var msg = String.Format("Medication ({0}) has an invalid Unit of Measure: {1}", medicationRow[TRADE_NAME], unitOfMeasure);
				_errors.Add(msg);
				return false;
			}

			return true;			
		}

		private bool DoesRowHaveRequiredData(DataRow medicationRow) {
			// Checks stop at the first missing field, so a row reports at most one missing-data
			// error.
			if (medicationRow.IsNull(TRADE_NAME)) {
				_errors.Add("There is a medication without required data: " + TRADE_NAME);
				return false;
			}
			if (medicationRow.IsNull(GENERIC_NAME)) {
				var msg = String.Format("Medication ({0}) does not have required data: {1}", medicationRow[TRADE_NAME], GENERIC_NAME);
				_errors.Add(msg);
				return false;
			}
			if (medicationRow.IsNull(DATA_EXPORT_NAME)) {
				var msg = String.Format("Medication ({0}) does not have required data: {1}", medicationRow[TRADE_NAME], DATA_EXPORT_NAME);
				_errors.Add(msg);
				return false;
			}
			if (medicationRow.IsNull(UNIT_OF_MEASURE)) {
				var msg = String.Format("Medication ({0}) does not have required data: {1}", medicationRow[TRADE_NAME], UNIT_OF_MEASURE);
				_errors.Add(msg);
				return false;
			}

			return true;
		}
		
		/// <summary> Returns the first key in the metaData dictionary </summary>
		private static string DetermineSheetName( IDictionary metaData ) {
			if( metaData.Count == 0 ) {
				return string.Empty;
			}

			var firstEntry = CollectionUtils.GetFirstEntryFromDictionary(metaData);
			var sheetName = (string)firstEntry.Key;
			return sheetName;
		}

		private void ValidateColumnsInMetaData() {
			var sheetColumns = _excelMetaData[_sheetName];
			
			// Only the first missing column is reported; Description is optional and is not
			// checked here.
			if( !sheetColumns.Contains( TRADE_NAME ) ) {
				_errors.Add( "Spreadsheet is missing column " + TRADE_NAME );
				return;
			}
			if (!sheetColumns.Contains(GENERIC_NAME)) {
				_errors.Add("Spreadsheet is missing column " + GENERIC_NAME);
				return;
			}
			if (!sheetColumns.Contains(DATA_EXPORT_NAME)) {
				_errors.Add("Spreadsheet is missing column " + DATA_EXPORT_NAME);
				return;
			}
			if (!sheetColumns.Contains(UNIT_OF_MEASURE)) {
				_errors.Add("Spreadsheet is missing column " + UNIT_OF_MEASURE);
				return;
			}
			if (!sheetColumns.Contains(MEDICATION_CLASS1)) {
				_errors.Add("Spreadsheet is missing column " + MEDICATION_CLASS1);
				return;
			}
			if (!sheetColumns.Contains(MEDICATION_CLASS2)) {
				_errors.Add("Spreadsheet is missing column " + MEDICATION_CLASS2);
				return;
			}
			if (!sheetColumns.Contains(MEDICATION_CLASS3)) {
				_errors.Add("Spreadsheet is missing column " + MEDICATION_CLASS3);
				return;
			}
		}

		/// <summary>  All fields in the spreadsheet should be of string data type. </summary>
		private void ValidateDataTypes( DataTable dataTable ) {
			var sheetColumns = _excelMetaData[_sheetName];
			// Every column in the sheet must be text, including Description and the class columns.
			// Errors accumulate here rather than stopping at the first one.
			foreach (var columnName in sheetColumns) {
				var dataColumn = dataTable.Columns[columnName];
				if( dataColumn.DataType != typeof (string) ) {
					var msg = string.Format("Column ({0}) was interpreted as {1} but should be Text.", columnName, dataColumn.DataType.Name);
					_errors.Add(msg);
				}
			}
		}

		private bool ValidateMedicationSystemVariableLengths(DataRow medicationRow) {
			var ok = true;
			// Limits are 80 characters for the names and 500 for Description; for example, an
			// 81-character trade name fails.
			if (!IsStringLengthValid(medicationRow, TRADE_NAME, 80)) {
				ok = false;
			}
			if (!IsStringLengthValid(medicationRow, GENERIC_NAME, 80)) {
				ok = false;
			}
			if (DoesSpreadsheetHaveDescriptionColumn && !IsStringLengthValid(medicationRow, DESCRIPTION, 500)) {
				ok = false;
			}
			if (!IsStringLengthValid(medicationRow, DATA_EXPORT_NAME, 80)) {
				ok = false;
			}
			return ok;
		}

		/// <summary>
		/// Checks if spreadsheet has description column (for backward compatibility as this is a recent addition)
		/// </summary>
		private bool DoesSpreadsheetHaveDescriptionColumn {
			get {
				var sheetColumns = _excelMetaData[_sheetName];
				return sheetColumns.Contains(DESCRIPTION);
			}
		}

		private bool IsStringLengthValid(DataRow medicationRow, string columnName, int maxLength) {
			var isNull = medicationRow.IsNull(columnName);
			// An empty cell always passes the length check.
			if (!isNull) {
				var s = medicationRow[columnName].ToString();
				if (s.Length > maxLength) {
					var tradeName = medicationRow[TRADE_NAME].ToString();
					var msg = String.Format( "{0} is too long (max length is {1}) for medication {2}", columnName, maxLength, tradeName);
					_errors.Add(msg);
					return false;
				}
			}
			return true;
		}
	}
}

/*
 * Writes a cross-tab data set to a temporary SPSS .sav file through the spssio32.dll wrappers and
 * returns it as a stream. Export opens the file, then AddSpssVariables defines every column and
 * commits the header before AddSpssData writes the cells row by row. The file is closed in a
 * finally block even when either step throws. Column attributes come from the base class cache, so
 * both passes see the same export name, type and field size for each column. Medication and
 * medication-group columns get no missing values or value labels.
 */
using System;
using System.Data;
using System.IO;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Utils;
using CymeVik.Core;
using CymeVik.Data.Xsd;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.DataSets.Export.Exporter {

	public class SpssExporter : StatPackageExporterBase {
		/// <summary>
		/// Upper bound on text size, used when a column has no field size of its own.
		/// </summary>
		private const int MaxTextLength = 255;
		/// <summary>
		/// Cap on the display column width set for text variables; the declared size itself can be
		/// larger.
		/// </summary>
		private const int MaxTextFieldWidth = 20;

		public FileStream Export(DataSetCrossTabData data) {
			int spssFileIndex;

			string tempSavFileName = FileUtils.GetTemporaryFileName(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory, "");
			// A non-OK code throws before the try, so no close is attempted on a handle that was
			// never opened.
			if (SpssDll.spssOpenWrite(tempSavFileName, out spssFileIndex) != SpssReturnCodeEnum.SPSS_OK) {
				throw new Exception("Could not open SPSS output file: " + tempSavFileName);
			}

			// Variables must be defined and the header committed before any case data is written,
			// hence this order.
			try {
				AddSpssVariables(data, spssFileIndex);
				AddSpssData(data, spssFileIndex);
			}
			finally {
				SpssDll.spssCloseWrite(spssFileIndex);
			}

			return FileUtils.MakeTemporary(tempSavFileName);
		}


		private void AddSpssData(DataSetCrossTabData data, int fileHandle){
			int numberOfColumns = data.MetaData.NumberOfColumns;
			
			// Values are read in sequence, one per column per row, so each branch below consumes
			// exactly one value even when it writes nothing, which keeps the columns aligned.
			while (data.HasAnotherRow()) {
				for (int colIndex = 0; colIndex < numberOfColumns; colIndex++) {
					string value = data.GetNextValue();
					double varHandle;
					SpssColumnAttributesValue columnAttributes = GetColumnAttributesValue(data, colIndex);

					// The variable handle is looked up for every cell by the export name defined
					// in AddSpssVariables.
					SpssDll.spssGetVarHandle(fileHandle, columnAttributes.ExportName, out varHandle);

					VariableType variableType = columnAttributes.VariableType;

					// numeric place holder
					if (variableType.HasNumericValue()) {
						if (String.IsNullOrEmpty(value)) {
							SpssDll.spssSetValueNumeric(fileHandle, varHandle, double.MinValue); // .NET nulls don't work in an spss numerical field, so instead were setting it to the system-missing value (-DBL_MAX)
						}
						else {
							SpssDll.spssSetValueNumeric(fileHandle, varHandle, DataTypeConvert.ToDouble(value));
						}
						continue;
					}

					// date
					if (variableType == VariableType.Date) {
						if (!String.IsNullOrEmpty(value)) { // don't set the value for an individual date if no date was specified
							double dateValue;
							// The parsed day, month and year go through spssConvertDate to get the
							// SPSS numeric date, which is then written as a numeric value.
							DateTime dataValue = DateUtils.Parse(value);
							SpssDll.spssConvertDate(dataValue.Day, dataValue.Month, dataValue.Year, out dateValue);
							SpssDll.spssSetValueNumeric(fileHandle, varHandle, dateValue);
						}	
						continue;
					}

					// text or memo
					if (variableType.IsTextDocumentOrMemo()) {
						// Values longer than the column's declared size are shortened with
						// GetShortString before writing; for example, with a field size of 10, a
						// 15-character value is passed through GetShortString with size 10.
						int size = GetFieldSizeForTextVariable(columnAttributes, MaxTextLength);
						if (value.Length > size) {
							value = StringUtils.GetShortString(size, value);
						}
						SpssDll.spssSetValueChar(fileHandle, varHandle, value);
						continue;
					}
					// if we're here then something weird was found
					throw new Exception("While adding data, found unexpected VariableType: " + variableType);
				}

				// done with each row
				SpssDll.spssCommitCaseRecord(fileHandle);
			}
		}

		private void AddSpssVariables(DataSetCrossTabData data, int fileHandle){
			int numberOfColumns = data.MetaData.NumberOfColumns;

			for (int colIndex = 0; colIndex < numberOfColumns; colIndex++) {
				SpssColumnAttributesValue columnAttributes = GetColumnAttributesValue(data, colIndex);

				string exportName = columnAttributes.ExportName;
				string displayName = columnAttributes.DisplayName;

				VariableType variableType = columnAttributes.VariableType; // handy

				// Numeric and calculated numeric columns both become numeric variables, but only
				// plain Numeric columns get missing values and their labels.
				if (variableType == VariableType.Numeric || variableType == VariableType.NumericCalculation) {
					SpssDll.spssSetVarName(fileHandle, exportName, 0); // numeric
					SpssDll.spssSetVarLabel(fileHandle, exportName, displayName);

					if (variableType == VariableType.Numeric) {
						DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[] missingValueRows = data.MetaData.GetMissingValueElements(columnAttributes.ColumnDefinition);
						SetNumericMissingValues(missingValueRows, columnAttributes, fileHandle);
						SetNumericMissingValueLabels(missingValueRows, columnAttributes, fileHandle);
					}
				}
				else if (variableType.IsCategorical() || variableType == VariableType.Checkbox) {
					SpssDll.spssSetVarName(fileHandle, exportName, 0); // numeric
					SpssDll.spssSetVarLabel(fileHandle, exportName, displayName);

					// Checkbox columns skip missing values but still get value labels, taken from
					// the shared checkbox pick list.
					if (variableType != VariableType.Checkbox) {
						SetPickListMissingValues(data.MetaData, columnAttributes, fileHandle);
					}

					SetAllPickListLabels(data.MetaData, columnAttributes, fileHandle);
				}
				else if (variableType.IsTextDocumentOrMemo()) {
					// A text variable is declared with its field size, or 255 when the column has
					// none, and its display width is capped at 20. For example, size 50 gives
					// width 20 and size 8 gives width 8.
					int size = GetFieldSizeForTextVariable(columnAttributes, MaxTextLength);
					SpssDll.spssSetVarName(fileHandle, exportName, size);
					SpssDll.spssSetVarLabel(fileHandle, exportName, displayName);
					SpssDll.spssSetVarColumnWidth(fileHandle, exportName, size < MaxTextFieldWidth ? size : MaxTextFieldWidth);
					SetNoCharacterMissingValues(columnAttributes, fileHandle);
				}
				else if (variableType == VariableType.Date) {
					SpssDll.spssSetVarName(fileHandle, exportName, 0); // numeric
					SpssDll.spssSetVarLabel(fileHandle, exportName, displayName);
					// Dates are numeric variables given the SPSS date format with 0 decimals and
					// width 11, for both writing and printing.
					SpssDll.spssSetVarWriteFormat(fileHandle, exportName, SpssFormatTypeCodeEnum.SPSS_FMT_DATE, 0, 11);
					SpssDll.spssSetVarPrintFormat(fileHandle, exportName, SpssFormatTypeCodeEnum.SPSS_FMT_DATE, 0, 11);
				}
				else {
					// if we're here then something weird was found
					throw new Exception("While adding variables, found unexpected VariableType: " + variableType);
				}
				SpssDll.spssSetVarLabel(fileHandle, exportName, columnAttributes.DisplayName);
			}
			// The header is committed once, after every column is defined and before AddSpssData
			// writes any case.
			SpssDll.spssCommitHeader(fileHandle);
		}

		private static void SetAllPickListLabels(DataSetExportMetaData metaData, SpssColumnAttributesValue columnAttributes, int fileHandle) {
			if (columnAttributes.EntityType == DataSetExportableEntityType.Medication || columnAttributes.EntityType == DataSetExportableEntityType.MedicationGroup) {
				return;
			}
			// Checkbox columns all share one pick list, while other categorical columns use their
			// own. Each element's numeric value gets its display name as a value label.
			DataRowView[] pickListView = ((columnAttributes.VariableType == VariableType.Checkbox)
										? metaData.PickListViewForCheckboxVariables
										: metaData.GetPickListViewForColumn(columnAttributes.ColumnDefinition));
			
			foreach (DataRowView row in pickListView) {
				double elementValue = (double) row["VariablePickListElementValue"];
				string displayName = (string) row["DisplayName"];
				SpssDll.spssSetVarNValueLabel(fileHandle, columnAttributes.ExportName, elementValue, displayName);
			}
		}

		private static void SetPickListMissingValues(DataSetExportMetaData metaData, SpssColumnAttributesValue columnAttributes, int fileHandle) {
			DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[] rows = metaData.GetMissingValueElements(columnAttributes.ColumnDefinition);
			int length = rows.Length;
			// Up to three missing values are taken from the first rows: with four rows the fourth
			// is ignored, and unused slots are sent as 0.
			double value1 = length > 0 ? (double) rows[0].VariablePickListElementValue : 0;
			double value2 = length > 1 ? (double) rows[1].VariablePickListElementValue : 0;
			double value3 = length > 2 ? (double) rows[2].VariablePickListElementValue : 0;
			// The format starts as enum value 1 or 0, depending on whether any row exists, and is
			// raised to the two- or three-value format for larger counts. For example, two rows
			// give SPSS_TWO_MISSVAL with the values from rows 0 and 1.
			SpssMissingValueFormatEnum formatEnum = (SpssMissingValueFormatEnum) (length > 0 ? 1 : 0);
			formatEnum = length > 1 ? SpssMissingValueFormatEnum.SPSS_TWO_MISSVAL : formatEnum;
			formatEnum = length > 2 ? SpssMissingValueFormatEnum.SPSS_THREE_MISSVAL : formatEnum;
			SpssDll.spssSetVarNMissingValues(fileHandle, columnAttributes.ExportName, formatEnum, value1, value2, value3);
		}

		private static void SetNumericMissingValues(DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[] missingValueRows, SpssColumnAttributesValue columnAttributes, int fileHandle) {
			if (columnAttributes.EntityType == DataSetExportableEntityType.Medication || columnAttributes.EntityType == DataSetExportableEntityType.MedicationGroup) {
				return;
			}
			int count = missingValueRows.Length;
			// Same scheme as SetPickListMissingValues, but each row contributes its
			// MissingValueBegin rather than a pick-list element value.
			double value1 = count > 0 ? (double) missingValueRows[0].MissingValueBegin : 0;
			double value2 = count > 1 ? (double) missingValueRows[1].MissingValueBegin : 0;
			double value3 = count > 2 ? (double) missingValueRows[2].MissingValueBegin : 0;
			SpssMissingValueFormatEnum formatEnum = (SpssMissingValueFormatEnum) (count > 0 ? 1 : 0);
			formatEnum = count > 1 ? SpssMissingValueFormatEnum.SPSS_TWO_MISSVAL : formatEnum;
			formatEnum = count > 2 ? SpssMissingValueFormatEnum.SPSS_THREE_MISSVAL : formatEnum;
			SpssDll.spssSetVarNMissingValues(fileHandle, columnAttributes.ExportName, formatEnum, value1, value2, value3);
		}

		private static void SetNoCharacterMissingValues(SpssColumnAttributesValue columnAttributes, int fileHandle) {
			if (columnAttributes.EntityType == DataSetExportableEntityType.Medication || columnAttributes.EntityType == DataSetExportableEntityType.MedicationGroup) {
				return;
			}
			// Text variables are declared with the no-missing-values format, leaving the three
			// string slots unused.
			SpssDll.spssSetVarCMissingValues(fileHandle, columnAttributes.ExportName, SpssMissingValueFormatEnum.SPSS_NO_MISSVAL, "", "", "");
		}

		private static void SetNumericMissingValueLabels(DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[] elementRows, SpssColumnAttributesValue columnAttributes, int fileHandle) {
			if (columnAttributes.EntityType == DataSetExportableEntityType.Medication || columnAttributes.EntityType == DataSetExportableEntityType.MedicationGroup) {
				return;
			}
			// set value labels
			foreach (DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow elementRow in elementRows) {
				// Each missing value is labeled at its MissingValueBegin, the same number that
				// SetNumericMissingValues registers as missing.
				double elementValue = (double) elementRow.MissingValueBegin;
				string displayName = elementRow.DisplayName;

				SpssDll.spssSetVarNValueLabel(fileHandle, columnAttributes.ExportName, elementValue, displayName);
			}
		}
	}
}

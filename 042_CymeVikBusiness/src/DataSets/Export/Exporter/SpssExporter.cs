/*
 * Writes a cross-tab data set to an SPSS data file through the SpssDll I/O calls. Export opens a
 * temporary output file and defines every variable: name, label, formats, missing values and value
 * labels. It then commits the header and writes each row as a case. The write handle is closed in
 * a finally block, and the file is returned through FileUtils.MakeTemporary. Variables are defined
 * before any case is written, and both passes address variables by export name, so each column's
 * export name must be unique.
 */
using System;
using System.Data;
using System.IO;
using CymeVik.Business.DataSets.Export;
using CymeVik.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Xsd;


namespace CymeVik.Business.DataSets.Export.Exporter
{
	public class SpssExporter : StatPackageExporterBase
	{
		private const int MaxTextLength = 255;
		private const int MaxTextFieldWidth = 20;

		#region IStatPackageExporter Members

		public FileStream Export(DataSetCrossTabData data)
		{
			int fileHandle;

			string outputFile = FileUtils.GetTemporaryFileName();
			// A non-zero return code from the library means the file could not be opened; the
			// exception reports its path.
			if (SpssDll.spssOpenWrite(outputFile, out fileHandle) != 0)
			{
				throw new Exception("Could not open SPSS output file: " + outputFile);
			}

			try
			{
				AddSpssVariables(data, fileHandle);
				AddSpssData(data, fileHandle);
			}
			finally
			{
				// Closing in finally releases the handle even when defining variables or writing
				// data throws.
				SpssDll.spssCloseWrite(fileHandle);
			}

			return FileUtils.MakeTemporary(outputFile);
		}
		#endregion

		private void AddSpssData(DataSetCrossTabData data, int fileHandle)
		{
			int columnCount = data.MetaData.NumberOfColumns;

			while (data.HasAnotherRow())
			{
				for (int i = 0; i < columnCount; i++)
				{
					string value = data.GetNextValue();
					double varHandle;
					// Column attributes and the variable handle are looked up again for every
					// cell, so lookups cost columns times rows.
					SpssColumnAttributesValue columnAttributes = GetColumnAttributesValue(data, i);
					SpssDll.spssGetVarHandle(fileHandle, columnAttributes.ExportName, out varHandle);

					VariableType variableType = columnAttributes.VariableType;

					if (variableType.HasNumericValue())
					{
						// An empty numeric value is written as the system-missing value (-DBL_MAX) rather
						// than converted, because converting an empty string to double would fail.
						if (StringUtils.IsEmpty(value))
						{
							SpssDll.spssSetValueNumeric(fileHandle, varHandle, double.MinValue);
						}
						else
						{
							SpssDll.spssSetValueNumeric(fileHandle, varHandle, DataTypeConvert.ToDouble(value));
						}
					}
					else if (variableType == VariableType.DATE)
					{
						// An empty date is skipped, so no value is set for that cell in the case.
						if (!StringUtils.IsEmpty(value))
						{
							double spssDate;

							DateTime dateTime = DateUtils.Parse(value);
							// Only day, month and year are converted, so any time of day in the
							// value is dropped.
							SpssDll.spssConvertDate(dateTime.Day, dateTime.Month, dateTime.Year, out spssDate);
							SpssDll.spssSetValueNumeric(fileHandle, varHandle, spssDate);
						}
					}
					else if (variableType.IsTextDocumentOrMemo())
					{
						// The same limit used when the variable was declared is applied here, so a
						// longer value is passed to GetShortString with that length before it is
						// written.
						int fieldLength = GetFieldSizeForTextVariable(columnAttributes, MaxTextLength);

						if (value.Length > fieldLength)
						{
							value = StringUtils.GetShortString(fieldLength, value);
						}

						SpssDll.spssSetValueChar(fileHandle, varHandle, value);
					}
					else
					{
						throw new Exception("While adding data, found unexpected VariableType: " + variableType);
					}
				}
				// The case is committed only after every column of the row has been set.
				SpssDll.spssCommitCaseRecord(fileHandle);
			}
		}

		private void AddSpssVariables(DataSetCrossTabData data, int fileHandle)
		{
			int columnCount = data.MetaData.NumberOfColumns;

			for (int i = 0; i < columnCount; i++)
			{
				SpssColumnAttributesValue columnAttributes = GetColumnAttributesValue(data, i);
				string columnDataExportName = columnAttributes.ExportName;
				string displayValue = columnAttributes.DisplayName;
				VariableType variableType = columnAttributes.VariableType;

				// varType 0 declares a numeric variable. Only plain NUMERIC columns get missing
				// values and their labels; NUMERIC_CALCULATION columns get neither.
				if (variableType == VariableType.NUMERIC ||
					variableType == VariableType.NUMERIC_CALCULATION)
				{
					SpssDll.spssSetVarName(fileHandle, columnDataExportName, 0);
					SpssDll.spssSetVarLabel(fileHandle, columnDataExportName, displayValue);

					if (variableType == VariableType.NUMERIC)
					{
						DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[] missingValueRows =
							data.MetaData.GetMissingValueElements(columnAttributes.ColumnDefinition);

						SetNumericMissingValues(missingValueRows, columnAttributes, fileHandle);
						SetNumericMissingValueLabels(missingValueRows, columnAttributes, fileHandle);
					}
				}
				else if (variableType.IsCategorical() || variableType == VariableType.CHECKBOX)
				{
					SpssDll.spssSetVarName(fileHandle, columnDataExportName, 0);
					SpssDll.spssSetVarLabel(fileHandle, columnDataExportName, displayValue);

					// Checkbox columns get value labels from the shared checkbox pick list but no
					// missing values.
					if (variableType != VariableType.CHECKBOX)
					{
						SetPickListMissingValues(data.MetaData, columnAttributes, fileHandle);
					}
					SetAllPickListLabels(data.MetaData, columnAttributes, fileHandle);
				}
				else if (variableType.IsTextDocumentOrMemo())
				{
					int fieldLength = GetFieldSizeForTextVariable(columnAttributes, MaxTextLength);

					// A text variable is declared as a string of fieldLength. Its display width is
					// capped at MaxTextFieldWidth, so a width of 255 shows as 20 and a width of 8
					// stays 8.
					SpssDll.spssSetVarName(fileHandle, columnDataExportName, fieldLength);
					SpssDll.spssSetVarLabel(fileHandle, columnDataExportName, displayValue);
					SpssDll.spssSetVarColumnWidth(fileHandle, columnDataExportName,
											  fieldLength < MaxTextFieldWidth ? fieldLength : MaxTextFieldWidth);
					SetNoCharacterMissingValues(columnAttributes, fileHandle);
				}
				else if (variableType == VariableType.DATE)
				{
					SpssDll.spssSetVarName(fileHandle, columnDataExportName, 0);
					SpssDll.spssSetVarLabel(fileHandle, columnDataExportName, displayValue);
					// DATE format with width 11 and no decimals, which fits the dd-mmm-yyyy form.
					SpssDll.spssSetVarWriteFormat(fileHandle, columnDataExportName, SpssFormatTypeCodeEnum.SPSS_FMT_DATE, 0, 11);
					SpssDll.spssSetVarPrintFormat(fileHandle, columnDataExportName, SpssFormatTypeCodeEnum.SPSS_FMT_DATE, 0, 11);
				}
				else
				{
					throw new Exception("While adding variables, found unexpected VariableType: " + variableType);
				}
				SpssDll.spssSetVarLabel(fileHandle, columnDataExportName, columnAttributes.DisplayName);
			}
			// The header is committed once, after all variables are defined; cases can only be
			// written after this.
			SpssDll.spssCommitHeader(fileHandle);
		}

		private static void SetAllPickListLabels(DataSetExportMetaData metaData, SpssColumnAttributesValue columnAttributes, int fileHandle)
		{
			// Chart and subject group properties get no value labels; the other missing-value
			// helpers below exit early for the same two entity types.
			if (columnAttributes.EntityType == DataSetExportableEntityType.ChartProperty ||
				columnAttributes.EntityType == DataSetExportableEntityType.SubjectGroupProperty)
			{
				return;
			}

			DataRowView[] pickList = (columnAttributes.VariableType == VariableType.CHECKBOX) ?
								metaData.PickListViewForCheckboxVariables :
								metaData.GetPickListViewForColumn(columnAttributes.ColumnDefinition);

			foreach (DataRowView pickListView in pickList)
			{
				// The column holds a boxed decimal, so it is unboxed to decimal first; unboxing it
				// straight to double would throw InvalidCastException.
				double pickListValue = (Double)(decimal)pickListView["VariablePickListElementValue"];
				string pickListDisplayValue = (string)pickListView["DisplayName"];

				SpssDll.spssSetVarNValueLabel(fileHandle,
												  columnAttributes.ExportName,
												  pickListValue,
												  pickListDisplayValue);
			}
		}

		private static void SetPickListMissingValues(DataSetExportMetaData metaData, SpssColumnAttributesValue columnAttributes, int fileHandle)
		{
			DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[] pickListMissingValueRows =
				metaData.GetMissingValueElements(columnAttributes.ColumnDefinition);

			int pickListMissingValueCount = pickListMissingValueRows.Length;

			// At most three missing values are passed and unused slots are 0. With five rows, only
			// the first three values are sent, with SPSS_THREE_MISSVAL.
			double pickListMissingValue1 = pickListMissingValueCount > 0 ? (double)pickListMissingValueRows[0].VariablePickListElementValue : 0;
			double pickListMissingValue2 = pickListMissingValueCount > 1 ? (double)pickListMissingValueRows[1].VariablePickListElementValue : 0;
			double pickListMissingValue3 = pickListMissingValueCount > 2 ? (double)pickListMissingValueRows[2].VariablePickListElementValue : 0;

			// A count of 0 casts to code 0 (no missing values) and a count of 1 casts to code 1
			// (one missing value); the next two lines raise the code for two or more.
			SpssMissingValueFormatEnum missingValueFormat = (SpssMissingValueFormatEnum)(pickListMissingValueCount > 0 ? 1 : 0);
			missingValueFormat = pickListMissingValueCount > 1 ? SpssMissingValueFormatEnum.SPSS_TWO_MISSVAL : missingValueFormat;
			missingValueFormat = pickListMissingValueCount > 2 ? SpssMissingValueFormatEnum.SPSS_THREE_MISSVAL : missingValueFormat;

			SpssDll.spssSetVarNMissingValues(fileHandle,
											 columnAttributes.ExportName,
											 missingValueFormat,
											 pickListMissingValue1,
											 pickListMissingValue2,
											 pickListMissingValue3);
		}

		private static void SetNumericMissingValues(DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[] missingValueRows, SpssColumnAttributesValue columnAttributes, int fileHandle)
		{
			if (columnAttributes.EntityType == DataSetExportableEntityType.ChartProperty ||
				columnAttributes.EntityType == DataSetExportableEntityType.SubjectGroupProperty)
			{
				return;
			}

			int missingValueCount = missingValueRows.Length;

			// Only each row's MissingValueBegin is used, as a single discrete missing value.
			double missingValue1 = missingValueCount > 0 ? (double)missingValueRows[0].MissingValueBegin : 0;
			double missingValue2 = missingValueCount > 1 ? (double)missingValueRows[1].MissingValueBegin : 0;
			double missingValue3 = missingValueCount > 2 ? (double)missingValueRows[2].MissingValueBegin : 0;

			SpssMissingValueFormatEnum missingValueFormat = (SpssMissingValueFormatEnum)(missingValueCount > 0 ? 1 : 0);
			missingValueFormat = missingValueCount > 1 ? SpssMissingValueFormatEnum.SPSS_TWO_MISSVAL : missingValueFormat;
			missingValueFormat = missingValueCount > 2 ? SpssMissingValueFormatEnum.SPSS_THREE_MISSVAL : missingValueFormat;

			SpssDll.spssSetVarNMissingValues(fileHandle,
											 columnAttributes.ExportName,
											 missingValueFormat,
											 missingValue1,
											 missingValue2,
											 missingValue3);
		}

		private static void SetNoCharacterMissingValues(SpssColumnAttributesValue columnAttributes, int fileHandle)
		{
			if (columnAttributes.EntityType == DataSetExportableEntityType.ChartProperty ||
				columnAttributes.EntityType == DataSetExportableEntityType.SubjectGroupProperty)
			{
				return;
			}

			// String variables are explicitly given no missing values.
			SpssDll.spssSetVarCMissingValues(fileHandle,
											 columnAttributes.ExportName,
											 SpssMissingValueFormatEnum.SPSS_NO_MISSVAL,
											 "",
											 "",
											 "");
		}


		private static void SetNumericMissingValueLabels(DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow[] elementRows, SpssColumnAttributesValue columnAttributes, int fileHandle)
		{
			if (columnAttributes.EntityType == DataSetExportableEntityType.ChartProperty ||
				columnAttributes.EntityType == DataSetExportableEntityType.SubjectGroupProperty)
			{
				return;
			}

			// Every missing-value row gets a label, including rows beyond the three registered as
			// missing values.
			foreach (DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueRow elementSetElementsRow in elementRows)
			{
				double missingValue = (double)elementSetElementsRow.MissingValueBegin;
				string missingValueDisplayName = elementSetElementsRow.DisplayName;

				SpssDll.spssSetVarNValueLabel(fileHandle,
												  columnAttributes.ExportName,
												  missingValue,
												  missingValueDisplayName);
			}
		}
	}
}

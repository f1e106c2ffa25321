/*
 * Writes a DataSetCrossTabData to a temporary Excel8 (Excel 97-2003) workbook with
 * SpreadsheetGear. Export writes the column names into row 0, then streams the data values row by
 * row. It then formats the date columns, autofits all columns, and saves to a temporary file
 * stream that it returns. Values are read in order through HasAnotherRow and GetNextValue, so each
 * row must supply exactly NumberOfColumns values in column order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.Data;
using CymeVik.Common.Core.Utils;
using SpreadsheetGear;

namespace CymeVik.Business.DataSets.Export.Exporter
{
	public sealed class ExcelExporter
	{
		private readonly DataSetCrossTabData _data;
		private readonly bool _showTextForCategoricalVariables;

		public ExcelExporter(DataSetCrossTabData data)
		{
			_data = data;
			_showTextForCategoricalVariables = data.MetaData.ExportOptions.ShowTextForCategoricalVariables;
		}

		public FileStream Export()
		{
			IWorkbook workbookSet = Factory.GetWorkbook();
			IWorksheet worksheet = workbookSet.Worksheets[0];
			// The advanced IValues interface is used to write cells directly by zero-based row and
			// column index.
			SpreadsheetGear.Advanced.Cells.IValues theWorksheetAsValues = (SpreadsheetGear.Advanced.Cells.IValues)worksheet;

			AddHeaderRow(theWorksheetAsValues);
			AddData(theWorksheetAsValues);

			FormatDateColumns(worksheet);
			worksheet.Cells.Columns.AutoFit();

			FileStream stream = FileUtils.GetTemporaryFileStream();

			workbookSet.SaveToStream(stream, FileFormat.Excel8);

			return stream;
		}

		private void AddData(SpreadsheetGear.Advanced.Cells.IValues values)
		{
			int columnCount = _data.MetaData.NumberOfColumns;
			List<ExportColumnDefinition> metaDataColumns = _data.MetaData.Columns;
			// Data starts at row 1 because AddHeaderRow fills row 0.
			int rowPointer = 1;

			while (_data.HasAnotherRow())
			{
				// GetNextValue is called once per column even for empty cells, which keeps the
				// shared cursor aligned with the columns.
				for (int i = 0; i < columnCount; i++)
				{
					string value = _data.GetNextValue();
					SetValue(rowPointer, i, metaDataColumns[i], values, value);
				}

				rowPointer++;
			}
		}

		private void AddHeaderRow(SpreadsheetGear.Advanced.Cells.IValues values)
		{
			int columnCount = _data.MetaData.NumberOfColumns;
			List<ExportColumnDefinition> metaDataColumns = _data.MetaData.Columns;
			for (int i = 0; i < columnCount; i++)
			{
				string value = metaDataColumns[i].ColumnName;
				values.SetText(0, i, value);
			}
		}

		private void FormatDateColumns(IWorksheet worksheet)
		{
			List<ExportColumnDefinition> metaData = _data.MetaData.Columns;
			for (int i = 0; i < _data.MetaData.NumberOfColumns; i++)
			{
				if (metaData[i].VariableType == VariableType.DATE)
				{
					ExcelUtils.FormatColumnAsDate(worksheet, i);
				}
			}
		}

		private void SetValue(int rowIndex, int columnIndex, ExportColumnDefinition columnDefinition, SpreadsheetGear.Advanced.Cells.IValues values, string value)
		{
			// Null or empty values leave the cell blank.
			if (string.IsNullOrEmpty(value)) return;

			VariableType variableType = columnDefinition.VariableType;

			// Categorical and checkbox values are written either as text or as numbers.
			// double.Parse uses the current culture and throws on non-numeric text.
			if (variableType.IsCategorical() || variableType == VariableType.CHECKBOX)
			{
				if (_showTextForCategoricalVariables)
				{
					values.SetText(rowIndex, columnIndex, value);
				}
				else
				{
					values.SetNumber(rowIndex, columnIndex, double.Parse(value));
				}
			}
			else if (variableType == VariableType.NUMERIC || variableType == VariableType.NUMERIC_CALCULATION)
			{
				values.SetNumber(rowIndex, columnIndex, double.Parse(value));
			}
			else if (variableType == VariableType.DATE)
			{
				// The date is stored as an integer Excel serial number; FormatDateColumns later
				// applies a date format so it displays as a date.
				DateTime date = DateTime.Parse(value);
				int integerExcelDate = ExcelUtils.ExcelNumericDateFromDateTime(date);
				values.SetNumber(rowIndex, columnIndex, integerExcelDate);
			}
			else if (variableType.IsTextDocumentOrMemo())
			{
				values.SetText(rowIndex, columnIndex, value);
			}
			else
			{
				// An unhandled variable type aborts the whole export.
				throw new Exception("Unexpected variable type: " + variableType);
			}
		}
	}
}

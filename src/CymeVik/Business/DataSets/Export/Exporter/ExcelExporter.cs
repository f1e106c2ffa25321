/*
 * Builds an Excel workbook from a dataset with SpreadsheetGear and saves it to a temporary file.
 * Export fills the first worksheet through its IValues interface: column names go in row 0, then
 * each data row from row 1, reading values in order from DataSetCrossTabData. Each cell is typed
 * from its column's VariableType. Date columns are stored as numbers and then given a date format,
 * after which the columns are auto-fitted and the workbook is saved in Open XML format.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SpreadsheetGear;
using SpreadsheetGear.Advanced.Cells;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Core.Data;

namespace CymeVik.Business.DataSets.Export.Exporter
{
    public sealed class ExcelExporter
    {
        private readonly DataSetCrossTabData _data;
        private readonly bool _showValueForCategoricalVariables;

        public ExcelExporter(DataSetCrossTabData data)
        {
            _data = data;
            // Read once, so every cell of a categorical column is written the same way.
            _showValueForCategoricalVariables = data.MetaData.ExportOptions.ShowCategoricalVariableValue;
        }

        public FileStream Export()
        {
            IWorkbook workbook = Factory.GetWorkbook();
            IWorksheet worksheet = workbook.Worksheets[0];
            var values = (IValues)worksheet;

            AddHeaderRow(values);
            AddData(values);
            FormatDateColumns(worksheet);

            // AutoFit runs after all values are placed, so the widths reflect the data.
            worksheet.Cells.Columns.AutoFit();
            var outputStream = FileUtils.GetTemporaryFileStream(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            workbook.SaveToStream(outputStream, FileFormat.OpenXMLWorkbook);

            return outputStream;
        }

        private void AddData(IValues values)
        {
            int numberOfColumns = _data.MetaData.NumberOfColumns;
            List<ExportColumnDefinition> columnDefinitions = _data.MetaData.Columns;

            // Row 0 holds the header, so data starts at row 1.
            int row = 1;
            while (_data.HasAnotherRow())
            {
                // Exactly NumberOfColumns values are consumed per row, and each is matched to
                // columnDefinitions by index.
                for (int columnIndex = 0; columnIndex < numberOfColumns; columnIndex++)
                {
                    string value = _data.GetNextValue();
                    ExportColumnDefinition columnDefinition = columnDefinitions[columnIndex];
                    SetValue(row, columnIndex, columnDefinition, values, value);
                }

                row++;
            }
        }

        private void AddHeaderRow(IValues values)
        {
            int numberOfColumns = _data.MetaData.NumberOfColumns;
            List<ExportColumnDefinition> columnDefinitions = _data.MetaData.Columns;
            for (int columnIndex = 0; columnIndex < numberOfColumns; columnIndex++)
            {
                // The header always uses ColumnName, unlike the CSV writer, which picks between
                // ExportName and DisplayName.
                string value = columnDefinitions[columnIndex].ColumnName;
                values.SetText(0, columnIndex, value);
            }
        }

        private void FormatDateColumns(IWorksheet worksheet)
        {
            List<ExportColumnDefinition> columnDefinitions = _data.MetaData.Columns;

            int numberOfColumns = _data.MetaData.NumberOfColumns;
            for (int columnIndex = 0; columnIndex < numberOfColumns; columnIndex++)
            {
                var variableType = columnDefinitions[columnIndex].VariableType;
                if (variableType == VariableType.Date)
                {
                    ExcelUtils.FormatColumnAsDate(worksheet, columnIndex);
                }
            }
        }

        /// <summary>
        /// Null or empty values leave the cell blank. Categorical and checkbox values become
        /// numbers when ShowCategoricalVariableValue is set and text otherwise. Numeric types are
        /// parsed with double.Parse, so a non-numeric string throws.
        /// </summary>
        private void SetValue(int rowIndex, int columnIndex, ExportColumnDefinition columnDefinition, IValues values, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            VariableType variableType = columnDefinition.VariableType;
            if (variableType.IsCategorical() || (variableType == VariableType.Checkbox))
            {
                if (_showValueForCategoricalVariables)
                {
                    values.SetNumber(rowIndex, columnIndex, double.Parse(value));
                }
                else
                {
                    values.SetText(rowIndex, columnIndex, value);
                }
            }
            else if ((variableType == VariableType.Numeric) || (variableType == VariableType.NumericCalculation))
            {
                values.SetNumber(rowIndex, columnIndex, double.Parse(value));
            }
            else if (variableType == VariableType.Date)
            {
                // The date string is parsed and turned into the integer from
                // ExcelUtils.ExcelNumericDateFromDate; FormatDateColumns later gives such columns
                // a date format.
                int excelDate = ExcelUtils.ExcelNumericDateFromDate(DateTime.Parse(value));
                values.SetNumber(rowIndex, columnIndex, excelDate);
            }
            else if (variableType.IsTextDocumentOrMemo())
            {
                values.SetText(rowIndex, columnIndex, value);
            }
            else
            {
                throw new Exception("Unexpected variable type: " + variableType);
            }
        }
    }
}

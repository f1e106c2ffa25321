/*
 * Builds the empty import template and reads typed values from imported rows. CreateBlankWorkbook
 * adds a workbook with three sheets, Variables, Intervals and Triggers, each holding only a header
 * row. Those header texts are the column names that importers look up. GetValue is a DataRow
 * extension that importers such as the interval importer use to read a column by that header name
 * and convert its text to the requested type.
 */
using System;
using System.Data;
using SpreadsheetGear;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Intervals;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.IntervalsNS;
using CymeVik.Core.Data;
using TypeConvert = CymeVik.Common.Core.TypeConvert;

namespace CymeVik.Business.ImportExport.DataDictionary
{
    public static class DataDictionaryUtils
    {
        /// <summary>
        /// Each sheet gets only row 0. Its header names must stay in step with the names importers
        /// pass to GetValue, or those columns read as missing and fall back to defaults.
        /// </summary>
        public static IWorkbook CreateBlankWorkbook()
        {
            var workbook = Factory.GetWorkbookSet().Workbooks.Add();

            var variablesSheet = workbook.Worksheets.Add();

            ConfigureVariablesSheet(variablesSheet);

            var intervalsSheet = workbook.Worksheets.Add();

            CreateIntervalsSheet(intervalsSheet);

            var triggersSheet = workbook.Worksheets.Add();

            CreateTriggersSheet(triggersSheet);

            return workbook;
        }

        private static void CreateTriggersSheet(IWorksheet worksheet)
        {
            worksheet.Name = "Triggers";
            int columnIndex;
            var rowIndex = 0;
            // Headers are placed by assigning and advancing columnIndex inside each indexer, so
            // the six headers land in columns 0 to 5. The last line uses columnIndex + 1 without
            // storing it.
            worksheet.Cells[rowIndex, columnIndex = 0].Value = "Variable Group Name";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Action";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Code of Variable to Be Effected";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Code of Variable to check by";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Condition";
            worksheet.Cells[rowIndex, columnIndex + 1].Value = "Condition Value";
        }

        private static void CreateIntervalsSheet(IWorksheet worksheet)
        {
            worksheet.Name = "Intervals";
            int columnIndex;
            var rowIndex = 0;
            // Ten headers in columns 0 to 9, including the three target-range columns that the
            // interval export does not write.
            worksheet.Cells[rowIndex, columnIndex = 0].Value = "Interval Name";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Baseline";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Active";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Fixed";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Target Length";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Target Time Unit";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Before Target Range";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "After Target Range";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Before/After Target Range Units";
            worksheet.Cells[rowIndex, columnIndex + 1].Value = "Variable Groups";


        }


        private static void ConfigureVariablesSheet(IWorksheet worksheet)
        {
            worksheet.Name = "Variables";
            var rowIndex = 0;
            int columnIndex;
            // Twenty headers in columns 0 to 19, placed with the same advancing columnIndex
            // pattern as the other sheets.
            worksheet.Cells[rowIndex, columnIndex = 0].Value = "Variable Group Name";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Variable Name";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Variable Group Description";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Category";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Type";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Code";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Data Entry Prompt";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Variable Description";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Min Value";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Max Value";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Default Value";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Length";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Required";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Active";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "IndentLevel";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "PromptWidth";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "AnswerWidth";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Exportable";
            worksheet.Cells[rowIndex, columnIndex = columnIndex + 1].Value = "Pick Lists  (Value, Missing, Name)";
            worksheet.Cells[rowIndex, columnIndex + 1].Value = "Missing Values (Begin, End, Name)";
        }

        /// <summary>
        /// A missing column or an empty or null cell returns defaultValue. Values are trimmed
        /// before conversion.
        /// </summary>
        public static T GetValue<T>(this DataRow row, string columnName, T defaultValue = default(T))
        {
            // Checking the column first lets a sheet that lacks an optional column still be read,
            // yielding defaultValue.
            if (!row.Table.Columns.Contains(columnName))
            {
                return defaultValue;
            }
            var val = row[columnName];
            // The empty check runs before trimming, so a cell of only spaces is not treated as
            // empty. A string request then returns an empty string rather than defaultValue.
            if (val == DBNull.Value || (string)val == "")
            {
                return defaultValue;
            }
            val = val.ToString().Trim();
            if (typeof(T) == typeof(string))
            {
                return (T)val;
            }
            // int and int? are handed to TypeConvert.ChangeType with the trimmed text.
            if (typeof(T) == typeof(int) || typeof(T) == typeof(int?))
            {
                return TypeConvert.ChangeType<T>(val);
            }
            if (typeof(T) == typeof(bool))
            {
                return (T)(object)ImportExportUtils.GetBooleanFromText((string)val, false);
            }
            // From here the text is normalised for enum matching: spaces and commas are removed
            // and letters are lowercased. For example, "Yes, Can Be Null" becomes "yescanbenull"
            // and matches RequiredType.YesCanBeNull.
            var strippedString = val.ToString();
            strippedString = strippedString.Replace(" ", "").Replace(",", "").ToLower();
            // Only the nullable IntervalTimeUnit is handled here. The stripped text, e.g. "week"
            // from " Week ", is passed to ChangeType.
            if (typeof(T) == typeof(IntervalTimeUnit?))
            {
                return TypeConvert.ChangeType<T>(strippedString);
            }
            if (typeof(T) == typeof(RequiredType))
            {
                switch (strippedString)
                {
                    case "no":
                        return (T)(object)RequiredType.No;
                    case "yescanbenull":
                        return (T)(object)RequiredType.YesCanBeNull;
                    case "yescannotbenull":
                        return (T)(object)RequiredType.YesCannotBeNull;
                    default:    
                        // Any text outside the three accepted spellings throws rather than falling
                        // back to defaultValue.
                        throw new Exception("Invalid Required Type Type: " + val);
                }
            }
            if (typeof(T) == typeof(VariableGroupCategory))
            {
                switch (strippedString)
                {
                    case "project":
                        return (T)(object)VariableGroupCategory.Project;
                    case "encounter":
                        return (T)(object)VariableGroupCategory.Encounter;
                    default:
                        // Only "project" and "encounter" are accepted; anything else throws.
                        throw new Exception("Invalid Variable Category Type: " + val);
                }
            }
            // Reached for every other T, including bool?, a non-nullable IntervalTimeUnit or
            // double, so callers must request one of the types handled above.
            throw new Exception("Invalid Type: " + typeof(T));
        }


    }

}

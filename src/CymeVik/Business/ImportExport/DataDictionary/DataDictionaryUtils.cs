/*
 * Supplies the blank template workbook for data dictionary import and the cell reader used when
 * importing one. CreateBlankWorkbook adds Variables, Intervals and Triggers sheets, each with
 * header text in row 0. Importers find columns by that text; IntervalDataDictionaryImporter reads
 * the Intervals sheet through GetValue using the same names, such as "Interval Name" and "Variable
 * Groups". GetValue turns a cell from a DataTable row into the requested type, falling back to a
 * default for absent columns and blank cells.
 */
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

namespace CymeVik.Business.ImportExport.DataDictionary
{
    public static class DataDictionaryUtils
    {
        public static SpreadsheetGear.IWorkbook CreateBlankWorkbook()
        {
            var workbook = SpreadsheetGear.Factory.GetWorkbookSet().Workbooks.Add();

            ConfigureVariablesSheet(workbook.Worksheets.Add());
            CreateIntervalsSheet(workbook.Worksheets.Add());
            CreateTriggersSheet(workbook.Worksheets.Add());

            return workbook;
        }

        /// <summary>
        /// Each header call advances hCol, so the six Triggers headers fill columns 0 to 5. The
        /// last call skips the increment because no column follows it.
        /// </summary>
        private static void CreateTriggersSheet(SpreadsheetGear.IWorksheet worksheet)
        {
            worksheet.Name = "Triggers";
            var hCol = 0;
            worksheet.Cells[0, hCol++].Value = "Variable Group Name";
            worksheet.Cells[0, hCol++].Value = "Action";
            worksheet.Cells[0, hCol++].Value = "Code of Variable to Be Effected";
            worksheet.Cells[0, hCol++].Value = "Code of Variable to check by";
            worksheet.Cells[0, hCol++].Value = "Condition";
            worksheet.Cells[0, hCol].Value = "Condition Value";
        }

        /// <summary>
        /// Header text here must match the column names CreateInterval looks up, including the
        /// slash in "Before/After Target Range Units". If one is renamed, that field reads as
        /// missing on import.
        /// </summary>
        private static void CreateIntervalsSheet(SpreadsheetGear.IWorksheet worksheet)
        {
            worksheet.Name = "Intervals";
            var hCol = 0;
            worksheet.Cells[0, hCol++].Value = "Interval Name";
            worksheet.Cells[0, hCol++].Value = "Baseline";
            worksheet.Cells[0, hCol++].Value = "Active";
            worksheet.Cells[0, hCol++].Value = "Fixed";
            worksheet.Cells[0, hCol++].Value = "Target Length";
            worksheet.Cells[0, hCol++].Value = "Target Time Unit";
            worksheet.Cells[0, hCol++].Value = "Before Target Range";
            worksheet.Cells[0, hCol++].Value = "After Target Range";
            worksheet.Cells[0, hCol++].Value = "Before/After Target Range Units";
            worksheet.Cells[0, hCol].Value = "Variable Groups";
        }

        /// <summary>
        /// Twenty headers fill columns 0 to 19, and the titles of the last two give the order of
        /// the parts in their cells.
        /// </summary>
        private static void ConfigureVariablesSheet(SpreadsheetGear.IWorksheet worksheet)
        {
            worksheet.Name = "Variables";
            var hCol = 0;

            worksheet.Cells[0, hCol++].Value = "Variable Group Name";
            worksheet.Cells[0, hCol++].Value = "Variable Name";
            worksheet.Cells[0, hCol++].Value = "Variable Group Description";
            worksheet.Cells[0, hCol++].Value = "Category";
            worksheet.Cells[0, hCol++].Value = "Type";
            worksheet.Cells[0, hCol++].Value = "Code";
            worksheet.Cells[0, hCol++].Value = "Data Entry Prompt";
            worksheet.Cells[0, hCol++].Value = "Variable Description";
            worksheet.Cells[0, hCol++].Value = "Min Value";
            worksheet.Cells[0, hCol++].Value = "Max Value";
            worksheet.Cells[0, hCol++].Value = "Default Value";
            worksheet.Cells[0, hCol++].Value = "Length";
            worksheet.Cells[0, hCol++].Value = "Required";
            worksheet.Cells[0, hCol++].Value = "Active";
            worksheet.Cells[0, hCol++].Value = "IndentLevel";
            worksheet.Cells[0, hCol++].Value = "PromptWidth";
            worksheet.Cells[0, hCol++].Value = "AnswerWidth";
            worksheet.Cells[0, hCol++].Value = "Exportable";
            worksheet.Cells[0, hCol++].Value = "Pick Lists  (Value, Missing, Name)";
            worksheet.Cells[0, hCol].Value = "Missing Values (Begin, End, Name)";
        }

        /// <summary>
        ///     There's a lot of defensive programming in this method as it was added to support user-entered excel files.
        /// </summary>
        public static T GetValue<T>(System.Data.DataRow row, string columnName, T defaultValue = default(T))
        {
            // A missing column is not an error: the caller's default comes back, which is how
            // optional columns are handled.
            if (!row.Table.Columns.Contains(columnName))
                return defaultValue;

            var valueAsObject = row[columnName];
            if (valueAsObject == System.DBNull.Value || ((string)valueAsObject) == "")
            {
                return defaultValue;
            }

            // Strings come back trimmed but otherwise as typed. Only the enum branches below also
            // strip spaces and commas and lower-case the text.
            valueAsObject = valueAsObject.ToString().Trim();

            if (typeof(T) == typeof(string))
                return (T)valueAsObject;

            else if (typeof(T) == typeof(int) || typeof(T) == typeof(int?))
            {
                // Both int and int? go through TypeConvert. Blank cells never reach this point, so
                // a nullable int requested without a default stays null.
                return TypeConvert.ChangeType<T>(valueAsObject);
            }
            else if (typeof(T) == typeof(bool))
            {
                // Booleans are parsed from the trimmed text, with false passed as the fallback
                // argument.
                return (T)((object)Common.ImportExportUtils.GetBooleanFromText((string)valueAsObject, false));
            }

            var value = valueAsObject.ToString();
            // Normalizes the text for matching: " Yes, can be null" becomes "yescanbenull", which
            // the RequiredType branch maps to YesValueCanBeNull.
            value = value.Replace(" ", "").Replace(",", "").ToLower();

            if (typeof(T) == typeof(IntervalTimeUnit?))
            {
                return TypeConvert.ChangeType<T>(value);
            }
            else if (typeof(T) == typeof(RequiredType))
            {
                // Only the three normalized forms are accepted. Any other text throws, with the
                // trimmed cell text in the message.
                if (value == "no")
                    return (T)(object)RequiredType.No;
                if (value == "yescanbenull")
                    return (T)(object)RequiredType.YesValueCanBeNull;
                if (value == "yescannotbenull")
                    return (T)(object)RequiredType.YesValueCanNotBeNull;
                else
                    throw new System.Exception("Invalid Required Type Type: " + valueAsObject);
            }
            else if (typeof(T) == typeof(VariableGroupCategory))
            {
                // "Project" maps to ProjectSubject and "Encounter" to Interval, after
                // normalization; any other text throws.
                if (value == "project")
                    return (T)(object)(VariableGroupCategory.ProjectSubject);
                if (value == "encounter")
                    return (T)(object)(VariableGroupCategory.Interval);
                else
                    throw new System.Exception("Invalid Variable Category Type: " + valueAsObject);
            }
            else
            {
                // Any T without a branch above throws, so each new target type needs its own
                // branch.
                throw new System.Exception("Invalid Type: " + typeof(T));
            }
        }
    }
}

/*
 * Builds the sample data dictionary that the converter tests read, and runs the converter
 * in-process. Write lays out a Variables sheet and an Intervals sheet from the static column and
 * row tables, optionally dropping named columns, and returns the .xlsx path. Run calls the
 * converter assembly's entry point with an argument array and returns everything the converter
 * printed to Console.Out.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using ClosedXML.Excel;

namespace CymeVik.Tests.DataDictionaryToProject
{
    /// <summary>
    /// Test helper: writes a small data dictionary workbook (.xlsx) as a user would lay it out, and
    /// runs the converter's own entry point on it.
    /// </summary>
    internal static class DataDictionaryWorkbook
    {
        /// <summary>
        /// Each row of Variables lines up with these names by index, so leaving out a column drops
        /// the same index from every row. The pick-list header has two spaces before its bracket
        /// and is written exactly as given.
        /// </summary>
        public static readonly string[] VariableColumns =
        {
            "Variable Group Name", "Category", "Variable Group Description", "Variable Name", "Code", "Type",
            "Data Entry Prompt", "Min Value", "Max Value", "Length", "Required", "Exportable",
            "Pick Lists  (Value, Missing, Name)", "Missing Values (Begin, End, Name)"
        };

        /// <summary>
        /// Pick-list cells separate elements with \n, and each element lists value, missing flag
        /// and name.
        /// </summary>
        public static readonly string[][] Variables =
        {
            new[] { "Demographics", "Project", "About the subject", "Age", "AGE", "Numeric", "Age in years", "0", "120", "3", "Yes, cannot be null", "Yes", "", "-99,-97,Unknown" },
            new[] { "Demographics", "Project", "", "Sex", "SEX", "Pick List", "Sex", "", "", "1", "No", "Yes", "1,no,Male\n2,no,Female\n9,yes,Refused", "" },
            new[] { "Vitals", "Encounter", "Vital signs", "Weight", "WEIGHT", "Numeric", "Weight (kg)", "", "", "5", "Yes, can be null", "No", "", "" },
            new[] { "Vitals", "Encounter", "", "Visit date", "VISITDT", "Date", "Date of visit", "", "", "", "No", "Yes", "", "" },
            new[] { "Vitals", "Encounter", "", "Notes", "NOTES", "Text", "Notes", "", "", "200", "No", "Yes", "", "" },
        };

        public static readonly string[] IntervalColumns =
            { "Interval Name", "Baseline", "Active", "Fixed", "Target Length", "Target Time Unit", "Variable Groups" };

        /// <summary>
        /// The last column lists group names separated by a comma and a space.
        /// </summary>
        public static readonly string[][] Intervals =
        {
            new[] { "Baseline", "Yes", "Yes", "Yes", "0", "Days", "Demographics, Vitals" },
            new[] { "Week 4", "No", "Yes", "No", "4", "Weeks", "Vitals" },
        };

        /// <summary>Writes the workbook; a column named in leaveOut is not written.</summary>
        public static string Write(string directory, params string[] leaveOut)
        {
            // The file name is fixed, so each call overwrites the workbook already in that folder.
            var path = Path.Combine(directory, "dictionary.xlsx");
            using (var workbook = new XLWorkbook())
            {
                AddSheet(workbook, "Variables", VariableColumns, Variables, leaveOut);
                AddSheet(workbook, "Intervals", IntervalColumns, Intervals, leaveOut);
                workbook.SaveAs(path);
            }
            return path;
        }

        private static void AddSheet(XLWorkbook workbook, string name, string[] columns, string[][] rows, string[] leaveOut)
        {
            var sheet = workbook.Worksheets.Add(name);
            // Indices of the columns still written; later columns shift left, so no empty column
            // is left where one was dropped.
            var kept = Enumerable.Range(0, columns.Length).Where(c => !leaveOut.Contains(columns[c])).ToList();
            for (var c = 0; c < kept.Count; c++)
            {
                sheet.Cell(1, c + 1).Value = columns[kept[c]];
                for (var r = 0; r < rows.Length; r++)
                {
                    // As typed into Excel: numbers are stored as numbers, empty cells are left blank.
                    var value = rows[r][kept[c]];
                    double number;
                    // Parsing with the invariant culture turns "0" or "120" into numbers on any
                    // machine, while "-99,-97,Unknown" and "1,no,Male" fail to parse and stay
                    // text.
                    if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                        sheet.Cell(r + 2, c + 1).Value = number;
                    else if (value != "")
                        sheet.Cell(r + 2, c + 1).Value = value;
                }
            }
        }

        /// <summary>Runs the converter's Main with these arguments and returns what it printed.</summary>
        public static string Run(params string[] args)
        {
            // Assembly.EntryPoint is the converter's Main; the string array is wrapped in an
            // object array so reflection passes it as one parameter.
            var entryPoint = typeof(global::DataDictionaryToProject.SpreadsheetProcessor).Assembly.EntryPoint;
            var output = new StringWriter();
            var console = Console.Out;
            // The converter's errors reach the tests only as printed text, so Console.Out is
            // swapped for a StringWriter and restored in finally even if Main throws.
            Console.SetOut(output);
            try
            {
                entryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(console);
            }
            return output.ToString();
        }
    }
}

/*
 * Writes intervals to the Intervals sheet of an export workbook: a header row, then one row per
 * interval sorted by SecondsFromBaseline, with the names of its variable groups joined in the last
 * column. Export builds a lookup of group links by interval id and a dictionary of groups by id.
 * It passes both to AddData, which writes each row's interval fields and group list. Finally it
 * bolds and widens the header cells. All writing goes through the IValues view of the worksheet.
 */
using System.Collections.Generic;
using System.Linq;
using SpreadsheetGear.Advanced.Cells;
using SpreadsheetGear;
using CymeVik.Business.Intervals;
using CymeVik.Common.Core.Enums;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
namespace CymeVik.Business.ImportExport.DataDictionary
{
    public static class IntervalDictionaryExport
    {
        public static void Export(IWorksheet worksheet, List<Interval> intervals,
                                  List<IntervalVariableGroupLimited> intervalVariableGroups,
                                  List<IVariableGroup> variableGroups)
        {
            var values = (IValues)worksheet;
            // AddHeaderRow returns the column of its last header, 6. That column is where group
            // names are written and also the right edge of the header range formatted below.
            var variableGroupColumnIndex = AddHeaderRow(values);

            var intervalsOrdered = intervals.OrderBy(i => i.SecondsFromBaseline);

            // A lookup yields an empty sequence for an interval with no group links, so such an
            // interval gets an empty group cell instead of an error.
            var intervalVariableGroupLookup = intervalVariableGroups.ToLookup(i => i.IntervalId);

            // ToDictionary throws if two groups share an id, and WriteVariableGroups throws if a
            // linked group id is not present here.
            var variableGroupDictionary = variableGroups.ToDictionary(vg => vg.VariableGroupId);

            AddData(values, variableGroupColumnIndex, intervalsOrdered, intervalVariableGroupLookup,
                    variableGroupDictionary);

            var headerRange = worksheet.Range[0, 0, 0, variableGroupColumnIndex];
            headerRange.ColumnWidth = 20;
            headerRange.Font.Bold = true;

        }

        private static void AddData(IValues values, int variableGroupColumnIndex,
                                    IOrderedEnumerable<Interval> intervalsOrdered,
                                    ILookup<int, IntervalVariableGroupLimited> intervalVariableGroupLookup,
                                    Dictionary<int, IVariableGroup> variableGroupDictionary)
        {
            // Row 0 holds the headers, so data starts at row 1.
            int row = 1;
            foreach (var interval in intervalsOrdered)
            {
                WriteIntervalData(row,0, interval, values);
                WriteVariableGroups(row, variableGroupColumnIndex, interval.IntervalId, intervalVariableGroupLookup,
                                    variableGroupDictionary, values);
                row++;
            }
        }

        private static int AddHeaderRow(IValues values)
        {
            int columnIndex;
            columnIndex = 0;
            values.SetText(0, columnIndex = 0, "Interval Name");
            values.SetText(0, columnIndex = columnIndex + 1, "Baseline");
            values.SetText(0, columnIndex = columnIndex + 1, "Active");
            values.SetText(0, columnIndex = columnIndex + 1, "Fixed");
            values.SetText(0, columnIndex = columnIndex + 1, "Target Length");
            values.SetText(0, columnIndex = columnIndex + 1, "Target Time Unit");
            values.SetText(0, columnIndex = columnIndex + 1, "Variable Groups");
            return columnIndex;
        }

        private static void WriteIntervalData(int rowIndex, int columnIndex, Interval interval,
                                              IValues values)
        {
            values.SetText(rowIndex, columnIndex++, interval.IntervalName);
            values.SetText(rowIndex, columnIndex++, ImportExportUtils.GetTextForBoolean(interval.IsBaseline));
            values.SetText(rowIndex, columnIndex++, ImportExportUtils.GetTextForBoolean(interval.IsActive));
            values.SetText(rowIndex, columnIndex++, ImportExportUtils.GetTextForBoolean(interval.IsIntervalFixed));
            // Target length and unit go in columns 4 and 5 only for fixed, non-baseline intervals.
            // For other intervals those cells stay blank, which the importer reads as no value.
            if (! interval.IsBaseline && interval.IsIntervalFixed )
            {
                values.SetNumber(rowIndex, columnIndex++,interval.TimeUnitsFromBaseline);
                values.SetText(rowIndex, columnIndex++, interval.FromBaselineTimeUnit);

            }
        }

        private static void WriteVariableGroups(int rowIndex,
                                                int variableGroupColumnIndex, int intervalId,
                                                ILookup<int, IntervalVariableGroupLimited> intervalVariableGroupLookup,
                                                Dictionary<int, IVariableGroup> variableGroupDictionary, IValues values)
        {
            var csvType = "";

            foreach (var variableGroup in intervalVariableGroupLookup[intervalId])
            {
                var variableGroupId = variableGroup.VariableGroupId;
                var variableGroupName = variableGroupDictionary[variableGroupId].VariableGroupName;
                // Each name is followed by ", " and the trailing separator is cut below. For
                // example, Vitals and Labs give "Vitals, Labs, " and then "Vitals, Labs", which
                // the importer splits on commas and trims.
                csvType = csvType + variableGroupName + ", ";
            }
            if (csvType != "")
            {
                csvType = csvType.Remove(csvType.Length - 2, 2);
            }
            values.SetText(rowIndex, variableGroupColumnIndex, csvType);
        }
    }
}

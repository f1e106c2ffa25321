/*
 * Writes one worksheet row per interval, sorted by SecondsFromBaseline, under a seven-column
 * header row. Export writes the header first to learn the index of the last column. It then
 * indexes the interval-to-group links by interval id and the variable groups by their own id, so
 * each row can resolve its group names without rescanning the input lists. AddData passes each row
 * to WriteIntervalData for columns 0 to 5 and to WriteVariableGroups for the last column, and
 * Export formats the header row once all rows are written.
 */
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Intervals;
using CymeVik.Business.Variables;
using SpreadsheetGear;
using SpreadsheetGear.Advanced.Cells;
using System.Collections.Generic;
using System.Linq;

namespace CymeVik.Business.ImportExport.DataDictionary
{
    public static class IntervalDictionaryExport
    {
        public static void Export(
            IWorksheet worksheet,
            IList<Interval> intervals,
            IList<IntervalVariableGroup> intervalVariableGroups,
            IList<IVariableGroup> variableGroups)
        {
            // All cell writes go through the IValues interface of the same worksheet, while the
            // IWorksheet itself is still needed afterwards for ranges and formatting.
            var values = (IValues) worksheet;
            // Returns 6, the index of the Variable Groups column, which is both where the group
            // names go and the right edge of the formatted range.
            int endingColumnIndex = AddHeaderRow(values);

            IOrderedEnumerable<Interval> intervalsOrdered =
                intervals.OrderBy(i => i.SecondsFromBaseline);

            ILookup<int, IntervalVariableGroup> intervalVariableGroupLookup =
                intervalVariableGroups.ToLookup(i => i.IntervalId);

            // ToDictionary throws if two variable groups share an id.
            var variableGroupDictionary =
                variableGroups.ToDictionary(vg => vg.VariableGroupId);

            AddData(values, endingColumnIndex, intervalsOrdered, intervalVariableGroupLookup,
                variableGroupDictionary);

            // The range covers only row 0, columns 0 to 6, so bold applies to the headers alone,
            // while ColumnWidth widens the whole columns.
            IRange range = worksheet.Range[0, 0, 0, endingColumnIndex];
            range.ColumnWidth = 20d;
            range.Font.Bold = true;
        }

        private static void AddData(
            IValues values, 
            int variableGroupColumnIndex,
            IOrderedEnumerable<Interval> intervalsOrdered,
            ILookup<int, IntervalVariableGroup> intervalVariableGroupLookup,
            Dictionary<int, IVariableGroup> variableGroupDictionary)
        {
            // Row 0 holds the headers, so data starts at row 1 and follows the order of time from
            // baseline.
            int rowIndex = 1;
            foreach (Interval interval in intervalsOrdered)
            {
                WriteIntervalData(rowIndex, 0, interval, values);
                WriteVariableGroups(rowIndex, variableGroupColumnIndex, interval.IntervalId,
                    intervalVariableGroupLookup, variableGroupDictionary, values);
                rowIndex++;
            }
        }

        private static int AddHeaderRow(IValues values)
        {
            // Add the headers to the first row
            int columnIndex = 0;
            values.SetText(0, columnIndex++, "Interval Name");
            values.SetText(0, columnIndex++, "Baseline");
            values.SetText(0, columnIndex++, "Active");
            values.SetText(0, columnIndex++, "Fixed");
            values.SetText(0, columnIndex++, "Target Length");
            values.SetText(0, columnIndex++, "Target Time Unit");
            values.SetText(0, columnIndex, "Variable Groups");
            return columnIndex;
        }

        private static void WriteIntervalData(
            int rowIndex, int columnIndex, Interval interval, IValues values)
        {
            values.SetText(rowIndex, columnIndex++, interval.IntervalName);
            values.SetText(rowIndex, columnIndex++, ImportExportUtils.GetTextForBoolean(interval.IsBaseline));
            values.SetText(rowIndex, columnIndex++, ImportExportUtils.GetTextForBoolean(interval.IsActive));

            bool isFixed = interval.IntervalType == CymeVik.Common.Core.Enums.IntervalType.Fixed;
            values.SetText(rowIndex, columnIndex++, ImportExportUtils.GetTextForBoolean(isFixed));

            // Target length and time unit are written only for fixed intervals that are not the
            // baseline; for any other interval, columns 4 and 5 stay empty.
            if (!interval.IsBaseline && interval.IntervalType == CymeVik.Common.Core.Enums.IntervalType.Fixed)
            {
                values.SetNumber(rowIndex, columnIndex++, interval.TimeUnitsFromBaseline);
                values.SetText(rowIndex, columnIndex, interval.FromBaselineTimeUnit);
            }
        }

        private static void WriteVariableGroups(int rowIndex, int variableGroupColumnIndex, int intervalId,
            ILookup<int, IntervalVariableGroup> intervalVariableGroupLookup,
            Dictionary<int, IVariableGroup> variableGroupDictionary,
            IValues values)
        {
            // For each variable group, write the variable group name in a comma separated list.
            string variableGroupNameCommaList = "";
            // Indexing an ILookup with an id that has no entries yields an empty sequence, so an
            // interval without groups gets an empty cell; a group id absent from the dictionary
            // throws KeyNotFoundException.
            foreach (IntervalVariableGroup intervalVariableGroup in intervalVariableGroupLookup[intervalId])
            {
                int vgId = intervalVariableGroup.VariableGroupId;
                string vgName = variableGroupDictionary[vgId].VariableGroupName;
                variableGroupNameCommaList += vgName + ", ";
            }

            // remove the extra ", "
            if (variableGroupNameCommaList != "")
            {
                // Drops the trailing separator, e.g. groups A and B build "A, B, ", which becomes
                // "A, B".
                variableGroupNameCommaList = variableGroupNameCommaList.Remove(
                    variableGroupNameCommaList.Length - 2, 2);
            }

            values.SetText(rowIndex, variableGroupColumnIndex, variableGroupNameCommaList);
        }
    }
}

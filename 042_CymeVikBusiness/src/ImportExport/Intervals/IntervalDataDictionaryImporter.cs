/*
 * Reads the Intervals sheet of an imported workbook into Interval objects, recording problems in
 * the Errors list instead of throwing. GetIntervals turns the sheet into a DataTable and builds
 * one interval per row with CreateInterval. It drops rows that produced an error, then compares
 * every remaining pair for overlapping time windows. New intervals get ids from a static counter
 * that keeps running across importer instances.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using SpreadsheetGear;
using CymeVik.Business.Core.Errors;
using CymeVik.Business.ImportExport.DataDictionary;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.IntervalsNS;
using CymeVik.Core.Data;
namespace CymeVik.Business.ImportExport.Intervals
{
    public class IntervalDataDictionaryImporter
    {
        #region PropertyBlock

        internal IWorkbook Workbook { get; set; }

        /// <summary>
        /// Holds the list passed to the constructor; this class only appends to it.
        /// </summary>
        public List<CymeVikError> Errors { get; set; }

        #endregion

        #region ConstructorBlock

        public IntervalDataDictionaryImporter(IWorkbook workbook, List<CymeVikError> errors)
        {
            Workbook = workbook;
            Errors = errors;
        }

        #endregion

        public IList<Interval> GetIntervals(IList<VariableGroup> variableGroups)
        {
            var table = ExcelUtils.CreateDataTable(Workbook, "Intervals");
            if (table == null)
            {
                // A null table yields an empty result, and no error is added.
                return new Interval[] {};
            }
            var intervals = table.AsEnumerable().Select(row => CreateInterval(row, variableGroups))
                                        .Where(interval => interval != null)
                                        .ToList();

            // Runs only on intervals that passed CreateInterval, so rejected rows never take part
            // in overlap checks.
            CheckForOverlappingIntervals(intervals);

            return intervals;

        }

        private void AddErrorIfIntervalsOverlap(IInterval interval1, IInterval interval2)
        {
            // Each interval's window in days runs from Target minus RangeBefore to Target plus
            // RangeAfter; the variable named Start holds the upper bound and End the lower one.
            // For example, target 10 days with before 2 and after 3 gives 8 to 13, and target 2
            // weeks with before 1 and after 1 gives 13 to 15.
            var intervalAbsoluteStart1 = interval1.Target * ConvertToDays(interval1.TargetTimeUnit);
            var intervalAbsoluteEnd1 = interval1.Target * ConvertToDays(interval1.TargetTimeUnit);
            var intervalAbsoluteStartRange1 = interval1.RangeAfter * ConvertToDays(interval1.RangeTimeUnit);
            var intervalAbsoluteEndRange1 = interval1.RangeBefore * ConvertToDays(interval1.RangeTimeUnit);
            intervalAbsoluteStart1 += intervalAbsoluteStartRange1;
            intervalAbsoluteEnd1 -= intervalAbsoluteEndRange1;

            var intervalAbsoluteStart2 = interval2.Target * ConvertToDays(interval2.TargetTimeUnit);
            var intervalAbsoluteEnd2 = interval2.Target * ConvertToDays(interval2.TargetTimeUnit);
            var intervalAbsoluteStartRange2 = interval2.RangeAfter * ConvertToDays(interval2.RangeTimeUnit);
            var intervalAbsoluteEndRange2 = interval2.RangeBefore * ConvertToDays(interval2.RangeTimeUnit);
            intervalAbsoluteStart2 += intervalAbsoluteStartRange2;
            intervalAbsoluteEnd2 -= intervalAbsoluteEndRange2;


            // An error is added when interval2's upper or lower bound falls inside interval1's
            // window, bounds included. In the example, the second window's lower bound of 13
            // equals the first window's upper bound, so the two count as overlapping.
            if (intervalAbsoluteStart2 >= intervalAbsoluteEnd1 && intervalAbsoluteStart2 <= intervalAbsoluteStart1)
            {
                
                Errors.Add(ErrorDefinition.ProjectImport.IntervalOverlaps.ToError(interval1.IntervalName, interval2.IntervalName));
            }
            else if (intervalAbsoluteEnd2 >= intervalAbsoluteEnd1 && intervalAbsoluteEnd2 <= intervalAbsoluteStart1)
            {
                Errors.Add(ErrorDefinition.ProjectImport.IntervalOverlaps.ToError(interval1.IntervalName, interval2.IntervalName));
            }
        }

        private static double ConvertToDays(IntervalTimeUnit timeUnit)
        {
            // Months count as 30 days and years as 365; any other unit is treated as days.
            switch (timeUnit)
            {
                case IntervalTimeUnit.Day:
                    return 1.0;
                case IntervalTimeUnit.Week:
                    return 7.0;
                case IntervalTimeUnit.Month:
                    return 30.0;
                case IntervalTimeUnit.Year:
                    return 365.0;
                default:
                    return 1.0;

            }
        }

        private void CheckForOverlappingIntervals(List<Interval> intervals)
        {
            // Every ordered pair is tested, so one overlapping pair can add an error for each
            // order. An interval is skipped only when compared against itself.
            foreach (var interval in intervals)
            {
                foreach (var intervalCheck in intervals)
                {
                    if (interval == intervalCheck)
                    {
                        continue;
                    }
                    AddErrorIfIntervalsOverlap(interval, intervalCheck);
                }

            }
        }

        private Interval CreateInterval(DataRow row, IList<VariableGroup> variableGroups)
        {
            var name = row.GetValue<string>("Interval Name");
            // The id is taken from _nextId before the name check, so rejected rows still use up an
            // id.
            var interval = new Interval(-1, -1, -1)
                               {
                                   IntervalId = _nextId++,
                                   IntervalName = name
                               };
            if (string.IsNullOrEmpty(name))
            {
                Errors.Add(ErrorDefinition.ProjectImport.IntervalNameRequired.ToError());
                return null;
            }
            interval.IsBaseline = row.GetValue<bool>("Baseline");
            interval.IsActive = row.GetValue<bool>("Active");
            interval.IsIntervalFixed = row.GetValue<bool>("Fixed");

            // For the optional numeric and unit columns, an empty or missing cell leaves the
            // Interval's existing value in place.
            var targetLength = row.GetValue<int?>("Target Length");
            if (targetLength != null)
            {
                interval.Target = targetLength.Value;
            }
            var targetTimeUnit = row.GetValue<IntervalTimeUnit?>("Target Time Unit");
            if (targetTimeUnit != null)
            {
                interval.TargetTimeUnit = targetTimeUnit.Value;
            }

            var rangeBefore = row.GetValue<int?>("Before Target Range");
            if (rangeBefore != null)
            {
                interval.RangeBefore = rangeBefore.Value;
            }

            var rangeAfter = row.GetValue<int?>("After Target Range");

            if (rangeAfter != null)
            {
                interval.RangeAfter = rangeAfter.Value;
            }



            var rangeUnit = row.GetValue<IntervalTimeUnit?>("Before/After Target Range Units");

            if (rangeUnit != null)
            {
                interval.RangeTimeUnit = rangeUnit.Value;
            }

            var variableGroupNames = row.GetValue<string>("Variable Groups");
            // GetValue returns null for a missing column or an empty cell, so every interval must
            // name at least one variable group.
            if (variableGroupNames == null)
            {
                Errors.Add(ErrorDefinition.ProjectImport.IntervalVariableGroupRequired.ToError(interval.IntervalName));
                return null;
            }

            // Names are split on commas and trimmed, which matches the ", "-joined list the export
            // writes. Matching against group names is exact, and SingleOrDefault throws if two
            // groups share a name.
            var variableGroupStrings = variableGroupNames.Split(",".ToCharArray());
            foreach (var variableGroupString in variableGroupStrings)
            {
                var variableGroup = variableGroups.SingleOrDefault(v => v.VariableGroupName == variableGroupString.Trim());

                if (variableGroup == null)
                {
                    Errors.Add(ErrorDefinition.ProjectImport.IntervalUnknownVariableGroup.ToError(interval.IntervalName, variableGroupString));
                    return null;
                }
                interval.AddVariableGroup(variableGroup.VariableGroupId);
            }

            return interval;
        }

        /// <summary>
        /// Static, so ids keep increasing across all importer instances and calls. They start at 1
        /// and are not reset.
        /// </summary>
        private static int _nextId = 1;

    }
}

/*
 * Reads the Intervals sheet of an imported data dictionary workbook and turns each row into an
 * Interval linked to variable groups by name. GetIntervals converts the sheet to a DataTable and
 * runs CreateInterval on each row. A row with a missing name, a missing group list or an unknown
 * group adds an error to the shared Errors list and is dropped, so one bad row does not stop the
 * others. Cell parsing and defaults come from DataDictionaryUtils.GetValue.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.ImportExport.Intervals
{
    public class IntervalDataDictionaryImporter
    {
        internal SpreadsheetGear.IWorkbook Workbook { get; set; }

        /// <summary>
        /// This is the list passed to the constructor and is appended to, so the caller sees the
        /// collected errors after GetIntervals returns.
        /// </summary>
        public List<CymeVikError> Errors { get; set; }

        public IntervalDataDictionaryImporter(SpreadsheetGear.IWorkbook workbook, List<CymeVikError> errors)
        {
            Workbook = workbook;
            Errors = errors;
        }

        public IList<IntervalsNS.Interval> GetIntervals(IList<VariableGroup> variableGroups)
        {
            var table = CymeVik.Core.Data.ExcelUtils.CreateDataTable(Workbook, "Intervals");

            // A null table yields an empty array rather than null, so callers can iterate the
            // result without checking.
            if (table == null)
                return System.Array.Empty<IntervalsNS.Interval>();
            return table.AsEnumerable().Select(row => CreateInterval(row, variableGroups)).Where(interval => interval != null).ToList();
        }

        /// <summary>
        /// Converts a time unit into an approximate day count. Months count as 30 days and years as
        /// 365, so 2 months is 60 days; unrecognized units give 1.
        /// </summary>
        private static double ConvertToDays(CymeVik.Common.Core.Enums.IntervalTimeUnit timeUnit)
        {
            switch (timeUnit)
            {
                case CymeVik.Common.Core.Enums.IntervalTimeUnit.Days:
                    return 1;
                case CymeVik.Common.Core.Enums.IntervalTimeUnit.Weeks:
                    return 7;
                case CymeVik.Common.Core.Enums.IntervalTimeUnit.Months:
                    return 30;
                case CymeVik.Common.Core.Enums.IntervalTimeUnit.Years:
                    return 365;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// The counter is static, so every importer instance in the process draws from it and ids
        /// keep rising from one import to the next.
        /// </summary>
        private static int _nextId = 1;

        private IntervalsNS.Interval CreateInterval(System.Data.DataRow row, IList<VariableGroup> variableGroups)
        {
            var name = CymeVik.Business.ImportExport.DataDictionary.DataDictionaryUtils.GetValue<string>(row, "Interval Name");
            // The id is taken before the name check, so a rejected row still uses up a number.
            var interval = new IntervalsNS.Interval(-1, -1, -1)
            {
                IntervalId = _nextId++,
                IntervalName = name
            };

            if (string.IsNullOrEmpty(name))
            {
                Errors.Add(ErrorDefinition.ProjectImport.IntervalNameRequired.ToError());
                return null;
            }

            // Blank or missing Baseline, Active and Fixed cells read as false, so an unmarked
            // interval is inactive and non-fixed.
            interval.IsBaseline = CymeVik.Business.ImportExport.DataDictionary.DataDictionaryUtils.GetValue(row, "Baseline", false);

            interval.IsActive = CymeVik.Business.ImportExport.DataDictionary.DataDictionaryUtils.GetValue(row, "Active", false);
            var isFixed = CymeVik.Business.ImportExport.DataDictionary.DataDictionaryUtils.GetValue(row, "Fixed", false);
            interval.IntervalType = isFixed ? CymeVik.Common.Core.Enums.IntervalType.Fixed : CymeVik.Common.Core.Enums.IntervalType.NonFixed;
            // Target and range values are applied only when present; otherwise the values set by
            // the constructor remain.
            var target = CymeVik.Business.ImportExport.DataDictionary.DataDictionaryUtils.GetValue<int?>(row, "Target Length");
            if (target.HasValue)
                interval.Target = target.Value;
            var targetTimeUnit = CymeVik.Business.ImportExport.DataDictionary.DataDictionaryUtils.GetValue<CymeVik.Common.Core.Enums.IntervalTimeUnit?>(row, "Target Time Unit");
            if (targetTimeUnit.HasValue)
                interval.TargetTimeUnit = targetTimeUnit.Value;

            var before = CymeVik.Business.ImportExport.DataDictionary.DataDictionaryUtils.GetValue<int?>(row, "Before Target Range");
            if (before.HasValue)
                interval.RangeBefore = before.Value;
            var after = CymeVik.Business.ImportExport.DataDictionary.DataDictionaryUtils.GetValue<int?>(row, "After Target Range");
            if (after.HasValue)
                interval.RangeAfter = after.Value;
            var rangeTimeUnit = CymeVik.Business.ImportExport.DataDictionary.DataDictionaryUtils.GetValue<CymeVik.Common.Core.Enums.IntervalTimeUnit?>(row, "Before/After Target Range Units");
            if (rangeTimeUnit.HasValue)
                interval.RangeTimeUnit = rangeTimeUnit.Value;

            var variableGroupNames = CymeVik.Business.ImportExport.DataDictionary.DataDictionaryUtils.GetValue<string>(row, "Variable Groups");
            // GetValue returns null both for a blank cell and for a missing column, and either
            // case rejects the row.
            if (variableGroupNames == null)
            {
                Errors.Add(ErrorDefinition.ProjectImport.IntervalVariableGroupRequired.ToError(interval.IntervalName));
                return null;
            }

            // For "Demographics, Labs" the parts are "Demographics" and " Labs", and the second is
            // trimmed to "Labs" before matching. The match is exact and case-sensitive. A trailing
            // comma leaves an empty part, which fails as an unknown group.
            var names = variableGroupNames.Split(@",".ToCharArray());
            foreach (var variableGroupString in names)
            {
                // SingleOrDefault throws if two groups in the list share a name, so group names
                // must be unique.
                var vg = variableGroups.SingleOrDefault(v => v.VariableGroupName == variableGroupString.Trim());
                if (vg == null)
                {
                    // The first unknown name rejects the whole interval, including groups already
                    // added to it. The message carries the part as written, before trimming.
                    Errors.Add(ErrorDefinition.ProjectImport.IntervalUnknownVariableGroup.ToError(interval.IntervalName, variableGroupString));
                    return null;
                }
                interval.AddVariableGroup(vg.VariableGroupId, vg.CategoryId);
            }

            return interval;
        }
    }
}

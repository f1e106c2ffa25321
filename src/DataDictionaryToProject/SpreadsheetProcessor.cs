/*
 * Reads a data dictionary workbook into VariableGroup and Interval objects. Each sheet
 * ("Variables", "Intervals") is first copied into a DataTable of strings. CreateTable takes row 0
 * as the headers, and PopulateTable adds each later row that has any text. The GetValue helpers
 * then read cells by header name and convert them to the wanted type. Variable rows are gathered
 * by group name, and their pick-list and missing-value cells are parsed line by line as CSV.
 * Interval rows are linked to groups by name, so groups must be read first. Every id comes from
 * the shared NextId counter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using CymeVik.Business.IntervalsNS;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Enums;
using SpreadsheetGear;
using SpreadsheetGear.Advanced.Cells;

namespace DataDictionaryToProject
{
    public class SpreadsheetProcessor
    {
        /// <summary>
        /// One counter shared by groups, variables and intervals, so all ids in a run are distinct, and it
        /// keeps increasing if the processor is reused in the same process.
        /// </summary>
        public static int NextId = 1;

        /// <summary>
        /// CreateTable fills columnNumbersToProcess, and PopulateTable uses it to map sheet columns
        /// to table columns, so the same list must be passed to both.
        /// </summary>
        public IList<VariableGroup> GetVariableGroups(string fileName, string variableGroupNameToExport)
        {
            var workbook = Factory.GetWorkbook(fileName);
            var sheet = workbook.Worksheets["Variables"];
            IList<int> columnNumbersToProcess = new List<int>();

            var dataSet = new DataSet();
            var table = CreateTable(dataSet, sheet, columnNumbersToProcess);

            PopulateTable(table, sheet, columnNumbersToProcess);

            return GetVariableGroups(table, variableGroupNameToExport);
        }



        /// <summary>
        /// Rows are gathered by "Variable Group Name". The first row of a group supplies its
        /// category and description, and later rows only add variables. If a variable name repeats
        /// within a group, the first row's settings are kept and the later row is ignored. Ids are
        /// given to every group and variable in sheet order even when only one group is returned.
        /// </summary>
        public IList<VariableGroup> GetVariableGroups(DataTable table, string variableGroupNameToExport)
        {
            // key: variableGroupName
            var variableGroups = new Dictionary<string, VariableGroup>();

            foreach (DataRow row in table.Rows)
            {
                var variableGroupName = GetValue<String>(row, "Variable Group Name");

                VariableGroup variableGroup;
                
                // get the variable group
                if (!variableGroups.TryGetValue(variableGroupName, out variableGroup))
                {
                    // Category is read only when a group is first seen. An empty cell gives
                    // default(VariableGroupCategory), and any text other than "project" or
                    // "encounter" (ignoring case, spaces and commas) throws.
                    var category = GetValue<VariableGroupCategory>(row, "Category");

                    variableGroup = new VariableGroup(-1, -1, -1, false, false, category);
                    variableGroup.VariableGroupId = NextId++;
                    variableGroup.VariableGroupName = variableGroupName;
                    variableGroup.Description = GetValue<String>(row, "Variable Group Description", "");

                    variableGroup.LayoutTemplateTypeId = 0;
                    // The export writes each group's display order: groups keep the order in which
                    // they first appear in the sheet (1, 2, ...).
                    variableGroup.DisplayOrder = variableGroups.Count + 1;
                    variableGroups.Add(variableGroupName, variableGroup);
                }

                var variableName = GetValue<String>(row, "Variable Name");
                // SingleOrDefault would throw on two variables with the same name, but each name
                // is added to a group only once here.
                var variable = (Variable)variableGroup.Variables.SingleOrDefault(v => v.VariableName == variableName);

                // add the variable to the variable group
                if (variable == null)
                {
                    variable = variableGroup.CreateNewVariable();
                    // The export keys variables by id across all groups, and writes their display
                    // order: variables keep their row order within the group (0, 1, ...).
                    variable.VariableId = NextId++;
                    // Count already includes the new variable, so the third variable in a group
                    // gets 3 - 1 = 2.
                    variable.DisplayOrder = variableGroup.Variables.Count - 1;
                    variable.VariableName = variableName;

                    try
                    {
                        variable.VariableType = VariableType.GetByDescription(GetValue<string>(row, "Type"));
                        variable.Code = GetValue<String>(row, "Code");
                        variable.DataEntryPrompt = GetValue<String>(row, "Data Entry Prompt");
                        variable.Description = GetValue<String>(row, "Variable Description", "");
                        variable.MinValue = GetValue<String>(row, "Min Value", "");
                        variable.MaxValue = GetValue<String>(row, "Max Value", "");
                        variable.DefaultValue = GetValue<String>(row, "Default Value", "");
                        // A missing "Length" column or an empty cell gives 0.
                        variable.FieldSize = GetValue<int?>(row, "Length", 0);
                        // The text is matched after removing spaces and commas and lower-casing,
                        // so "Yes, can be null" maps to YesValueCanBeNull. A missing column or
                        // empty cell gives No.
                        variable.RequiredType = GetValue<RequiredType>(row, "Required", RequiredType.No);
                        variable.IsActive = GetValue<bool>(row, "Active", true);
                        variable.IsExportable = GetValue<bool>(row, "Exportable", true);
                        // These three use the overload without a default, so a missing column or
                        // an empty cell leaves them null.
                        variable.IndentLevel = GetValue<int?>(row, "IndentLevel");
                        variable.PromptWidth = GetValue<int?>(row, "PromptWidth");
                        variable.AnswerWidth = GetValue<int?>(row, "AnswerWidth");

                        variable.LayoutTemplateTypeId = 0;

                        // add pick list elements
                        var pickList = GetValue<string>(row, "Pick Lists  (Value, Missing, Name)", "");
                        AddPickListElements(variable, pickList);

                        // add missing values
                        var missingValues = GetValue<String>(row, "Missing Values (Begin, End, Name)", "");
                        AddMissingValues(variable, missingValues);
                    }
                    catch (Exception e)
                    {
                        // The original exception is kept as InnerException, but Main prints only
                        // this outer message.
                        throw new Exception(string.Format("Unable to process variable: {0}.\r\nMessage: {1}", variableName, e.Message), e);
                    }
                }
            }


            if (variableGroupNameToExport != null)
            {
                // A name that is not in the sheet throws KeyNotFoundException from the dictionary.
                return new List<VariableGroup> {variableGroups[variableGroupNameToExport]};
            }

            return variableGroups.Values.ToList();
        }

        private void AddPickListElements(Variable variable, String pickList)
        {
            if (string.IsNullOrEmpty(pickList))
                return;

            pickList = pickList.Replace("\r", "");
            var pickListArray = pickList.Split("\n".ToCharArray());

            foreach (var pickListString in pickListArray)
            {
                try
                {
                    var reader = new CsvReader(pickListString, false);
                    reader.NextLine();

                    var value = TypeConvert.ChangeType<double>(reader[0]);
                    bool isMissingValue = reader[1].ToLower() == "yes";           // yes or no
                    var text = reader[2].Trim();

                    var element = variable.CreateNewPickListElement(value, text);
                    element.IsMissingValue = isMissingValue;

                    // set the display override too
                    if (reader.Count > 3)
                    {
                        element.DataEntryOverride = reader[3];
                    }
                }
                catch (Exception)
                {   
                    // Any failure on any line, such as a value TypeConvert cannot turn into a
                    // double, becomes this message. The caller's catch then adds the variable name
                    // again.
                    throw new Exception("Unable to parse pick list items for variable: " + variable.Name);
                }
            }
        }

        /// <summary>
        /// Each line is begin, end, name: for example, -99,-99,Refused gives the range -99 to -99
        /// named "Refused". Errors are not rewrapped here; the catch in GetVariableGroups adds the
        /// variable name.
        /// </summary>
        private void AddMissingValues(Variable variable, String missingValuesString)
        {
            if (string.IsNullOrEmpty(missingValuesString))
                return;

            missingValuesString = missingValuesString.Replace("\r", "");
            var missingValuesArray = missingValuesString.Split("\n".ToCharArray());

            foreach (var missingValueString in missingValuesArray)
            {
                var reader = new CsvReader(missingValueString, false);
                reader.NextLine();
                
                var begin = TypeConvert.ChangeType<double>(reader[0]);
                var end = TypeConvert.ChangeType<double>(reader[1]);
                var text = reader[2].Trim();

                variable.CreateNewMissingValue(begin, end, text);
            }
        }

        /// <summary>
        /// Turns each Intervals row into an Interval with a new id. Each row must have a name. Its
        /// comma-separated "Variable Groups" names are trimmed and matched exactly against the
        /// groups passed in, and each match stores that group's id and category id.
        /// </summary>
        public IList<Interval> GetIntervals(string fileName, IList<VariableGroup> variableGroups)
        {
            var workbook = Factory.GetWorkbook(fileName);
            var sheet = workbook.Worksheets["Intervals"];
            IList<int> columnNumbersToProcess = new List<int>();

            var dataSet = new DataSet();
            var table = CreateTable(dataSet, sheet, columnNumbersToProcess);

            // A sheet with no data rows, or with no headed columns, gives an empty list.
            if (table == null)
                return new List<Interval>();

            PopulateTable(table, sheet, columnNumbersToProcess);


            var intervals = new List<Interval>();

            for (var i = 0; i < table.Rows.Count; i++)
            {
                var row = table.Rows[i];
                var name = GetValue<string>(row, "Interval Name");
                var interval = new Interval(-1, -1, -1);
                interval.IntervalId = NextId++;
                interval.IntervalName = name;

                if (string.IsNullOrEmpty(name))
                {
                    // The index counts table rows from zero, and blank sheet rows are never added,
                    // so it can differ from the sheet's row number.
                    throw new Exception("Interval row(" + i + ") does not contain an interval name.");
                }

                // These use the overload without a default, so a missing column or an empty cell
                // reads as false.
                interval.IsBaseline = GetValue<bool>(row, "Baseline");
                interval.IsActive = GetValue<bool>(row, "Active");
                interval.IntervalType = GetValue<bool>(row, "Fixed") ? IntervalType.Fixed : IntervalType.NonFixed;

                // set the target
                var target = GetValue<int?>(row, "Target Length");
                // Target and time unit are set only when their cells hold a value; otherwise the
                // Interval keeps its own values.
                if (target != null)
                    interval.Target = target.Value;

                // Before conversion, the time unit text is lower-cased and its spaces and commas
                // are removed.
                var timeUnit = GetValue<IntervalTimeUnit?>(row, "Target Time Unit");
                if (timeUnit != null)
                    interval.TargetTimeUnit = timeUnit.Value;

                // variable groups
                var variableGroupStrings = GetValue<string>(row, "Variable Groups");

                // An empty or missing "Variable Groups" cell gives null, and the interval then has no groups.
                var variableGroupStringArray = string.IsNullOrEmpty(variableGroupStrings) ? new string[0] : variableGroupStrings.Split(",".ToCharArray());
                foreach (var variableGroupString in variableGroupStringArray)
                {
                    // SingleOrDefault would throw if two groups shared a name, but
                    // GetVariableGroups keys groups by name, so each name appears once.
                    var variableGroup = variableGroups.SingleOrDefault(v => v.VariableGroupName == variableGroupString.Trim());

                    if (variableGroup == null)
                    {
                        throw new Exception("Interval has invalid variable group: " + variableGroupString);
                    }

                    interval.AddVariableGroup(variableGroup.VariableGroupId, variableGroup.CategoryId);
                }

                intervals.Add(interval);
            }

            return intervals;
        }


        /// <summary>
        /// Row 0 is read as column headers. Returns null when there are no data rows. Only column
        /// indexes with a header cell are recorded, so they line up with table columns.
        /// </summary>
        public static DataTable CreateTable(DataSet dataSet, IWorksheet sheet, IList<int> columnsToProcess)
        {
            // create DataTable
            var range = sheet.UsedRange;
            // A sheet holding only a header row has RowCount 1 and gives null.
            if (range.RowCount <= 1)
                return null;

            var table = new DataTable(sheet.Name);

            // A null entry in the first row is an empty header cell, and its column is left out of
            // both the table and the list.
            var values = (IValues)sheet;

            for (var columnNumber = 0; columnNumber < range.ColumnCount; columnNumber++)
            {
                var nameCell = values[0, columnNumber];

                if (nameCell != null)
                {
                    columnsToProcess.Add(columnNumber);
                    // Every column holds strings, and conversion happens later in GetValue. Two
                    // headers with the same text make Columns.Add throw DuplicateNameException.
                    var column = new DataColumn(nameCell.Text, typeof(string));
                    table.Columns.Add(column);
                }
            }

            // When every header cell is empty, no table is returned and none is added to the
            // DataSet.
            if (columnsToProcess.Count == 0)
                return null;

            dataSet.Tables.Add(table);
            return table;
        }


        /// <summary>
        /// The default is used when the column is absent or the cell is empty.
        /// </summary>
        private T GetValue<T>(DataRow row, string columnName, T defaultValue)
        {
            // An empty string counts as empty here, so blank cells get the default. A cell that
            // holds text still goes through the other overload and can throw on bad text.
            if (!row.Table.Columns.Contains(columnName) || row[columnName] == DBNull.Value || row[columnName].Equals(""))
                return defaultValue;

            return GetValue<T>(row, columnName);
        }

        /// <summary>
        /// Converts the cell string according to T, and any type not listed throws "Invalid Type".
        /// The text is trimmed first. For the enum-like types, spaces and commas are also removed
        /// and the text is lower-cased, so "Yes can not be null" becomes "yescannotbenull".
        /// </summary>
        private T GetValue<T>(DataRow row, string columnName)
        {
            if (!row.Table.Columns.Contains(columnName))
                return default(T);

            var obj = row[columnName];

            if (obj == DBNull.Value || obj == "")
            {
                return default(T);
            }

            if (obj is string)
            {
                obj = obj.ToString().Trim();
            }

            // if the row is what type we're expecting, just return it
            if (typeof(T) == typeof(string))
                return (T)obj;

            // int and int? go through TypeConvert on the trimmed text.
            if (typeof(T) == typeof(int) || typeof(T) == typeof(int?))
                return CymeVik.Common.Core.TypeConvert.ChangeType<T>(obj);

            // Booleans are read by GetBooleanFromText, with false passed as its fallback argument.
            if (typeof(T) == typeof(bool))
                return (T)((object)ImportExportUtils.GetBooleanFromText((string)obj, false));

            var objStr = obj.ToString();
            objStr = objStr.Replace(" ", "").Replace(",", "").ToLower(); // remove spaces

            if (typeof(T) == typeof(IntervalTimeUnit?))
                return CymeVik.Common.Core.TypeConvert.ChangeType<T>(objStr);

            if (typeof(T) == typeof(RequiredType))
            {
                if (objStr == "no")
                    return (T)((object)RequiredType.No);

                if (objStr == "yescanbenull")
                    return (T)((object)RequiredType.YesValueCanBeNull);

                if (objStr == "yescannotbenull")
                    return (T)((object)RequiredType.YesValueCanNotBeNull);

                throw new Exception("Invalid Required Type Type: " + obj);
            }

            if (typeof(T) == typeof(VariableGroupCategory))
            {
                // The sheet words map to different enum names: "project" to ProjectSubject and
                // "encounter" to Interval.
                if (objStr == "project")
                    return (T)((object)VariableGroupCategory.ProjectSubject);

                if (objStr == "encounter")
                    return (T)((object)VariableGroupCategory.Interval);

                throw new Exception("Invalid Variable Category Type: " + obj);
            }




            throw new Exception("Invalid Type: " + typeof(T));
        }



        /// <summary>
        /// Copies sheet rows 1 onward into the table, putting sheet column columnNumbers[k] into
        /// table column k. For example, with columns {0, 2} (column 1 had no header), sheet column
        /// 2 fills table column 1. A formula cell gives its displayed text, and any other cell
        /// gives its entry text. A row whose read cells are all empty is skipped.
        /// </summary>
        private static void PopulateTable(DataTable table, IWorksheet sheet, IList<int> columnNumbers)
        {
            var rows = sheet.UsedRange.RowCount;
            if (table == null || rows < 2)
                return;

            var cells = sheet.Cells;

            for (var rowNumber = 1; rowNumber < rows; rowNumber++)
            {
                var row = table.NewRow();
                bool didChange = false;

                var newColumnNumber = -1;
                foreach (var columnNumber in columnNumbers)
                {
                    newColumnNumber++;
                    var cell = cells[rowNumber, columnNumber];
                    var cellText = cell.HasFormula ? cell.Text : cell.Entry;

                    if (!string.IsNullOrEmpty(cellText))
                    {
                        didChange = true;
                        row[newColumnNumber] = cellText;
                    }
                }

                if (didChange)
                {
                    table.Rows.Add(row);
                    // Marks the added row as Unchanged instead of Added.
                    row.AcceptChanges();
                }
            }
        }

    }
}

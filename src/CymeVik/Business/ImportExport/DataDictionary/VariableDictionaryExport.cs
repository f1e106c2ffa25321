/*
 * Writes a data dictionary sheet with one row per variable, each row holding its variable group's
 * details, the variable's own settings and, in the last two columns, its pick list entries or
 * missing value ranges as multi-line text. AddData walks the groups, variables, pick lists and
 * missing values with one forward-only cursor per list, so the lists must be ordered consistently:
 * variables grouped in the order of variableGroups, and pick list and missing value entries
 * grouped by variable in the order of variables. Each Write method takes the current column and
 * returns the next free one, keeping cells aligned with the headers from AddHeaderRow;
 * includeDoubleDataEntry shifts the last two columns right by one.
 */
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;
using SpreadsheetGear;
using SpreadsheetGear.Advanced.Cells;
using System.Collections.Generic;
using System.Text;

namespace CymeVik.Business.ImportExport.DataDictionary
{
    public static class VariableDictionaryExport
    {
        /// <summary>
        /// Separates the entries of one variable inside a single pick list or missing value cell.
        /// </summary>
        public const string NewLine = "\r\n";

        public static void Export(
            IWorksheet worksheet,
            List<IVariableGroup> variableGroups,
            List<IVariableExt> variables,
            List<IPickListElement> pickLists,
            List<IMissingValue> missingValues,
            bool includeDoubleDataEntry)
        {
            var values = (IValues) worksheet;
            // Returns the index of the missing values column: 17, or 18 when the double data entry
            // column is included.
            int endingColumnIndex = AddHeaderRow(values, includeDoubleDataEntry);

            // Data rows are numbered from 1, so the count of written variables is also the index
            // of the last data row.
            int lastRowIndex = AddData(
                values, variableGroups, variables, pickLists, missingValues, includeDoubleDataEntry);

            IRange columnRange = worksheet.Range[0, 0, 0, endingColumnIndex];
            columnRange.ColumnWidth = 20d;
            columnRange.Font.Bold = true;

            // set the last two columns - pick list data and missing value data columns - for text wrap and make
            // them a bit wider.
            double originalRowHeight = worksheet.Cells.RowHeight;
            // Covers the pick list and missing value columns from the header row down to the last
            // data row.
            IRange listDataRange = worksheet.Range[0, endingColumnIndex - 1, lastRowIndex, endingColumnIndex];
            listDataRange.WrapText = true;
            listDataRange.ColumnWidth = 35d;
            // Sets all cells back to the row height read before wrapping was enabled, so rows keep
            // that height even though the list cells hold several lines.
            worksheet.Cells.RowHeight = originalRowHeight;
        }

        /// <summary>
        /// Return the row index of the last row.
        /// </summary>
        private static int AddData(
            IValues values, 
            List<IVariableGroup> variableGroups, 
            List<IVariableExt> variables,
            List<IPickListElement> pickLists, 
            List<IMissingValue> missingValues,
            bool includeDoubleDataEntry)
        {
            // Each index is a cursor into its list that only moves forward, so every list is read
            // once across all groups.
            int variableIndex = 0;
            int pickListIndex = 0;
            int missingValueIndex = 0;
            
            // iterate through the variable groups
            foreach (IVariableGroup variableGroup in variableGroups)
            {
                int variableGroupId = variableGroup.VariableGroupId;

                // iterate through the variables
                while (variableIndex < variables.Count)
                {
                    IVariableExt variableExt = variables[variableIndex];
                    // A variable from another group ends this group and stays at the cursor for
                    // the next one; a variable whose group is never current when the cursor
                    // reaches it is not written.
                    if (variableExt.VariableGroupId != variableGroupId)
                    {
                        // all variables for this variable group have been exhausted.
                        break;
                    }

                    variableIndex++;

                    // Incrementing first makes rows 1-based, so the first variable lands on row 1
                    // below the headers.
                    int rowIndex = variableIndex;
                    int colIndex = 0;

                    // After these two calls colIndex is the pick list column, 16 or 17 depending
                    // on the double data entry flag.
                    colIndex = WriteVariableGroupData(rowIndex, colIndex, variableGroup, values);
                    colIndex = WriteVariableData(rowIndex, colIndex, variableExt, values, includeDoubleDataEntry);

                    // Categorical variables get a pick list cell; other variables that can have
                    // missing values get a cell one column further right, in the missing values
                    // column.
                    if (variableExt.VariableType.IsCategorical())
                    {
                        pickListIndex = WritePickListData(
                            rowIndex, colIndex, pickLists, pickListIndex, variableExt.VariableId, values);
                    }
                    else if(variableExt.VariableType.CanHaveMissingValues())
                    {
                        missingValueIndex = WriteMissingValueData(
                            rowIndex, colIndex + 1, missingValues, missingValueIndex, variableExt.VariableId, values);
                    }

                    // skip any missing values of this variable that were not written
                    while (missingValueIndex < missingValues.Count &&
                           missingValues[missingValueIndex].VariableId == variableExt.VariableId)
                    {
                        // Consumes the missing values of variables that were not given a missing
                        // value cell, so the cursor reaches the next variable's entries; after
                        // WriteMissingValueData nothing is left, since it already stopped at
                        // another variable's entry.
                        missingValueIndex++;
                    }
                }
            }

            return variableIndex;
        }

        private static int AddHeaderRow(IValues values, bool includeDoubleDataEntry)
        {
            // Add the headers to the first row
            int columnIndex = 0;
            values.SetText(0, columnIndex++, "Variable Group Name");
            values.SetText(0, columnIndex++, "Variable Group Description");
            values.SetText(0, columnIndex++, "Category");
            values.SetText(0, columnIndex++, "Variable Name");
            values.SetText(0, columnIndex++, "Type");
            values.SetText(0, columnIndex++, "Code");
            values.SetText(0, columnIndex++, "Data Entry Prompt");
            values.SetText(0, columnIndex++, "Answer Suffix");
            values.SetText(0, columnIndex++, "Variable Description");
            values.SetText(0, columnIndex++, "Min Value");
            values.SetText(0, columnIndex++, "Max Value");
            values.SetText(0, columnIndex++, "Default Value");
            values.SetText(0, columnIndex++, "Length");
            values.SetText(0, columnIndex++, "Required");
            values.SetText(0, columnIndex++, "Active");
            values.SetText(0, columnIndex++, "Exportable");

            if (includeDoubleDataEntry)
            {
                values.SetText(0, columnIndex++, "Double Data Entry");
            }

            // Pick lists and missing values are the last two columns whether or not the double
            // data entry column comes before them.
            values.SetText(0, columnIndex++, "Pick Lists  (Value, Missing, Name)");
            values.SetText(0, columnIndex, "Missing Values (Begin, End, Name)");
            // columnIndex is not advanced after the last header, so the returned value is the last
            // column's index rather than the column count.
            return columnIndex;
        }

        private static int WriteVariableGroupData(
            int rowIndex, int columnIndex, IVariableGroup variableGroup, IValues values)
        {
            values.SetText(rowIndex, columnIndex++, variableGroup.VariableGroupName);
            WriteStringIfNotEmpty(rowIndex, columnIndex++, variableGroup.Description, values);
            values.SetText(rowIndex, columnIndex++, IdConverter.GetCategoryText(variableGroup.Category));
            return columnIndex;
        }

        private static int WriteVariableData(
            int rowIndex, int columnIndex, IVariableExt variable, IValues values, bool includeDoubleDataEntry)
        {
            values.SetText(rowIndex, columnIndex++, variable.VariableName);
            values.SetText(rowIndex, columnIndex++, variable.VariableType.Description);
            values.SetText(rowIndex, columnIndex++, variable.Code);

            WriteStringIfNotEmpty(rowIndex, columnIndex++, variable.DataEntryPrompt, values);
            WriteStringIfNotEmpty(rowIndex, columnIndex++, variable.AnswerControlSuffix, values);
            WriteStringIfNotEmpty(rowIndex, columnIndex++, variable.Description, values);
            WriteStringIfNotEmpty(rowIndex, columnIndex++, variable.MinValue, values);
            WriteStringIfNotEmpty(rowIndex, columnIndex++, variable.MaxValue, values);
            WriteStringIfNotEmpty(rowIndex, columnIndex++, variable.DefaultValue, values);

            // A null FieldSize leaves the Length cell blank but still advances the column, so the
            // later cells stay aligned.
            if (!variable.FieldSize.HasValue)
            {
                columnIndex++;
            }
            else
            {
                values.SetNumber(rowIndex, columnIndex++, variable.FieldSize.Value);
            }

            values.SetText(rowIndex, columnIndex++, IdConverter.GetRequiredTypeText(variable.RequiredType));
            values.SetText(rowIndex, columnIndex++, ImportExportUtils.GetTextForBoolean(variable.IsActive));
            values.SetText(rowIndex, columnIndex++, ImportExportUtils.GetTextForBoolean(variable.IsExportable));

            if (includeDoubleDataEntry)
            {
                values.SetText(rowIndex, columnIndex++, ImportExportUtils.GetTextForBoolean(variable.AllowDoubleDataEntry));
            }
            return columnIndex;
        }

        private static int WritePickListData(
            int rowIndex, int columnIndex, List<IPickListElement> pickLists, int pickListIndex, int variableId, IValues values)
        {
            // With the cursor already past the end, no cell is written and the index comes back
            // unchanged.
            if (pickListIndex >= pickLists.Count)
            {
                return pickListIndex;
            }

            bool isFirstIteration = true;
            var builder = new StringBuilder();
            while (pickListIndex < pickLists.Count)
            {
                IPickListElement pickList = pickLists[pickListIndex];
                // Entries are consumed while they belong to this variable, and the first entry of
                // another variable stops the loop; if the very first entry belongs to another
                // variable, an empty text is written.
                if (pickList.VariableId != variableId)
                {
                    break;
                }

                pickListIndex++;

                if (isFirstIteration)
                {
                    isFirstIteration = false;
                }
                else
                {
                    builder.Append(NewLine);
                }

                // Each entry becomes one line of value, missing flag text and display name,
                // separated by commas; two entries give two such lines joined by NewLine.
                builder.Append(pickList.PickListElementValue)
                    .Append(", ")
                    .Append(ImportExportUtils.GetTextForBoolean(pickList.IsMissingValue))
                    .Append(", ")
                    .Append(pickList.DisplayName);
            }

            values.SetText(rowIndex, columnIndex, builder);

            // Points at the first entry of the next variable, which is where the caller's next
            // call resumes.
            return pickListIndex;
        }

        private static int WriteMissingValueData(
            int rowIndex, int columnIndex, List<IMissingValue> missingValues, int missingValueIndex, int variableId, IValues values)
        {
            if (missingValueIndex >= missingValues.Count)
            {
                return missingValueIndex;
            }

            bool isFirstIteration = true;
            var builder = new StringBuilder();
            while (missingValueIndex < missingValues.Count)
            {
                IMissingValue missingValue = missingValues[missingValueIndex];
                if (missingValue.VariableId != variableId)
                {
                    break;
                }

                missingValueIndex++;

                if (isFirstIteration)
                {
                    isFirstIteration = false;
                }
                else
                {
                    builder.Append(NewLine);
                }

                // Each range becomes one line of begin value, end value and display name, with
                // NewLine between lines, in the same way as the pick list cell.
                builder.Append(missingValue.BeginValue)
                    .Append(", ")
                    .Append(missingValue.EndValue)
                    .Append(", ")
                    .Append(missingValue.DisplayName);
            }

            values.SetText(rowIndex, columnIndex, builder);

            return missingValueIndex;
        }


        private static void WriteStringIfNotEmpty(int rowIndex, int columnIndex, string value, IValues values)
        {
            // Null or empty strings leave the cell untouched instead of writing empty text.
            if (!string.IsNullOrEmpty(value))
            {
                values.SetText(rowIndex, columnIndex, value);
            }
        }
    }
}

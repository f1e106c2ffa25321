/*
 * Writes a data dictionary to a worksheet: row 0 holds 17 header titles, and each following row
 * holds one variable with its group's details, plus either its pick list elements or its missing
 * values packed into a single multi-line cell. AddData moves three forward-only cursors through
 * the variable, pick list and missing value lists together. So the variables must be ordered by
 * group in the same order as variableGroups, and pick lists and missing values must be ordered by
 * variable in the same order as the variables. Export fills the cells first, then formats the
 * header and the two last columns.
 */
using System.Collections.Generic;
using System.Text;
using SpreadsheetGear;
using SpreadsheetGear.Advanced.Cells;
using CymeVik.Business.ImportExport.Common;
using CymeVik.Business.Variables;

namespace CymeVik.Business.ImportExport.DataDictionary
{
    public static class VariableDictionaryExport
    {
        /// <summary>
        /// Separates the entries packed into one pick list or missing value cell.
        /// </summary>
        public const string NewLine = "\r\n";

        public static void Export(
            IWorksheet worksheet, 
            List<IVariableGroup> variableGroups,
            List<IVariableExt> variables, 
            List<IPickListElement> pickLists,
            List<IMissingValue> missingValues)
        {
            // The low-level IValues interface writes cells by zero-based row and column index,
            // without building a range per cell.
            IValues values = (IValues)worksheet;
            // This is the index of the last header column (16), not the count of columns.
            int numberOfColumns = AddHeaderRow(values);

            int numberOfRows = AddData(values, variableGroups, variables, pickLists, missingValues);

            // Covers row 0, columns 0 through 16 inclusive.
            IRange headerRange = worksheet.Range[0, 0, 0, numberOfColumns];
            headerRange.ColumnWidth = 20.0;
            headerRange.Font.Bold = true;

            // The default row height is read before wrapping is turned on and is set again at the
            // end, so that all rows keep this height.
            double rowHeightWhenWrapping = worksheet.Cells.RowHeight;

            // Covers the pick list and missing value columns (15 and 16) from the header down to
            // the last data row; with 3 variables, that is rows 0 to 3.
            IRange commentRange = worksheet.Range[0, numberOfColumns - 1, numberOfRows, numberOfColumns];
            commentRange.WrapText = true;
            commentRange.ColumnWidth = 35.0;

            worksheet.Cells.RowHeight = rowHeightWhenWrapping;
        }

        private static int AddData(IValues values, List<IVariableGroup> variableGroups, List<IVariableExt> variables, 
            List<IPickListElement> pickLists, List<IMissingValue> missingValues)
        {
            // This serves both as the cursor into variables and, after the pre-increment, as the
            // sheet row; variable i lands on row i + 1 because row 0 is the header.
            int rowIndex = 0;
            int pickListIndex = 0;
            int missingValueIndex = 0;

            foreach (IVariableGroup variableGroup in variableGroups)
            {
                int currentVariableGroupId = variableGroup.VariableGroupId;
                // Takes consecutive variables while they belong to the current group. Any
                // variables left after the last group are not written.
                while (rowIndex < variables.Count)
                {
                    IVariableExt variable = variables[rowIndex];
                    if (variable.VariableGroupId != currentVariableGroupId)
                    {
                        break;          // Go to next variable group.
                    }

                    int columnIndex = 0;
                    // Moves the variable cursor forward and yields this variable's sheet row in
                    // one step.
                    int workRowIndex = ++rowIndex;

                    columnIndex = WriteVariableGroupData(workRowIndex, columnIndex, variableGroup, values);
                    columnIndex = WriteVariableData(workRowIndex, columnIndex, variable, values);
                    // The group data fills columns 0-2 and the variable data fills 3-14, so
                    // columnIndex is 15 here. Pick lists go in 15, and missing values go in 16
                    // (columnIndex + 1).
                    if (variable.VariableType.IsCategorical())
                    {
                        pickListIndex = WritePickListData(workRowIndex, columnIndex, pickLists, 
                            pickListIndex, variable.VariableId, values);
                    }
                    else if (variable.VariableType.CanHaveMissingValues())
                    {
                        missingValueIndex = WriteMissingValueData(workRowIndex, columnIndex + 1, 
                            missingValues, missingValueIndex, variable.VariableId, values);
                    }

                    // Moves the missing value cursor past any entries still belonging to this
                    // variable, such as those of a categorical variable that were not written, so
                    // the next variable starts at its own entries.
                    while (missingValueIndex < missingValues.Count)
                    {
                        IMissingValue missingValue = missingValues[missingValueIndex];
                        if (missingValue.VariableId != variable.VariableId)
                        {
                            break;
                        }
                        missingValueIndex++;
                    }
                }
            }

            // Equals the number of variables written, which is also the index of the last data
            // row.
            return rowIndex;
        }

        /// <summary>
        /// The last title is written without a post-increment, so the method returns 16, the index
        /// of the last column.
        /// </summary>
        private static int AddHeaderRow(IValues values)
        {
            int columnIndex = 0;

            values.SetText(0, columnIndex++, "Variable Group Name");
            values.SetText(0, columnIndex++, "Variable Group Description");
            values.SetText(0, columnIndex++, "Category");
            values.SetText(0, columnIndex++, "Variable Name");
            values.SetText(0, columnIndex++, "Type");
            values.SetText(0, columnIndex++, "Code");
            values.SetText(0, columnIndex++, "Data Entry Prompt");
            values.SetText(0, columnIndex++, "Variable Description");
            values.SetText(0, columnIndex++, "Min Value");
            values.SetText(0, columnIndex++, "Max Value");
            values.SetText(0, columnIndex++, "Default Value");
            values.SetText(0, columnIndex++, "Length");
            values.SetText(0, columnIndex++, "Required");
            values.SetText(0, columnIndex++, "Active");
            values.SetText(0, columnIndex++, "Exportable");
            values.SetText(0, columnIndex++, "Pick Lists  (Value, Missing, Name)");
            values.SetText(0, columnIndex, "Missing Values (Begin, End, Name)");

            return columnIndex;
        }

        /// <summary>
        /// Writes three cells starting at columnIndex and returns the next free column.
        /// </summary>
        private static int WriteVariableGroupData(int rowIndex, int columnIndex, 
            IVariableGroup variableGroup, IValues values)
        {
            values.SetText(rowIndex, columnIndex++, variableGroup.VariableGroupName);
            // A null or empty description leaves the cell blank.
            WriteStringIfNotEmpty(rowIndex, columnIndex++, variableGroup.Description, values);
            values.SetText(rowIndex, columnIndex++, IdConverter.GetCategoryText(variableGroup.Category));

            return columnIndex;
        }

        /// <summary>
        /// Writes twelve cells starting at columnIndex and returns the next free column.
        /// </summary>
        private static int WriteVariableData(int rowIndex, int columnIndex, IVariableExt variable, IValues values)
        {
            values.SetText(rowIndex, columnIndex++, variable.VariableName);
            values.SetText(rowIndex, columnIndex++, variable.VariableType.Description);
            values.SetText(rowIndex, columnIndex++, variable.DataExportName);

            WriteStringIfNotEmpty(rowIndex, columnIndex++, variable.DataEntryPrompt, values);
            WriteStringIfNotEmpty(rowIndex, columnIndex++, variable.Description, values);
            WriteStringIfNotEmpty(rowIndex, columnIndex++, variable.MinValue, values);
            WriteStringIfNotEmpty(rowIndex, columnIndex++, variable.MaxValue, values);
            WriteStringIfNotEmpty(rowIndex, columnIndex++, variable.DefaultValue, values);

            // When there is no field size, the column is skipped but still counted, so the later
            // columns stay aligned with the header.
            if (variable.FieldSize != null)
            {
                values.SetNumber(rowIndex, columnIndex++, (double)variable.FieldSize);
            }
            else
            {
                columnIndex++;
            }

            values.SetText(rowIndex, columnIndex++, IdConverter.GetRequiredTypeText(variable.RequiredType));
            values.SetText(rowIndex, columnIndex++, 
                ImportExportUtils.GetTextForBoolean(variable.IsActive));
            values.SetText(rowIndex, columnIndex++, ImportExportUtils.GetTextForBoolean(variable.IsExportable));

            return columnIndex;
        }

        /// <summary>
        /// Joins the consecutive elements for variableId, starting at the cursor, as "value,
        /// missing flag, display name" lines separated by NewLine. It writes them to one cell and
        /// returns the advanced cursor.
        /// </summary>
        private static int WritePickListData(int rowIndex, int columnIndex, List<IPickListElement> pickLists, 
            int pickListIndex, int variableId, IValues values)
        {
            // With the cursor already at the end, nothing is written and the cursor is returned
            // unchanged.
            if (pickListIndex >= pickLists.Count)
            {
                return pickListIndex;
            }

            bool isFirstRow = true;
            StringBuilder builder = new StringBuilder();
            while (pickListIndex < pickLists.Count)
            {
                IPickListElement pickList = pickLists[pickListIndex];
                // The list is ordered by variable, so the first element of another variable ends
                // this variable's run. If it is the very first element, an empty builder is
                // written.
                if (pickList.VariableId != variableId)
                {
                    break;
                }
                pickListIndex++;
                if (isFirstRow)
                {
                    isFirstRow = false;
                }
                else
                {
                    builder.Append(NewLine);
                }
                builder.Append(pickList.PickListElementValue).Append(", ")
                    .Append(ImportExportUtils.GetTextForBoolean(pickList.IsMissingValue)).Append(", ")
                    .Append(pickList.DisplayName);
            }

            values.SetText(rowIndex, columnIndex, builder);
            return pickListIndex;
        }

        /// <summary>
        /// Works the same way as WritePickListData, but for missing values, with each line in the
        /// form "begin, end, display name".
        /// </summary>
        private static int WriteMissingValueData(int rowIndex, int columnIndex, List<IMissingValue> missingValues, 
            int missingValueIndex, int variableId, IValues values)
        {
            if (missingValueIndex >= missingValues.Count)
            {
                return missingValueIndex;
            }

            bool isFirstRow = true;

            StringBuilder builder = new StringBuilder();
            while (missingValueIndex < missingValues.Count)
            {
                IMissingValue missingValue = missingValues[missingValueIndex];
                if (missingValue.VariableId != variableId)
                {
                    break;
                }
                missingValueIndex++;
                if (isFirstRow)
                {
                    isFirstRow = false;
                }
                else
                {
                    builder.Append(NewLine);
                }

                builder.Append(missingValue.BeginValue).Append(", ")
                    .Append(missingValue.EndValue).Append(", ")
                    .Append(missingValue.DisplayName);
            }

            values.SetText(rowIndex, columnIndex, builder);
            return missingValueIndex;
        }

        /// <summary>
        /// Null or empty values leave the cell untouched, rather than writing an empty string.
        /// </summary>
        private static void WriteStringIfNotEmpty(int rowIndex, int columnIndex, string value, IValues values)
        {
            if (!string.IsNullOrEmpty(value))
            {
                values.SetText(rowIndex, columnIndex, value);
            }
        }
    }
}

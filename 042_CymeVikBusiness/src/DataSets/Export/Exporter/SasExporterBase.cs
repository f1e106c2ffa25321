/*
 * Generates a SAS program that reads the CSV data written by the base class.
 * ProcessDataDefinitions walks the columns once and fills seven buffers with informat, format,
 * input, label, value-label and missing-value statements, adding each column's width to
 * MaxDataRowLength. The other protected methods then emit those buffers: value labels inside proc
 * format, the data step that reads the file, and a footer of two more data steps that recode
 * missing values and attach value labels. ProcessDataDefinitions must therefore run before the
 * emitting methods, and because the buffers are never cleared, one instance serves one export.
 */
using System.Data;
using System.IO;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets.Export.Exporter
{
    public abstract class SasExporterBase : CsvDataWriter
    {
        /// <summary>
        /// Every generated data step reads and writes the SAS data set of this name.
        /// </summary>
        protected const string DataSetName = "DataSet";
        
        /// <summary>
        /// Cap for text columns with no field size, used both to shorten the CSV values and as the
        /// width in their $N. formats.
        /// </summary>
        private const int MaxTextLength = 255;
        private const int BooleanLength = 2;
        private const int DateLength = 11;
        private const int NumberLength = 14;

        /// <summary>
        /// These buffers are filled by ProcessDataDefinitions and its helpers and read by the
        /// Append and Write methods. Each append adds to whatever earlier calls left behind.
        /// </summary>
        private readonly StringBuilderExt _inFormat = new StringBuilderExt();
        private readonly StringBuilderExt _format = new StringBuilderExt();
        private readonly StringBuilderExt _input = new StringBuilderExt();
        private readonly StringBuilderExt _labels = new StringBuilderExt();
        private readonly StringBuilderExt _missingValueTransformationDefintions = new StringBuilderExt();
        private readonly StringBuilderExt _pickListAndMissingValuesLabelDeclarations = new StringBuilderExt();
        private readonly StringBuilderExt _pickListElementValuesToVariablesAssignments = new StringBuilderExt();

        /// <summary>
        /// Sum of per-column widths: 14 for each numeric or categorical column, 2 for each
        /// checkbox, 11 for each date, and field size plus one for each text column. For example,
        /// one numeric column, one date column and one text column with no field size give 14 + 11
        /// + 256 = 281.
        /// </summary>
        public int MaxDataRowLength { get; private set; }

        protected void AddData(StreamWriter writer, DataSetCrossTabData data)
        {
            // Shortens text columns that have no field size to MaxTextLength, the same width
            // declared in their $N. formats.
            AddData(writer, data, MaxTextLength);
        }

        protected void AppendPickListAndMissingValuesLabels(StringBuilderExt builder)
        {
            builder.Append(@"
/*
 * Define value labels.  Notice that SAS missing values have been substituted 
 * for the numeric values actually stored in CymeVik.
 */
");
            builder.AppendLine("proc format;");
            // Holds one value statement per categorical or checkbox column, plus one per numeric
            // column that has missing-value rows.
            builder.Append(_pickListAndMissingValuesLabelDeclarations);
            builder.AppendLine("run;");
            builder.AppendLine();
        }

        protected void AppendDataFormats(StringBuilderExt builder, string infileLine)
        {           
            builder.Append(@"
/*
 * Define the data.
 */
");
            builder.AppendLineFormat("data {0};", DataSetName);
            // infileLine is supplied by the caller and written on its own line right after the
            // data statement.
            builder.AppendLineFormat(infileLine);
            builder.AppendLine(_inFormat);
            builder.AppendLine(_format);
            // The input list names every column in column order, matching the CSV field order;
            // text columns carry a $ marker.
            builder.AppendLine("input");
            builder.Append(_input);
            builder.AppendLine(";");

            builder.Append(@"
	/*
	* Define labels for the variables
	*/
");
            // The method ends after the label statements and writes no run; line of its own.
            builder.Append(_labels);
        }

        protected void WriteCodeFileFooter(StreamWriter writer)
        {
            StringBuilderExt builder = new StringBuilderExt();
            builder.Append(@"
/*
 * Transform the missing data to match the values
 * defined at the begining of the file.
 */
");        
            // First step: for each missing-value range, replaces the stored number with a SAS
            // special missing value such as .A.
            builder.AppendLineFormat("data {0};", DataSetName);
            builder.AppendLineFormat("\tset {0};", DataSetName);
            builder.Append(_missingValueTransformationDefintions);
            builder.AppendLine("run;");
            builder.AppendLine();
            builder.Append(@"
/*
 * Assign value labels to the appropriate variables.
 */
");        
            // Second step: applies each categorical or checkbox column's value format, named after
            // its export name with a trailing underscore.
            builder.AppendLineFormat("data {0};", DataSetName);
            builder.AppendLineFormat("\tset {0};", DataSetName);
            builder.Append(_pickListElementValuesToVariablesAssignments);
            builder.AppendLine("run;");

            writer.Write(builder);
        }

        private void HandleDateDataDefinition(string exportColumnName, string displayColumnName)
        {
            _labels.AppendLineFormat("\tlabel {0}=\"{1}\";", exportColumnName, displayColumnName);
            // mmddyy10. reads and displays dates as month, day and year in ten characters.
            _inFormat.AppendLineFormat("\tinformat {0} mmddyy10. ;", exportColumnName);
            _format.AppendLineFormat("\tformat {0} mmddyy10. ;", exportColumnName);
            _input.AppendLineFormat("\t\t{0} ", exportColumnName);
            MaxDataRowLength += DateLength;
        }

        private void HandleTextDataDefinition(string exportColumnName, string displayColumnName, SpssColumnAttributesValue columnAttributes)
        {
            // Uses the column's field size when it is non-zero and 255 otherwise; the row length
            // below adds one more character on top of that width.
            int maxTextLength = GetFieldSizeForTextVariable(columnAttributes, MaxTextLength);
            _labels.AppendLineFormat("\tlabel {0}=\"{1}\";", exportColumnName, displayColumnName);
            _inFormat.AppendLineFormat("\tinformat {0} ${1}. ;", exportColumnName, maxTextLength);
            _format.AppendLineFormat("\tformat {0} ${1}. ;", exportColumnName, maxTextLength);
            _input.AppendLineFormat("\t\t{0} $", exportColumnName);
            MaxDataRowLength += maxTextLength + 1;
        }

        private void HandleCategoricalAndCheckboxDataDefinition(string exportColumnName, string displayColumnName,
                                                                DataSetExportMetaData metaData, SpssColumnAttributesValue columnAttributes)
        {
            _labels.AppendLineFormat("\tlabel {0}=\"{1}\";", exportColumnName, displayColumnName);
            _inFormat.AppendLineFormat("\tinformat {0} best32. ;", exportColumnName);
            _format.AppendLineFormat("\tformat {0} best32. ;", exportColumnName);
            _input.AppendLineFormat("\t\t{0} ", exportColumnName);

            // The {0}_. format refers to the value {0}_ statement that AddPickListValues writes
            // for the same column.
            _pickListElementValuesToVariablesAssignments.AppendLineFormat("\tformat {0} {0}_. ;", exportColumnName);

            bool isCheckbox = columnAttributes.VariableType == VariableType.CHECKBOX;
            AddPickListValues(metaData, columnAttributes, isCheckbox);

            MaxDataRowLength += isCheckbox ? BooleanLength : NumberLength;
        }
        
        private void HandleNumericDataDefinition(string exportColumnName, string displayColumnName,
                                                 DataSetExportMetaData metaData, SpssColumnAttributesValue columnAttributes)
        {
            _labels.AppendLineFormat("\tlabel {0}=\"{1}\";", exportColumnName, displayColumnName);
            _inFormat.AppendLineFormat("\tinformat {0} best32. ;", exportColumnName);
            _format.AppendLineFormat("\tformat {0} best32. ;", exportColumnName);
            _input.AppendLineFormat("\t\t{0} ", exportColumnName);
            
            AddNumericMissingValues(metaData, columnAttributes);

            MaxDataRowLength += NumberLength;
        }

        protected void ProcessDataDefinitions(DataSetCrossTabData data)
        {
            int columCount = data.MetaData.NumberOfColumns;
            for (int columnIndex = 0; columnIndex < columCount; columnIndex++)
            {
                SpssColumnAttributesValue columnAttributes = GetColumnAttributesValue(data, columnIndex);
                string exportColumnName = columnAttributes.ExportName;
                // Doubles quotes in the display name so it stays valid inside the quoted label
                // string.
                string displayCoulmName = columnAttributes.DisplayName.Replace("\"", "\"\"");

                VariableType columnVariableType = columnAttributes.VariableType;

                // Numeric and numeric-calculation columns are checked first. A type that matches
                // none of the four branches stops processing with an exception, leaving the
                // buffers holding only the columns before it.
                if (columnVariableType == VariableType.NUMERIC || columnVariableType == VariableType.NUMERIC_CALCULATION)
                {
                    // NOTE: You can't use calculation name for analysis in SPSS
                    HandleNumericDataDefinition(exportColumnName, displayCoulmName, data.MetaData, columnAttributes);
                }
                else if (columnVariableType.IsCategorical() || columnVariableType == VariableType.CHECKBOX)
                {
                    HandleCategoricalAndCheckboxDataDefinition(exportColumnName, displayCoulmName, data.MetaData, columnAttributes);
                }
                else if (columnVariableType.IsTextDocumentOrMemo())
                {
                    HandleTextDataDefinition(exportColumnName, displayCoulmName, columnAttributes);
                }
                else if (columnVariableType == VariableType.DATE)
                {
                    HandleDateDataDefinition(exportColumnName, displayCoulmName);
                }
                else
                {
                    throw new System.Exception("While adding variables, found unexpected VariableType: " + columnVariableType);
                }
            }
        }

        private void AddPickListValues(DataSetExportMetaData metaData, SpssColumnAttributesValue columnAttributes, bool isCheckbox)
        {
            // Checkbox columns share one set of rows, while other categorical columns use the rows
            // for their own column definition, which can include missing values.
            DataRowView[] rows = isCheckbox ? metaData.PickListViewForCheckboxVariables : metaData.GetPickListAndMissingValuesViewForColumn(columnAttributes.ColumnDefinition);
            if (rows == null || rows.Length == 0)
            {
                // Throws rather than emit a value statement with no entries for a column whose
                // format assignment refers to it.
                throw new System.Exception("No Pick List Elements found for variable with export name: " + columnAttributes.ExportName);
            }

            _pickListAndMissingValuesLabelDeclarations.AppendFormat("\tvalue {0}_ ", columnAttributes.ExportName);
            int missingValueIndex = 0;
            foreach (DataRowView row in rows)
            {
                decimal elementValue = (decimal)row["VariablePickListElementValue"];
                string labelValue = elementValue.ToString();
                string label = (string)row["DisplayName"];

                // For non-checkbox columns, each missing-value row gets the next special missing
                // code in sequence. For example, elements 1 "Yes", 2 "No" and missing 99 "Unknown"
                // produce 1="Yes" 2="No" .A="Unknown", plus the line if X ge 99 AND X le 99 then X
                // = .A;.
                if (!isCheckbox && (bool)row["IsMissingValue"])
                {
                    // missing values are mapped to the SAS special missing values .A, .B, ...
                    labelValue = string.Format(".{0}", (char)('A' + missingValueIndex++));
                    _missingValueTransformationDefintions.AppendLineFormat("\tif {0} ge {1} AND {0} le {2} then {0} = {3};",
                        columnAttributes.ExportName, elementValue, elementValue, labelValue);
                }

                //Replace double quotes with two double quotes
                label = label.Replace("\"", "\"\"");
                // Each label goes on its own indented line, keyed by the element value or by its
                // special missing code.
                _pickListAndMissingValuesLabelDeclarations.AppendFormat("\r\n\t\t{0}=\"{1}\" ", labelValue, label);
            }
            _pickListAndMissingValuesLabelDeclarations.Append(";");
            _pickListAndMissingValuesLabelDeclarations.AppendLine();
        }

        private void AddNumericMissingValues(DataSetExportMetaData metaData, SpssColumnAttributesValue columnAttributes)
        {
            // Unlike pick-list columns, a numeric column with no rows simply returns, so it gets
            // no value statement and no recoding.
            DataRowView[] rows = metaData.GetPickListAndMissingValuesViewForColumn(columnAttributes.ColumnDefinition);
            if (rows == null || rows.Length == 0)
            {
                return;
            }

            _pickListAndMissingValuesLabelDeclarations.AppendFormat("\tvalue {0}_ ", columnAttributes.ExportName);
            int missingValueIndex = 0;
            foreach (DataRowView row in rows)
            {
                string label = (string)row["DisplayName"];
                // Every row here is a missing-value range, so the codes run .A, .B and onward in
                // row order.
                string missingValue = string.Format(".{0}", (char)('A' + missingValueIndex++));
                decimal missingValueBegin = (decimal)row["MissingValueBegin"];
                // A null end makes the range a single value: begin -99 with no end yields if X ge
                // -99 AND X le -99 then X = .A;.
                decimal missingValueEnd = row["MissingValueEnd"] == System.DBNull.Value ? missingValueBegin : (decimal)row["MissingValueEnd"];

                _missingValueTransformationDefintions.AppendLineFormat("\tif {0} ge {1} AND {0} le {2} then {0} = {3};",
                    columnAttributes.ExportName, missingValueBegin, missingValueEnd, missingValue);

                //Replace double quotes with two double quotes
                label = label.Replace("\"", "\"\"");
                _pickListAndMissingValuesLabelDeclarations.AppendFormat("\r\n\t\t{0}=\"{1}\" ", missingValue, label);
            }
            _pickListAndMissingValuesLabelDeclarations.Append(";");
            _pickListAndMissingValuesLabelDeclarations.AppendLine();
        }

    }
}

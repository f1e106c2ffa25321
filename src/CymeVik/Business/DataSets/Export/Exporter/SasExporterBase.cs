/*
 * Generates the pieces of a SAS program that reads the CSV data written by the inherited AddData.
 * ProcessDataDefinitions walks the columns and fills private builders with labels, informats,
 * formats, input names, value-label declarations, missing-value recodes and format assignments,
 * while adding up MaxDataRowLength. The Append and Write methods then emit those builders as a
 * proc format block, a data step and footer data steps. They therefore produce their variable
 * sections only after ProcessDataDefinitions has run. Dates are written as yyyy-MM-dd to match the
 * yymmdd10. informat, and text is limited to MaxTextLength.
 */
using System;
using System.Data;
using System.IO;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets.Export.Exporter
{
    public abstract class SasExporterBase : CsvDataWriter
    {
        /// <summary>
        /// Caps text columns both when their SAS width is computed and when their data is written.
        /// </summary>
        private const int MaxTextLength = 32767;

        /// <summary>
        /// Per-column width estimates that are summed into MaxDataRowLength; text columns add their
        /// field size plus one instead.
        /// </summary>
        private const int BooleanLength = 2;
        private const int DateLength = 11;
        private const int NumberLength = 13;

        protected const string DataSetName = "DataSet";

        /// <summary>
        /// Summed per column and never reset, so a second ProcessDataDefinitions call on the same
        /// instance doubles it. Example: one numeric, one date and one text column of size 20 give
        /// 13 + 11 + 21 = 45.
        /// </summary>
        public int MaxDataRowLength { get; private set; }

        private readonly StringBuilderExt _inFormat = new StringBuilderExt();
        private readonly StringBuilderExt _format = new StringBuilderExt();
        private readonly StringBuilderExt _input = new StringBuilderExt();
        private readonly StringBuilderExt _labels = new StringBuilderExt();
        private readonly StringBuilderExt _missingValueTransformationDefinitions = new StringBuilderExt();

        private readonly StringBuilderExt _pickListAndMissingValuesLabelDeclarations = new StringBuilderExt();
        private readonly StringBuilderExt _assignPicklistAndMissingValueLabelsToValues = new StringBuilderExt();

        /// <summary>
        /// The fixed format matches the ten-character year-month-day yymmdd10. informat declared
        /// for date columns.
        /// </summary>
        protected SasExporterBase()
            : base("yyyy-MM-dd")
        {
        }

        protected void AddData(StreamWriter writer, DataSetCrossTabData data)
        {
            AddData(writer, data, MaxTextLength);
        }

        /// <summary>
        /// Emits nothing when no column produced a value format; otherwise wraps all the
        /// declarations in one proc format ... run; block.
        /// </summary>
        protected void AppendPickListAndMissingValuesLabels(StringBuilderExt builder)
        {
            if (_pickListAndMissingValuesLabelDeclarations.Length == 0)
                return;

            builder.Append(@"
/*
 * Define value labels for categorical variables.
 * Also provides labels for any missing values
 * that were defined in Cymevik.
 */
");
            builder.AppendLine("proc format;");
            builder.Append(_pickListAndMissingValuesLabelDeclarations);
            builder.AppendLine("run;");
            builder.AppendLine();
        }

        /// <summary>
        /// infileLine is placed right after the data statement. The informat, format, input and
        /// label lines follow in column order, as collected by ProcessDataDefinitions.
        /// </summary>
        protected void AppendDataFormats(StringBuilderExt builder, string infileLine)
        {
            builder.Append(@"
/*
 * Define the data.
 */
");
            builder.AppendLineFormat("data {0};", DataSetName);
            builder.AppendLineFormat(infileLine);
            builder.AppendLine(_inFormat);
            builder.AppendLine(_format);

            // Builds the SAS input statement from the names collected per column; text names carry
            // a $, which marks them as character variables.
            builder.AppendLine("input");
            builder.Append(_input);
            builder.AppendLine(";");

            builder.Append(@"
	/*
	* Define labels for the variables
	*/
");
            builder.Append(_labels);
        }

        /// <summary>
        /// Emits up to two data steps that rewrite DataSet in place: first the missing-value
        /// recodes, then the format assignments that attach value labels. Either step is skipped
        /// when nothing was collected for it.
        /// </summary>
        protected void WriteCodeFileFooter(StreamWriter writer)
        {
            var builder = new StringBuilderExt();
            if (_missingValueTransformationDefinitions.Length > 0)
            {
                builder.Append(@"
/*
 * Transform the missing data to match the values
 * defined at the begining of the file.
 */
");
                builder.AppendLineFormat("data {0};", DataSetName);
                builder.AppendLineFormat("\tset {0};", DataSetName);
                builder.Append(_missingValueTransformationDefinitions);
                builder.AppendLine("run;");
                builder.AppendLine();
            }

            if (_assignPicklistAndMissingValueLabelsToValues.Length > 0)
            {
                builder.Append(@"
/*
 * Assign value labels to the appropriate variables.
 */
");
                builder.AppendLineFormat("data {0};", DataSetName);
                builder.AppendLineFormat("\tset {0};", DataSetName);
                builder.Append(_assignPicklistAndMissingValueLabelsToValues);
                builder.AppendLine("run;");
            }

            writer.Write(builder);
        }

        private void HandleDateDataDefinition(string exportColumnName, string displayColumnName)
        {
            // Labels are written for every column type; the display name already has its quotes
            // doubled.
            _labels.AppendLineFormat("\tlabel {0}=\"{1}\";", exportColumnName, displayColumnName);

            _inFormat.AppendLineFormat("\tinformat {0} yymmdd10. ;", exportColumnName);
            _format.AppendLineFormat("\tformat {0} yymmdd10. ;", exportColumnName);
            _input.AppendLineFormat("\t\t{0} ", exportColumnName);

            MaxDataRowLength += DateLength;
        }

        private void HandleTextDataDefinition(string exportColumnName, string displayColumnName, SpssColumnAttributesValue columnAttributes)
        {
            int fieldSize = GetFieldSizeForTextVariable(columnAttributes, MaxTextLength);
            _labels.AppendLineFormat("\tlabel {0}=\"{1}\";", exportColumnName, displayColumnName);
            _inFormat.AppendLineFormat("\tinformat {0} ${1}. ;", exportColumnName, fieldSize);
            _format.AppendLineFormat("\tformat {0} ${1}. ;", exportColumnName, fieldSize);
            _input.AppendLineFormat("\t\t{0} $", exportColumnName);

            MaxDataRowLength += fieldSize + 1;
        }

        private void HandleCategoricalAndCheckboxDataDefinition(string exportColumnName, string displayColumnName, DataSetExportMetaData metaData, SpssColumnAttributesValue columnAttributes)
        {
            _labels.AppendLineFormat("\tlabel {0}=\"{1}\";", exportColumnName, displayColumnName);
            _inFormat.AppendLineFormat("\tinformat {0} best32. ;", exportColumnName);
            _format.AppendLineFormat("\tformat {0} best32. ;", exportColumnName);

            _input.AppendLineFormat("\t\t{0} ", exportColumnName);
            // Links the variable to the value format named after it with a trailing underscore,
            // which AddPickListValues declares.
            _assignPicklistAndMissingValueLabelsToValues.AppendLineFormat("\tformat {0} {0}_. ;", exportColumnName);

            bool isCheckbox = columnAttributes.VariableType == VariableType.Checkbox;
            // Throws when the column has no pick list entries, so every categorical or checkbox
            // column needs at least one entry.
            AddPickListValues(metaData, columnAttributes, isCheckbox);

            if (isCheckbox)
            {
                MaxDataRowLength += BooleanLength;
            }
            else
            {
                MaxDataRowLength += NumberLength;
            }
        }

        private void HandleNumericDataDefinition(string exportColumnName, string displayColumnName, DataSetExportMetaData metaData, SpssColumnAttributesValue columnAttributes)
        {
            _labels.AppendLineFormat("\tlabel {0}=\"{1}\";", exportColumnName, displayColumnName);

            _inFormat.AppendLineFormat("\tinformat {0} best32. ;", exportColumnName);
            _format.AppendLineFormat("\tformat {0} best32. ;", exportColumnName);

            _input.AppendLineFormat("\t\t{0} ", exportColumnName);

            // A format is assigned only when the column has missing-value entries, because
            // otherwise no matching value format is declared.
            if (AddNumericMissingValues(metaData, columnAttributes))
            {
                _assignPicklistAndMissingValueLabelsToValues.AppendLineFormat("\tformat {0} {0}_. ;", exportColumnName);
            }

            MaxDataRowLength += NumberLength;
        }

        protected void ProcessDataDefinitions(DataSetCrossTabData data)
        {
            int numberOfColumns = data.MetaData.NumberOfColumns;
            for (int columnIndex = 0; columnIndex < numberOfColumns; columnIndex++)
            {
                SpssColumnAttributesValue columnAttributes = GetColumnAttributesValue(data, columnIndex);
                string exportColumnName = columnAttributes.ExportName;
                // Doubling the quotes keeps display names valid inside the double-quoted label
                // strings.
                string displayColumnName = columnAttributes.DisplayName.Replace("\"", "\"\"");
                VariableType variableType = columnAttributes.VariableType;

                if ((variableType == VariableType.Numeric) || (variableType == VariableType.NumericCalculation))
                {
                    HandleNumericDataDefinition(exportColumnName, displayColumnName, data.MetaData, columnAttributes);
                }
                else if (variableType.IsCategorical() || (variableType == VariableType.Checkbox))
                {
                    HandleCategoricalAndCheckboxDataDefinition(exportColumnName, displayColumnName, data.MetaData, columnAttributes);
                }
                else if (variableType.IsTextDocumentOrMemo())
                {
                    HandleTextDataDefinition(exportColumnName, displayColumnName, columnAttributes);
                }
                else if (variableType == VariableType.Date)
                {
                    HandleDateDataDefinition(exportColumnName, displayColumnName);
                }
                else
                    throw new Exception("While adding variables, found unexpected VariableType: " + variableType);
            }
        }

        /// <summary>
        /// Declares a value format named exportName_ that lists each entry's value and label.
        /// Checkboxes use the shared checkbox pick list and never recode missing values. For other
        /// columns, each entry marked missing gets the next special missing code (.A, .B and so on)
        /// plus a recode line. Example: entries 1 "Yes", 2 "No" and 99 "Unknown" marked missing
        /// give 1="Yes", 2="No", .A="Unknown" and "if X ge 99 AND X le 99 then X = .A;".
        /// </summary>
        private void AddPickListValues(DataSetExportMetaData metaData, SpssColumnAttributesValue columnAttributes, bool isCheckbox)
        {
            DataRowView[] pickListElements = isCheckbox ? metaData.PickListViewForCheckboxVariables : metaData.GetPickListAndMissingValuesViewForColumn(columnAttributes.ColumnDefinition);
            if (pickListElements == null || pickListElements.Length == 0)
                throw new Exception("No Pick List Elements found for variable with export name: " + columnAttributes.ExportName);

            _pickListAndMissingValuesLabelDeclarations.AppendFormat("\tvalue {0}_ ", columnAttributes.ExportName);
            int missingValIndex = 0;
            foreach (DataRowView pickListElement in pickListElements)
            {
                double value = (double)pickListElement["VariablePickListElementValue"];
                string valueString = value.ToString();
                string displayName = (string)pickListElement["DisplayName"];
                if (!isCheckbox && (bool)pickListElement["IsMissingValue"])
                {
                    // The counter only advances on missing entries, so regular values keep their
                    // numbers and missing ones are lettered in order of appearance.
                    valueString = string.Format(".{0}", (char)('A' + missingValIndex++));
                    _missingValueTransformationDefinitions.AppendLineFormat("\tif {0} ge {1} AND {0} le {2} then {0} = {3};", columnAttributes.ExportName, value, value, valueString);
                }

//                Sas code files can't get by with a simple '\r\n'
                displayName = displayName.Replace("\"", "\"\"");
                _pickListAndMissingValuesLabelDeclarations.AppendFormat(Environment.NewLine + "\t\t{0}=\"{1}\" ", valueString, displayName);
            }
            // The closing semicolon ends the value statement after all its entries.
            _pickListAndMissingValuesLabelDeclarations.Append(";");
            _pickListAndMissingValuesLabelDeclarations.AppendLine();
        }

        /// <summary>
        /// Works like AddPickListValues, but every row is a missing range, and a null
        /// MissingValueEnd makes a single-value range. Example: a first row with begin 997 and end
        /// 999 yields "if X ge 997 AND X le 999 then X = .A;" and a label for .A. Returns false,
        /// declaring nothing, when the column has no rows.
        /// </summary>
        private bool AddNumericMissingValues(DataSetExportMetaData metaData, SpssColumnAttributesValue columnAttributes)
        {
            DataRowView[] missingValues = metaData.GetPickListAndMissingValuesViewForColumn(columnAttributes.ColumnDefinition);
            if (missingValues == null || missingValues.Length == 0)
                return false;

            _pickListAndMissingValuesLabelDeclarations.AppendFormat("\tvalue {0}_ ", columnAttributes.ExportName);
            int missingValIndex = 0;
            foreach (DataRowView pickListElement in missingValues)
            {
                var displayName = (string)pickListElement["DisplayName"];
                string valueString = string.Format(".{0}", (char)('A' + missingValIndex++));
                var valueBegin = (double)pickListElement["MissingValueBegin"];
                double valueEnd = pickListElement["MissingValueEnd"] == DBNull.Value ? valueBegin : (double)pickListElement["MissingValueEnd"];

                _missingValueTransformationDefinitions.AppendLineFormat("\tif {0} ge {1} AND {0} le {2} then {0} = {3};", columnAttributes.ExportName, valueBegin, valueEnd, valueString);

//                Sas code files can't get by with a simple '\r\n'
                displayName = displayName.Replace("\"", "\"\"");
                _pickListAndMissingValuesLabelDeclarations.AppendFormat(Environment.NewLine + "\t\t{0}=\"{1}\" ", valueString, displayName);
            }
            _pickListAndMissingValuesLabelDeclarations.Append(";");
            _pickListAndMissingValuesLabelDeclarations.AppendLine();
            return true;
        }
    }
}

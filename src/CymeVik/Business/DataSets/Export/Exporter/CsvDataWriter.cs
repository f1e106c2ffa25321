/*
 * Writes dataset rows as comma-separated text: a header line of column names, then one line per
 * row whose fields are read in order from DataSetCrossTabData. Both methods look up each column's
 * attributes through the base class. They end every field with the delimiter, including the last
 * one. Text-like fields are cut to a field size, flattened onto one line and quoted when needed,
 * numbers pass through unchanged, and dates are reformatted with the format given to the
 * constructor.
 */
using System;
using System.IO;
using System.Text;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets.Export.Exporter
{
    public class CsvDataWriter : StatPackageExporterBase
    {
        private readonly string _exportDateFormat;

        public const char Delimiter = ',';

        /// <summary>
        /// A null or empty format makes dates fall back to the current culture's short date form.
        /// </summary>
        public CsvDataWriter(string exportDateFormat = null)
        {
            _exportDateFormat = exportDateFormat;
        }

        /// <summary>
        /// Each row consumes exactly NumberOfColumns values from GetNextValue, so the column loop
        /// must not skip or stop early, or later rows shift. maxTextLength is passed to
        /// GetFieldSizeForTextVariable together with each text column's attributes.
        /// </summary>
        protected void AddData(StreamWriter writer, DataSetCrossTabData data, int maxTextLength)
        {
            int numberOfColumns = data.MetaData.NumberOfColumns;
            bool showValueForCategoricalVariables = data.MetaData.ExportOptions.ShowCategoricalVariableValue;

            var sb = new StringBuilder();
            while (data.HasAnotherRow())
            {
                for (int columnIndex = 0; columnIndex < numberOfColumns; columnIndex++)
                {
                    string value = data.GetNextValue();
                    SpssColumnAttributesValue columnAttributes = GetColumnAttributesValue(data, columnIndex);
                    VariableType variableType = columnAttributes.VariableType;
                    // Categorical columns go down the text path unless
                    // ShowCategoricalVariableValue is set; in that case they fall through to the
                    // later branches.
                    if (variableType.IsTextDocumentOrMemo() || (!showValueForCategoricalVariables && variableType.IsCategorical()))
                    {
                        int fieldSize = GetFieldSizeForTextVariable(columnAttributes, maxTextLength);
                        // Only values longer than the field size go through
                        // StringUtils.GetShortString with that size.
                        if (value.Length > fieldSize)
                        {
                            value = StringUtils.GetShortString(fieldSize, value);
                        }
                        // The two-character break is replaced first so that it becomes one space,
                        // not two.
                        value = value.Replace("\r\n", " ").Replace('\r', ' ').Replace('\n', ' ');
                        // Quoting runs after line breaks are removed, so a quoted field never
                        // spans lines.
                        value = QuoteIfContainsDelimiterOrQuotes(value);
                        sb.Append(value).Append(Delimiter);
                    }
                    else if (variableType.HasNumericValue())
                    {
                        sb.Append(value).Append(Delimiter);
                    }
                    else if (variableType == VariableType.Date)
                    {
                        // An empty date stays an empty field instead of being parsed.
                        if (value != "")
                        {
                            DateTime dateTime = DateUtils.Parse(value);
                            if (string.IsNullOrEmpty(_exportDateFormat))
                            {
                                sb.Append(dateTime.ToShortDateString()).Append(Delimiter);
                            }
                            else
                            {
                                sb.Append(dateTime.ToString(_exportDateFormat)).Append(Delimiter);
                            }
                        }
                        else
                        {
                            sb.Append("").Append(Delimiter);
                        }
                    }
                    else
                        throw new Exception("While adding data, found unexpected VariableType: " + variableType);
                }

                // End line
                sb.AppendLine();

                // Write data out to the file.
                writer.Write(sb);

                // Clearing the builder lets one buffer serve every row; each row goes to the
                // writer as soon as it is complete.
                sb.Length = 0;
            }
        }

        /// <summary>
        /// With UseCodeForColumnName set, the raw ExportName is written unquoted; otherwise
        /// DisplayName is quoted when it holds a comma or a quote.
        /// </summary>
        protected void WriteDataHeaderLine(TextWriter writer, DataSetCrossTabData data)
        {
            var csv = new StringBuilderExt();

            bool showExportNameInHeader = data.MetaData.ExportOptions.UseCodeForColumnName;

            int numberOfColumns = data.MetaData.NumberOfColumns;
            for (int columnIndex = 0; columnIndex < numberOfColumns; columnIndex++)
            {
                SpssColumnAttributesValue columnAttributes = GetColumnAttributesValue(data, columnIndex);
                string value = showExportNameInHeader ? columnAttributes.ExportName : QuoteIfContainsDelimiterOrQuotes(columnAttributes.DisplayName);
                csv.Append(value).Append(Delimiter);
            }

            csv.AppendLine();

            writer.Write(csv);
        }

        /// <summary>
        /// Wraps the value in double quotes and doubles its inner quotes only if it contains a
        /// quote or the delimiter; for example say "hi" becomes "say ""hi""", while plain text is
        /// returned unchanged. Line breaks are not checked here.
        /// </summary>
        private static string QuoteIfContainsDelimiterOrQuotes(string value)
        {
            bool needsQuoting = false;
            foreach (char c in value)
            {
                if ((c == '"') || (c == Delimiter))
                {
                    needsQuoting = true;
                    break;
                }
            }

            if (!needsQuoting)
                return value;

            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}

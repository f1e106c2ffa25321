/*
 * Writes cross-tab export data as comma-separated text. WriteDataHeaderLine emits one line of
 * column names, and AddData streams each row by pulling values from the data source one column at
 * a time and formatting each by its column's variable type. Both methods get column attributes
 * through the inherited per-index cache, so they see the same attributes for a given column.
 */
using System;
using System.IO;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.DataSets.Export.Exporter
{
    public class CsvDataWriter : StatPackageExporterBase
    {
        public const string Delimiter = ",";

        /// <summary>
        /// Only a value containing a comma is wrapped in double quotes, with any quotes inside
        /// doubled, so a,"b" becomes "a,""b""". A value with quotes but no comma is returned
        /// unchanged.
        /// </summary>
        private static string QuoteIfContainsDelimiter(string value)
        {
            if (!value.Contains(Delimiter)) return value;

            return "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>
        /// maxTextLength caps text fields whose column has no field size of its own. The inner loop
        /// must call GetNextValue exactly once per column and in column order, because the data
        /// source works out its column position from how many times it has been called.
        /// </summary>
        protected void AddData(StreamWriter writer, DataSetCrossTabData data, int maxTextLength)
        {
            int columCount = data.MetaData.NumberOfColumns;
            bool useTextForCategoricalVariables = data.MetaData.ExportOptions.ShowTextForCategoricalVariables;
            
            StringBuilderExt builder = new StringBuilderExt();
            while (data.HasAnotherRow())
            {
                for (int columnIndex = 0; columnIndex < columCount; columnIndex++)
                {
                    string value = data.GetNextValue();
                    
                    SpssColumnAttributesValue columnAttributes = GetColumnAttributesValue(data, columnIndex);
                    VariableType columnVariableType = columnAttributes.VariableType;

                    // Text, document and memo columns, and categorical columns when text output is
                    // requested, are shortened and quoted. For example, with field size 0 and a
                    // cap of 255, a 300-character value is passed to GetShortString with a limit
                    // of 255.
                    if (columnVariableType.IsTextDocumentOrMemo() || (useTextForCategoricalVariables && columnVariableType.IsCategorical()))
                    {
                        int maxAllowedFieldSize = GetFieldSizeForTextVariable(columnAttributes, maxTextLength);
                        if (value.Length > maxAllowedFieldSize)
                        {
                            value = StringUtils.GetShortString(maxAllowedFieldSize, value);
                        }
                        // Collapses line breaks so a record stays on one CSV line. Quoting
                        // happens after truncation so the added quotes are not cut off.
                        value = value.Replace("\r\n", " ").Replace("\r", " ").Replace("\n", " ");
                        value = QuoteIfContainsDelimiter(value);
                        // Every field, including the last, is followed by the delimiter, so each
                        // line ends with a trailing comma.
                        builder.Append(value).Append(Delimiter);
                    }
                    else if (columnVariableType.HasNumericValue())
                    {
                        builder.Append(value).Append(Delimiter);
                    }
                    else if (columnVariableType == VariableType.DATE)
                    {
                        if (value != "")
                        {
                            // Non-empty dates are reparsed and written with ToShortDateString, so
                            // the output format follows the current culture; an empty value
                            // becomes an empty field.
                            DateTime parsedDate = DateUtils.Parse(value);
                            builder.Append(parsedDate.ToShortDateString()).Append(Delimiter);
                        }
                        else
                        {
                            builder.Append("").Append(Delimiter);
                        }
                    }
                    else
                    {
                        // Rows already written stay in the writer, but the partly built current
                        // row is never written.
                        throw new Exception("While adding data, found unexpected VariableType: " + columnVariableType);
                    }
                }

                builder.AppendLine();

                // The builder is written and then cleared after each row, so it never holds more
                // than one line.
                writer.Write(builder);
                builder.Clear();
            }

        }

        protected void WriteDataHeaderLine(TextWriter writer, DataSetCrossTabData data)
        {
            StringBuilderExt builder = new StringBuilderExt();

            bool useExportName = data.MetaData.ExportOptions.UseExportName;

            int columnCount = data.MetaData.NumberOfColumns;
            for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
            {
                SpssColumnAttributesValue columnAttributes = GetColumnAttributesValue(data, columnIndex);
                
                // Export names are written as they are, while display names are quoted when they
                // contain a comma.
                string columnName = useExportName ? columnAttributes.ExportName : QuoteIfContainsDelimiter(columnAttributes.DisplayName);
                
                builder.Append(columnName).Append(Delimiter);
            }

            builder.AppendLine();

            writer.Write(builder);
        }
    }
}

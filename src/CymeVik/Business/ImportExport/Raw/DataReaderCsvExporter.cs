/*
 * Streams an IDataReader result set out as CSV: one header row of column names, then one line per
 * record. Write runs the steps in a fixed order. Column types are cached in _fieldTypes first,
 * because ReadValue and WriteDataValue both look them up by ordinal. Then the header is written,
 * then every row. Values become text by type, and columns registered through AddEnumConversion
 * have their integer codes replaced by enum member names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw
{
    public class DataReaderCsvExporter
    {
        private readonly IDictionary<string, Type> _enumConversions;
        protected readonly CsvWriter CsvWriter;
        /// <summary>
        /// Maps each column ordinal to its CLR type. It is filled by each Write and never cleared,
        /// so a second Write on the same instance throws from Dictionary.Add.
        /// </summary>
        private readonly Dictionary<int, Type> _fieldTypes = new Dictionary<int, Type>();

        public DataReaderCsvExporter(TextWriter writer)
        {
            _enumConversions = new Dictionary<string, Type>();
            CsvWriter = new CsvWriter(writer);
        }

        public void AddEnumConversion(string fieldName, Type enumType)
        {
            // Keyed by the column name exactly as the reader reports it; registering the same name
            // twice throws.
            _enumConversions.Add(fieldName, enumType);
        }

        public virtual void Write(IDataReader sqlReader)
        {
            var fieldCount = sqlReader.FieldCount;
            PopulateFieldTypes(sqlReader, fieldCount);
            WriteHeader(sqlReader, fieldCount);
            WriteData(sqlReader, fieldCount);
        }

        private void WriteData(IDataReader sqlReader, int fieldCount)
        {
            while (sqlReader.Read())
            {
                for (var i = 0; i < fieldCount; i++)
                {
                    var value = ReadValue(sqlReader, i);
                    // Null columns come back as "" and skip enum conversion, so an empty enum
                    // column is never parsed.
                    if (!string.IsNullOrEmpty(value))
                    {
                        value = FixEnumIfNecessary(sqlReader, i, value);
                    }
                    WriteDataValue(value, i);
                }
                CsvWriter.WriteLine();
            }
        }

        protected void WriteHeader(IDataReader sqlReader, int fieldCount)
        {
            for (var i = 0; i < fieldCount; i++)
            {
                var name = sqlReader.GetName(i);
                CsvWriter.Write(name, true);
            }
            CsvWriter.WriteLine();
        }

        /// <summary>
        /// DBNull becomes "", which WriteDataValue emits as an empty field. The type checks rely on
        /// PopulateFieldTypes having run for this same reader.
        /// </summary>
        protected string ReadValue(IDataReader reader, int columnNumber)
        {
            if (reader.IsDBNull(columnNumber))
            {
                return "";
            }

            if (_fieldTypes[columnNumber] == typeof(DateTime))
            {
                return DateUtils.GetNeutralDateTime(reader.GetDateTime(columnNumber));
            }

            if (_fieldTypes[columnNumber] == typeof(byte[]))
            {
                return Convert.ToBase64String((byte[]) reader[columnNumber]);
            }

            return reader.GetValue(columnNumber).ToString();
        }

        private string FixEnumIfNecessary(IDataReader reader, int columnNumber, string value)
        {
            var fieldName = reader.GetName(columnNumber);
            if (!_enumConversions.ContainsKey(fieldName))
            {
                return value;
            }

            // Throws if the stored text is not an integer. Enum.GetName returns null when no
            // member has that value, and WriteDataValue then writes an empty field. For example,
            // "2" against an enum whose member X = 2 becomes "X".
            var intValue = int.Parse(value);
            return Enum.GetName(_enumConversions[fieldName], intValue);
        }

        protected void WriteDataValue(string value, int columnNumber)
        {
            if (string.IsNullOrEmpty(value))
            {
                CsvWriter.Write("", true);
                return;
            }

            // String and DateTime columns pass false to the writer, and every other type,
            // including Base64 binary, passes true. Empty values always pass true.
            var isNumeric = !IsStringOrDate(_fieldTypes[columnNumber]);
            CsvWriter.Write(value, isNumeric);
        }

        private static bool IsStringOrDate(Type fieldType)
        {
            return fieldType == typeof(string) || fieldType == typeof(DateTime);
        }

        protected void PopulateFieldTypes(IDataReader reader, int fieldCount)
        {
            for (var i = 0; i < fieldCount; i++)
            {
                _fieldTypes.Add(i, reader.GetFieldType(i));
            }
        }
    }
}

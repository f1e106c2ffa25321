/*
 * Writes the rows of an IDataReader to CSV: a header row of field names, then one line per row.
 * The field types are captured from the reader first and decide how each value is formatted. Null
 * fields become empty, dates go through a neutral date format, and integer fields registered with
 * AddEnumConversion are written as the enum member name. Conversions must be registered before
 * Write, and Write fills the field type map, so each instance can write one reader only.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.RawImportExport
{
    public class DataReaderCsvExporter
    {
        private readonly CsvWriter _csvWriter;
        private readonly IDictionary<string, Type> _enumConversions;
        /// <summary>
        /// Maps each column index to its CLR type and is filled once by PopulateFieldTypes; Add
        /// throws if a second fill is attempted.
        /// </summary>
        private readonly Dictionary<int, Type> _fieldTypes = new Dictionary<int, Type>();

        public DataReaderCsvExporter(TextWriter writer)
        {
            _enumConversions = new Dictionary<string, Type>();
            _csvWriter = new CsvWriter(writer);
        }

        public void AddEnumConversion(string fieldName, Type enumType)
        {
            // Dictionary.Add throws if the same field name is registered twice.
            _enumConversions.Add(fieldName, enumType);
        }

        public void Write(IDataReader reader)
        {
            // Types are read before the first Read so that ReadValue and WriteDataValue can look
            // them up by column index.
            PopulateFieldTypes(reader);
            int fieldCount = reader.FieldCount;
            for (int i = 0; i < fieldCount; i++)
            {
                string fieldName = reader.GetName(i);
                _csvWriter.Write(fieldName, true);
            }
            _csvWriter.WriteLine();

            while (reader.Read())
            {
                for (int i = 0; i < fieldCount; i++)
                {
                    string value = ReadValue(reader, i);
                    if (!String.IsNullOrEmpty(value))
                    {
                        // Empty values skip the enum lookup, so null fields stay empty instead of
                        // reaching Int32.Parse.
                        value = FixEnumIfNecessary(reader, i, value);
                    }
                    WriteDataValue(value, i);
                }
                _csvWriter.WriteLine();
            }
        }

        private string ReadValue(IDataReader reader, int columnNumber)
        {
            if (reader.IsDBNull(columnNumber))
            {
                return "";
            }
            if (_fieldTypes[columnNumber] == typeof(DateTime))
            {
                DateTime value = reader.GetDateTime(columnNumber);
                return DateUtils.GetNeutralDateTime(value);
            }
            return reader.GetValue(columnNumber).ToString();
        }

        private string FixEnumIfNecessary(IDataReader reader, int columnNumber, string value)
        {
            // Parse throws on non-numeric text.
            string fieldName = reader.GetName(columnNumber);
            if (!_enumConversions.ContainsKey(fieldName))
            {
                return value;
            }
            int enumvalue = Int32.Parse(value);
            Type enumType = _enumConversions[fieldName];
            // A number with no matching member yields null, which WriteDataValue writes as an
            // empty field.
            string enumValueText = Enum.GetName(enumType, enumvalue);
            return enumValueText;
        }

        private void WriteDataValue(string value, int columnNumber)
        {
            if (String.IsNullOrEmpty(value))
            {
                _csvWriter.Write("", true);
            }
            else
            {
                Type fieldType = _fieldTypes[columnNumber];
                // For example, an int column holding 5 is written with forceQuote true, while
                // string and DateTime columns pass false.
                bool forceQuote = !IsStringOrDate(fieldType);
                _csvWriter.Write(value, forceQuote);    
            }
        }

        private static bool IsStringOrDate(Type fieldType)
        {
            return (fieldType == typeof(string)) || (fieldType == typeof(DateTime));
        }

        private void PopulateFieldTypes(IDataReader reader)
        {
            for (int i = 0; i < reader.FieldCount; i++)
            {
                _fieldTypes.Add(i, reader.GetFieldType(i));
            }
        }
    }
}

/*
 * Writes a data reader out as CSV: a header line of column names, then one line per row. Column
 * types are captured before any row is read. Each type decides how a value is formatted: null
 * becomes empty, a date goes through DateUtils, and a byte array becomes Base64. The type also
 * sets the flag passed to the CSV writer. Integer values in fields registered with
 * AddEnumConversion are replaced by enum member names.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;
using System.Data;

namespace CymeVik.Business.ImportExport.Raw
{
	/// <summary>
	/// Exports data from a data reader to a CSV text file.
	/// </summary>
	public class DataReaderCsvExporter
	{
		private readonly CsvWriter _csvWriter;
		private readonly IDictionary<string, Type> _enumConversions;
		/// <summary>
		/// Filled with Add on every Write, so an instance can export only one reader.
		/// </summary>
		private readonly Dictionary<int, Type> _fieldTypes = new Dictionary<int, Type>();

		public DataReaderCsvExporter( TextWriter writer )
		{
			_enumConversions = new Dictionary<string, Type>();
			_csvWriter = new CsvWriter(writer);
		}

		public void AddEnumConversion( string fieldName, Type enumType )
		{
			// Keys must match the reader's column names exactly, and registering a field twice
			// throws.
			_enumConversions.Add(fieldName, enumType);
		}

		public void Write( IDataReader sqlReader )
		{
			PopulateFieldTypes(sqlReader);

			int numberOfFields = sqlReader.FieldCount;
			for( int i = 0; i < numberOfFields; i++ )
			{
				string value = sqlReader.GetName(i);
				_csvWriter.Write(value, true);
			}

			_csvWriter.WriteLine();

			while( sqlReader.Read() )
			{
				for( int i = 0; i < numberOfFields; i++ )
				{
					string value = ReadValue(sqlReader, i);
					// Null and empty values skip enum conversion, so null cells stay empty.
					if( !string.IsNullOrEmpty(value) )
						value = FixEnumIfNecessary(sqlReader, i, value);
						
					WriteDataValue(value, i);
				}

				_csvWriter.WriteLine();
			}
		}

		private string ReadValue( IDataReader reader, int columnNumber )
		{
			if( reader.IsDBNull(columnNumber) )
			{
				return "";
			}

			if( _fieldTypes[columnNumber] == typeof(DateTime) )
			{
				DateTime value = reader.GetDateTime(columnNumber);
				return DateUtils.GetNeutralDateTime(value);
			}

			if( _fieldTypes[columnNumber] == typeof(byte[]) )
			{
				var bytes = (byte[])reader[columnNumber];
				return Convert.ToBase64String(bytes);
			}

			return reader.GetValue(columnNumber).ToString();
		}

		private string FixEnumIfNecessary( IDataReader reader, int columnNumber, string value )
		{
			string fieldName = reader.GetName(columnNumber);

			if( _enumConversions.ContainsKey(fieldName) == false )
			{
				return value;
			}

			// The text must parse as an integer, and GetName returns null for unnamed values,
			// which is then written as empty.
			var enumValue = int.Parse(value);
			Type enumType = _enumConversions[fieldName];
			return Enum.GetName(enumType, enumValue);
		}

		private void WriteDataValue( string value, int columnNumber )
		{
			if( string.IsNullOrEmpty(value) )
			{
				_csvWriter.Write("", true);
			}
			else
			{
				Type fieldType = _fieldTypes[columnNumber];
				// For example, an int column gets true while a string or DateTime column gets
				// false.
				bool isNumericOrEnum = !IsStringOrDate(fieldType);

				_csvWriter.Write(value, isNumericOrEnum);
			}
		}

		private static bool IsStringOrDate( Type fieldType )
		{
			return fieldType == typeof(string) || fieldType == typeof(DateTime);
		}

		private void PopulateFieldTypes( IDataReader reader )
		{
			for( int i = 0; i < reader.FieldCount; i++ )
			{
				_fieldTypes.Add(i, reader.GetFieldType(i));
			}
		}
	}
}

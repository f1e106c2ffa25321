/*
 * Writes comma-separated rows to a TextWriter one field at a time, tracking whether the next field
 * starts a line so a comma goes only between fields. WriteLine ends a row, and the reader-based
 * overloads copy a CsvReader's header names or current values in header key order.
 */
using System.IO;

namespace CymeVik.Common.Core.Csv
{
	public sealed class CsvWriter
	{
		private const string Delimiter = ",";
		private readonly TextWriter _output;
		private bool _isNewLine = true;

		public CsvWriter(TextWriter output)
		{
			_output = output;
		}

		public override string ToString()
		{
			return _output.ToString();
		}

		public void Write(string data, bool doNotQuote = false)
		{
			if (_isNewLine)
			{
				_isNewLine = false;
			}
			else
			{
				_output.Write(Delimiter);
			}

			// Null or empty data has already had its comma written, so it becomes an empty field.
			if (string.IsNullOrEmpty(data))
			{
				return;
			}

			if (doNotQuote)
			{
				_output.Write(data);
			}
			else
			{
				_output.Write("\"");
				// Embedded quotes are doubled, so a"b is written as "a""b".
				_output.Write(data.Replace("\"", "\"\""));
				_output.Write("\"");
			}
		}

		public void WriteHeader(CsvReader reader)
		{
			// write the header
			foreach (var header in reader.Header.Keys)
			{
				this.Write(header, doNotQuote: false);
			}
			this.WriteLine();
		}

		public void WriteLine(CsvReader reader)
		{
			foreach (var header in reader.Header.Keys)
			{
				string value = reader[header];
				this.Write(value, doNotQuote: false);
			}
			this.WriteLine();
		}

		public void WriteLine()
		{
			_isNewLine = true;
			_output.WriteLine();
		}
	}
}

/*
 * Parses comma-separated text character by character, supporting double-quoted fields, doubled
 * quotes as escapes and newline-ended rows. Each ReadLine resets the tracking flags and drives
 * them through one row, adding a field at each delimiter and at row end. A requested header row is
 * read during construction into a name-to-position map, so NextLine then returns only data rows
 * and the name indexer resolves through that map.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CymeVik.Common.Core.Csv
{
	public sealed class CsvReader
	{
		private const char Delimiter = ',';
		private const char QuoteChar = '"';

		private readonly StringBuilder _currentWord = new StringBuilder();
		/// <summary>
		/// Column name to zero-based position, matched ignoring case; empty when there is no header
		/// row or no input.
		/// </summary>
		private readonly IDictionary<string, int> _header = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
		private readonly bool _hasHeaderRow;
		/// <summary>
		/// _inQuote is true between quotes, _wasQuotedValue stops trimming of a quoted field, and
		/// _isInValue means the field has started, so later whitespace is kept.
		/// </summary>
		private bool _inQuote;
		private bool _wasQuotedValue;
		private bool _isInValue;
		private readonly TextReader _reader;

		public IDictionary<string, int> Header
		{
			get { return _header; }
		}

		public string this[int columnNumber]
		{
			get
			{
				return CurrentLine[columnNumber];
			}
			set
			{
				CurrentLine[columnNumber] = value;
			}
		}

		public int Count
		{
			get
			{
				return CurrentLine.Count;
			}
		}

		public List<string> CurrentLine { get; private set; }

		/// <summary>
		/// A row shorter than the header makes the list access fail, which is rethrown naming the
		/// column and index; unknown names also throw.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				int index;
				string value;
				if (_header.TryGetValue(columnName, out index))
				{
					try
					{
						value = CurrentLine[index];
					}
					catch (Exception ex)
					{
						throw new Exception(string.Format( "Cannot read value for column ({0}) at index ({1})", columnName, index), ex);
					}
				}
				else
				{
					throw new Exception("The file being processed does not have column: "+ columnName);
				}
				return value;
			}
			set
			{
				int index;
				if (_header.TryGetValue(columnName, out index))
				{
					try
					{
						CurrentLine[index] = value;
					}
					catch (Exception ex)
					{
						throw new Exception(string.Format("Cannot set value for column ({0}) at index ({1})", columnName, index), ex);
					}
				}
				else
				{
					throw new Exception("The file being processed does not have column: " + columnName);
				}
			}
		}

		public CsvReader(Stream stream, bool hasHeaderRow)
		{
			_hasHeaderRow = hasHeaderRow;
			_reader = new StreamReader(stream);
			Initialize();
		}

		public CsvReader(string csv, bool hasHeaderRow)
		{
			_hasHeaderRow = hasHeaderRow;
			_reader = new StringReader(csv);
			Initialize();
		}

		public CsvReader(TextReader reader,bool hasHeaderRow)
		{
			_hasHeaderRow = hasHeaderRow;
			_reader = reader;
			Initialize();
		}

		public bool HasColumn(string columnName)
		{
			return _header.ContainsKey(columnName);
		}

		/// <summary>
		/// At end of input CurrentLine becomes null and false is returned.
		/// </summary>
		public bool NextLine()
		{
			CurrentLine = ReadLine();
			return CurrentLine != null;
		}

		public string CurrentLineToString()
		{
			if (this.CurrentLine == null)
			{
				return "";
			}

			StringBuilder result = new StringBuilder();
			foreach(string key in this.Header.Keys)
			{
				string value = this[key];
				if (value != null && value.Length > 100)
				{
					value = value.Substring(0, 100);
				}

				result.Append(key)
					.Append(": ")
					.Append(value)
					.Append(", ");
			}

			return result.ToString();
		}

		#region Private Methods

		private void Initialize()
		{
			if (_hasHeaderRow)
			{
				ReadHeader();
			}
		}

		/// <summary>
		/// Quoted values are kept exactly; unquoted ones are trimmed, which also drops a carriage
		/// return before the newline.
		/// </summary>
		private void AddValueToListAndResetTrackingFields(List<string> values, string value)
		{
			values.Add(_wasQuotedValue ? _currentWord.ToString() : _currentWord.ToString().Trim());
			_wasQuotedValue = false;
			_isInValue = false;
			_currentWord.Length = 0;
		}

		private bool IsWhitespaceToIgnore(char character)
		{
			// Newline is never skipped so IsLineEnd can see it; other whitespace outside a value,
			// such as a carriage return after a closing quote, is skipped.
			if (_inQuote || _isInValue || character == '\n')
			{
				return false;
			}
			return Char.IsWhiteSpace(character);
		}

		private bool IsStartOfQuotedString(char character)
		{
			return !_inQuote && character == '"';
		}

		private bool IsDelimiter(char character)
		{
			return !_inQuote && character == ',';
		}

		private bool IsNextCharacterAQuote()
		{
			return _reader.Peek() == '"';
		}

		private bool IsLineEnd(char character)
		{
			return !_inQuote && character == '\n';
		}

		private void ReadHeader()
		{
			var headerLine = ReadLine();
			if (headerLine == null)
			{
				return;
			}
			// Positions follow the order of the header fields, starting at zero.
			int i = 0;
			foreach (var header in headerLine)
			{
				if (Header.ContainsKey(header))
				{
					throw new Exception("Header contains two columns with the same name: " + header);
				}
				Header.Add(header, i++);
			}
		}

		private List<string> ReadLine()
		{
			// Peeking first stops a trailing newline at end of input from producing an extra row;
			// a blank line earlier still yields one empty value.
			if (_reader.Peek() == -1)
			{
				return null;
			}
			ResetTrackingFields();
			var values = new List<string>();
			while (true)
			{
				var i = _reader.Read();
				var character = (char)i;

				if (i == -1 || IsLineEnd(character))
				{
					break;
				}
				if (IsWhitespaceToIgnore(character))
				{
					continue;
				}

				if (IsDelimiter(character))
				{
					AddValueToListAndResetTrackingFields(values, _currentWord.ToString());
					continue;
				}

				if (IsStartOfQuotedString(character))
				{
					// A quote after unquoted text, as in ab"c, is rejected.
					if (_isInValue)
					{
						throw new Exception("Only whitespace allowed between delimiter and begin quote: " + CurrentLineToString());
					}
					_inQuote = true;
					_wasQuotedValue = true;
					_isInValue = true;
					continue;
				}
				
				// Example: a, "b""c" ,d reads as a, b"c and d, because the space before the
				// opening quote and the space after the closing one are skipped and the doubled
				// quote becomes one.
				if (character == '"')
				{
					if (IsNextCharacterAQuote())
					{
						_currentWord.Append(character);
						_reader.Read();
					}
					else
					{
						_inQuote = false;
						_isInValue = false;
					}
					continue;
				}

				if (!_inQuote && _wasQuotedValue)
				{
					throw new Exception("Only whitespace allowed between end quote and delimiter: " + CurrentLineToString());
				}
				_currentWord.Append(character);
				_isInValue = true;
			}

			// The last field is added even for an empty line, so every returned row has at least
			// one value.
			AddValueToListAndResetTrackingFields(values, _currentWord.ToString());

			return values;
		}

		private void ResetTrackingFields()
		{
			_inQuote = false;
			_wasQuotedValue = false;
			_isInValue = false;
			_currentWord.Length = 0;
		}

		#endregion
	}
}

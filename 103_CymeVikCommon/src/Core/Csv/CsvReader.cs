/*
 * Splits comma-separated text into rows of string fields, one row per NextLine call. An optional
 * first row becomes a case-insensitive map from column name to index. ReadLine walks the input one
 * character at a time. The _inQuote, _wasQuotedValue and _isInValue flags, together with
 * _currentWord, carry the state of the field being built until a delimiter or line end flushes it
 * through AddValueToListAndResetTrackingFields. The constructor reads the header, so it is
 * consumed before the first NextLine, and CurrentLine, both indexers and Count refer to the row
 * most recently returned.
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
        /// Maps each header name to its column position. Because of the OrdinalIgnoreCase comparer,
        /// "Id" and "ID" name the same column and count as duplicates when the header is read.
        /// </summary>
        private readonly IDictionary<string, int> _header = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        private readonly bool _hasHeaderRow;

        private bool _inQuote;

        private bool _wasQuotedValue;

        private bool _isInValue;

        private readonly TextReader _reader;


        public IDictionary<string,int> Header { get { return _header; } }

        public string this[int columnNumber] { get { return CurrentLine[columnNumber]; } }
        
        public int Count { get { return CurrentLine.Count; } }

        /// <summary>
        /// Null before the first NextLine and after the input runs out, so check NextLine's result
        /// before using the indexers or Count.
        /// </summary>
        public List<string> CurrentLine { get; private set; }

        public string this[string columnName]
        {
            get
            {
                string result;

                int columnPosition;
                // An unknown name throws. A known name whose position lies past the end of a short
                // row, such as column 3 of a row with two fields, throws with the column name and
                // index and wraps the original out-of-range error.
                if (_header.TryGetValue(columnName, out columnPosition))
                {
                    try
                    {
                        result = CurrentLine[columnPosition];
                    }
                    catch (Exception ex)
                    {
                        string message = String.Format("Cannot read value for column ({0}) at index ({1})", columnName, columnPosition);
                        throw new Exception(message, ex);
                    }
                }
                else
                {
                    string message = "The file being processed does not have column: " + columnName;
                    throw new Exception(message);
                }
                return result;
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

        public CsvReader(TextReader reader, bool hasHeaderRow)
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
        /// Returns false only once no characters are left. A blank line still yields a row holding
        /// one empty field, so it returns true.
        /// </summary>
        public bool NextLine()
        {
            CurrentLine = ReadLine();
            return CurrentLine != null;
        }

        /// <summary>
        /// Builds "name: value, " for every header column and cuts each value to its first 100
        /// characters. With no header row, Header is empty and the result is "". The parse error
        /// messages use this text.
        /// </summary>
        public string CurrentLineToString()
        {
            if (CurrentLine == null)
            {
                return "";
            }
            var sb = new StringBuilder();
            foreach (string key in Header.Keys) {
                var value = this[key];
                if (value != null && value.Length > 100) { value = value.Substring(0, 100); }
                sb.Append(key).Append(": ").Append(value).Append(", ");
            }

            return sb.ToString();
        }

        private void Initialize()
        {
            if (_hasHeaderRow)
            {
                ReadHeader();
            }
        }

        /// <summary>
        /// Quoted values are stored exactly as written between the quotes, while unquoted values
        /// are trimmed. This is how the '\r' of a CRLF line end is dropped: "a\r" is collected
        /// whole and stored as "a".
        /// </summary>
        private void AddValueToListAndResetTrackingFields(List<string> values, string value)
        {
            values.Add(_wasQuotedValue ? _currentWord.ToString() : _currentWord.ToString().Trim());
            _wasQuotedValue = false;
            _isInValue = false;
            _currentWord.Length = 0;
        }

        /// <summary>
        /// Whitespace is skipped only between fields, that is before a value begins or after a
        /// closing quote. '\n' is excluded so that it still ends the line.
        /// </summary>
        private bool IsWhitespaceToIgnore(char character)
        {
            return !_inQuote && !_isInValue && character != '\n' && Char.IsWhiteSpace(character);
        }

        private bool IsStartOfQuotedString(char character)
        {
            return !_inQuote && character == QuoteChar;
        }

        private bool IsDelimeter(char character)
        {
            return !_inQuote && character == Delimiter;
        }

        /// <summary>
        /// Peek lets a doubled quote inside a quoted value be recognised without consuming the
        /// character after it.
        /// </summary>
        private bool IsNextCharacterAQuote()
        {
            return _reader.Peek() == QuoteChar;
        }

        private bool IsLineEnd(char character)
        {
            return !_inQuote && (character == '\n');
        }

        /// <summary>
        /// Positions follow the header field order starting at 0, and a repeated name throws.
        /// </summary>
        private void ReadHeader()
        {
            List<string> headerValues = ReadLine();

            int index = 0;
            foreach (string value in headerValues)
            {
                if (_header.ContainsKey(value))
                {
                    throw new Exception("Header contains two columns with the same name: " + value);
                }
                _header.Add(value, index++);
            }
        }
        
        private List<string> ReadLine()
        {
            // Checking before reading means a newline at the very end of the input does not
            // produce an extra empty row: "a\n" yields one row, then null.
            if (_reader.Peek() == -1)
            {
                return null;
            }

            // Every row starts with no open quote and an empty field buffer.
            ResetTrackingFields();

            List<string> values = new List<string>();
            while (true)
            {
                int read = _reader.Read();
                var character = (char)read;

                // Outside quotes a newline ends the row, so a quoted field can span several
                // physical lines. Reaching the end of input ends the row even inside an open
                // quote.
                if (read == -1 || IsLineEnd(character))
                {
                    break;// EOF or End of line
                }
                if (IsWhitespaceToIgnore(character))
                {
                    continue;
                }
                // The delimiter flushes the field, so "a,,b" gives "a", "" and "b".
                if (IsDelimeter(character))
                {
                    AddValueToListAndResetTrackingFields(values, _currentWord.ToString());
                    continue;
                }
                // A quote opens a quoted value only when nothing but whitespace came before it in
                // the field, so x"y" throws.
                if (IsStartOfQuotedString(character))
                {
                    if (_isInValue)
                    {
                        // CurrentLineToString describes CurrentLine, which at this point still
                        // holds the previously returned row, not the one being parsed.
                        throw new Exception("Only whitespace allowed between delimiter and begin quote: " + CurrentLineToString());
                    }

                    _inQuote = true;
                    _wasQuotedValue = true;
                    _isInValue = true;
                    continue;
                }
                // Inside a quoted value, a doubled quote stands for one literal quote and the
                // second is consumed, so "a""b" gives a"b. A single quote closes the value and
                // clears _isInValue, so whitespace before the next delimiter is skipped.
                if (character == QuoteChar)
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
                // After a closing quote only whitespace, a delimiter, a line end or another quote
                // may follow, so "a"b throws.
                if (!_inQuote && _wasQuotedValue)
                {
                    throw new Exception("Only whitespace allowed between end quote and delimiter: " + CurrentLineToString());
                }

                _currentWord.Append(character);
                _isInValue = true;
            }

            // The last field is flushed at line end, so "a,b" yields two values and "a," yields
            // "a" and "".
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
    }
}

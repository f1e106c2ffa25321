/*
 * Writes comma-separated output field by field to a TextWriter. It tracks whether the next field
 * starts a row, so a comma goes between fields but never before the first. Fields are quoted with
 * internal quotes doubled, which matches how CsvReader parses them. The reader-based overloads
 * copy a reader's header or current row in Header.Keys order.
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

        /// <summary>
        /// Null or empty data writes no characters, but the delimiter before it is still written,
        /// so it becomes an empty field. Quoting doubles embedded quotes: say "hi" is written as
        /// "say ""hi""".
        /// </summary>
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

            if (!string.IsNullOrEmpty(data))
            {
                if (doNotQuote)
                {
                    _output.Write(data);
                    return;
                }

                _output.Write("\"");
                _output.Write(data.Replace("\"", "\"\""));
                _output.Write("\"");
            }
        }

        public void WriteHeader(CsvReader reader)
        {
            foreach (string columnName in reader.Header.Keys)
            {
                Write(columnName);
            }
            WriteLine();
        }

        public void WriteLine(CsvReader reader)
        {
            foreach (string columnName in reader.Header.Keys)
            {
                string value = reader[columnName];
                Write(value);
            }
            WriteLine();
        }

        /// <summary>
        /// Ends the row so that the next Write starts without a delimiter.
        /// </summary>
        public void WriteLine()
        {
            _isNewLine = true;
            _output.WriteLine();
        }
    }
}

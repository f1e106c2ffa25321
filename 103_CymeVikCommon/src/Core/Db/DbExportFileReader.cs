using CymeVik.Common.Core.Utils;
using System;

namespace CymeVik.Common.Core.Db
{
    /// <summary>
    /// This opens a text file, looks at a file name to determine the table name,
    /// then looks at the table schema to determine the number of parameters.  This
    /// makes it quite easy to import a text file and export to a table.  This recognizes
    /// the ~ and \r\n characters specially.  The import file must be UTF-16, aka Unicode.
    /// </summary>
    public class DbExportFileReader
    {
        #region Fields
        /// <summary>
        /// Holds -1 until ColumnCount first asks the database; after that the cached count is
        /// reused for every row.
        /// </summary>
        private int _columnCount = -1;

        /// <summary>
        /// This keeps track of where we are in the import text.
        /// </summary>
        private int _currentFileLocation = 0;

        /// <summary>
        /// Name of the import file.
        /// </summary>
        private string _fileName;

        /// <summary>
        /// This has the text of the import file.
        /// </summary>
        private string _fileText;

        /// <summary>
        /// For executing SQL.
        /// </summary>
        private SqlExecutor _sqlExecutor;

        /// <summary>
        /// Name of the table in the database.
        /// </summary>
        private string _tableName;
        #endregion // Fields

        #region Properties
        /// <summary>
        /// Number of columns in the database table.
        /// </summary>
        public int ColumnCount
        {
            get
            {
                // The column count is read from the table schema once, on first use, so the
                // database is not queried for every field of every row.
                if (_columnCount == -1)
                {
                    _columnCount = _sqlExecutor.GetColumnCount(_tableName);
                }
                return _columnCount;
            }
        }

        /// <summary>
        /// True when there are still rows to import.
        /// </summary>
        public bool HasNext
        {
            // Rows remain while the read position has not reached the end of the text; an empty
            // file has no rows at all.
            get { return _fileText.Length > _currentFileLocation; }
        }

        /// <summary>
        /// The next file row from the text.  The last column takes everything until the
        /// last \r\n character is hit.
        /// </summary>
        public string[] NextRow
        {
            get
            {
                int index = 0;
                int currentIndex = _currentFileLocation;
                // Every row holds exactly ColumnCount entries, whatever the line contains, because
                // the split is driven by the table schema.
                string[] row = new string[ColumnCount];
                for (int i = 0; i < ColumnCount; i++)
                {
                    // A field ends at the next "~" from the current position; a line break ends a
                    // field only in the last column.
                    int nextCommaIndex = _fileText.IndexOf("~", currentIndex);
                    if (nextCommaIndex < 0)
                    {
                        // With no "~" left, the field runs to the end of the text; for text of
                        // length 10 this sets the end index to 10.
                        nextCommaIndex = _fileText.Length;
                    }

                    //
                    // If the last column, then get the rest of the string until the last \r\n is hit.
                    //
                    if (i == ColumnCount - 1)
                    {
                        // For the last column the slice runs up to and including the position of
                        // the next "~", so a "\r\n" lying just before that "~" on the following
                        // line can be found.
                        string str = _fileText.Substring(currentIndex, (Math.Min(nextCommaIndex + 1, _fileText.Length) - currentIndex));
                        // LastIndexOf takes the final "\r\n" in the slice, so any line breaks
                        // earlier in the slice stay inside the last field's value.
                        int lastIndex = str.LastIndexOf("\r\n");
                        if (lastIndex != -1)
                        {
                            // The match index is relative to the slice, so the start offset is
                            // added back; a match at 4 with the field starting at 120 gives 124.
                            lastIndex += currentIndex;
                            row[index] = _fileText.Substring(currentIndex, (lastIndex - currentIndex));
                            // The read position moves past the two-character "\r\n", so the next
                            // row begins on the following line.
                            currentIndex = lastIndex + "\r\n".Length;
                            index++;
                            continue;
                        }
                    }
                    // This is reached for every column except the last, and for the last column
                    // when its slice has no "\r\n".
                    row[index] = _fileText.Substring(currentIndex, (nextCommaIndex - currentIndex));
                    index++;
                    currentIndex = nextCommaIndex + "~".Length;
                }
                // The position is saved only after the whole row is read, so each call to this
                // getter consumes exactly one row.
                _currentFileLocation = currentIndex;
                return row;
            }
        }

        /// <summary>
        /// Name of the table from the text file parse.
        /// </summary>
        public string TableName
        {
            get { return _tableName; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor sets relevant fields, then initializes.
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="sqlExecutor"></param>
        public DbExportFileReader(string fileName, SqlExecutor sqlExecutor)
        {
            _fileName = fileName;
            _sqlExecutor = sqlExecutor;
            Initialize();
        }
        #endregion

        #region Private Methods
        private void Initialize()
        {
            // The table name comes from the file name alone and is used later to look up the
            // column count.
            _tableName = DbFunctions.GetTableNameFromFileName(_fileName);
            // The whole file is loaded into memory once, and all row parsing works on this string.
            _fileText = FileUtils.GetFileText(_fileName);
        }
        #endregion
    }
}

/*
 * Rewrites single entries of a SharpZipLib ZipFile in place as one step of an export upgrade. Most
 * methods read an entry through ZipUtils.ExtractFile and build new contents, either as CSV through
 * CsvReader and CsvWriter into a MemoryStream or as plain text in a string. They then hand the
 * result to AddOrReplaceFileInZip, which stores it under a name with its own BeginUpdate, Add and
 * CommitUpdate cycle. The CSV methods treat the first line as the header and write columns in
 * Header.Keys order. The definition methods treat an entry as lines of the form name,size,type.
 * Each call commits separately, so an upgrade made of several calls commits the zip once per call.
 */
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;
using System;
using System.Collections.Generic;
using System.IO;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class RawUpgradeUtils
    {
        /// <summary>
        /// Writes back over the CSV file in the zip file, but adds a column of data.
        /// </summary>
        /// <param name="zipFile">Zip file from which to read and write CSV from</param>
        /// <param name="fileName">CSV file to get from the zip file</param>
        /// <param name="nameOfColumnToAdd">The name of the column to place in the file with rows of just the default value.</param>
        /// <param name="defaultValue">The value to use in each row for the new column.</param>
        public static void AddColumnOfData(ZipFile zipFile, string fileName, string nameOfColumnToAdd, string defaultValue)
        {
            // Passing null as the row callback makes every row get defaultValue.
            AddColumnOfDataInternal(zipFile, fileName, nameOfColumnToAdd, defaultValue, null);
        }

        /// <summary>
        /// Writes back over the CSV file in the zip file, but adds a column of data.
        /// </summary>
        /// <param name="zipFile">Zip file from which to read and write CSV from</param>
        /// <param name="fileName">CSV file to get from the zip file</param>
        /// <param name="nameOfColumnToAdd">The name of the column to place in the file with rows of just the default value.</param>
        public static void AddColumnOfData(ZipFile zipFile, string fileName, string nameOfColumnToAdd, string defaultValue, Func<int, CsvReader, string> getRowValue)
        {
            // When getRowValue is not null, defaultValue is never written.
            AddColumnOfDataInternal(zipFile, fileName, nameOfColumnToAdd, defaultValue, getRowValue);
        }

        /// <summary>
        /// Builds the whole new CSV in memory, writing the header first and then every row. The zip
        /// is updated inside the writer's using block, so the memory stream is still open while the
        /// zip reads it. Disposing the StreamWriter afterwards also disposes the memory stream.
        /// </summary>
        public static void AddColumnOfDataInternal(ZipFile zipFile, string fileName, string nameOfColumnToAdd, string defaultValue, Func<int, CsvReader, string> getRowValue)
        {
            var memoryStream = new MemoryStream();
            using(var streamWriter = new StreamWriter(memoryStream))
            {
                var csvWriter = new CsvWriter(streamWriter);

                InMemoryZipDataSource dataSource;
                using(var fileInZipStream = ZipUtils.ExtractFile(zipFile, fileName))
                {
                    var csvReader = new CsvReader(fileInZipStream, true);

                    foreach(var colName in csvReader.Header.Keys)
                    {
                        csvWriter.Write(colName, true);
                    }
                    // The new column is always appended after all existing columns, both in the
                    // header and in each row.
                    csvWriter.Write(nameOfColumnToAdd, true);
                    csvWriter.WriteLine();

                    // rowIndex counts data rows only, starting at 0. The header is not counted, so
                    // the third data row gets rowIndex 2.
                    var rowIndex = 0;
                    while(csvReader.NextLine())
                    {
                        foreach(var colName in csvReader.Header.Keys)
                        {
                            var value = csvReader[colName];

                            csvWriter.Write(value, false);
                        }
                        
                        // The callback receives the reader positioned on the current row, so it
                        // can derive the new value from other columns of that row.
                        csvWriter.Write(getRowValue == null ? defaultValue : getRowValue(rowIndex, csvReader), false);

                        csvWriter.WriteLine();
                        rowIndex++;
                    }
                }

                // StreamWriter buffers its output, so without Flush the end of the CSV could be
                // missing from the memory stream. Resetting Position to 0 lets the data source
                // read from the start.
                streamWriter.Flush();
                memoryStream.Position = 0;

                dataSource = new InMemoryZipDataSource(memoryStream);
                AddOrReplaceFileInZip(zipFile, fileName, dataSource);
            }
        }

        /// <summary>
        /// Returns the deleted column's values in row order, one entry per data row, including
        /// empty values. The column name is matched case-insensitively. If no header matches, the
        /// file is rewritten with the same columns and the returned list is empty.
        /// </summary>
        public static IList<string> RemoveColumnOfData(ZipFile zipFile, string fileName, string nameOfColumnToDelete)
        {
            IList<string> removedRows = new List<string>();
            var memoryStream = new MemoryStream();
            using(var streamWriter = new StreamWriter(memoryStream))
            {
                var csvWriter = new CsvWriter(streamWriter);

                InMemoryZipDataSource dataSource;
                using(var fileInZipStream = ZipUtils.ExtractFile(zipFile, fileName))
                {
                    var csvReader = new CsvReader(fileInZipStream, true);

                    foreach(var colName in csvReader.Header.Keys)
                    {
                        if(!colName.Equals(nameOfColumnToDelete, StringComparison.OrdinalIgnoreCase))
                        {
                            csvWriter.Write(colName, true);
                        }
                    }

                    csvWriter.WriteLine();

                    while(csvReader.NextLine())
                    {
                        foreach(var colName in csvReader.Header.Keys)
                        {
                            var value = csvReader[colName];

                            // The value is read before the column is skipped, so the returned list
                            // still gets every row's value.
                            if(colName.Equals(nameOfColumnToDelete, StringComparison.OrdinalIgnoreCase))
                            {
                                removedRows.Add(value);
                            }
                            else
                            {
                                csvWriter.Write(value, false);
                            }
                        }

                        csvWriter.WriteLine();
                    }
                }

                streamWriter.Flush();
                memoryStream.Position = 0;

                dataSource = new InMemoryZipDataSource(memoryStream);
                AddOrReplaceFileInZip(zipFile, fileName, dataSource);
            }

            return removedRows;
        }

        /// <summary>
        /// The set of columns is fixed by the header, which is read once. Each row is read back
        /// from csvReader only after rowAction returns, so any values the delegate alters on the
        /// reader are the ones written out.
        /// </summary>
        public static void ChangeRowOfData(ZipFile zipFile, string fileName, Action<CsvReader> rowAction)
        {
            var memoryStream = new MemoryStream();
            using(var streamWriter = new StreamWriter(memoryStream))
            {
                var csvWriter = new CsvWriter(streamWriter);

                InMemoryZipDataSource dataSource;
                using(var fileInZipStream = ZipUtils.ExtractFile(zipFile, fileName))
                {
                    var csvReader = new CsvReader(fileInZipStream, true);

                    foreach(var colName in csvReader.Header.Keys)
                    {
                        csvWriter.Write(colName, true);
                    }

                    csvWriter.WriteLine();

                    while(csvReader.NextLine())
                    {
                        // Run the user's data manipulation delegate
                        rowAction(csvReader);

                        foreach(var colName in csvReader.Header.Keys)
                        {
                            var value = csvReader[colName];
                            csvWriter.Write(value, false);
                        }

                        csvWriter.WriteLine();
                    }
                }

                streamWriter.Flush();
                memoryStream.Position = 0;

                dataSource = new InMemoryZipDataSource(memoryStream);
                AddOrReplaceFileInZip(zipFile, fileName, dataSource);
            }
        }

        /// <summary>
        /// Changes the data of a column. Make sure this is used during pre-conversion or it may mess up zip entry order! Post-sorting has caused
        /// problems in the past.
        /// </summary>
        /// <param name="zipFile">Zip file from which to read and write CSV from</param>
        /// <param name="fileName">CSV file to get from the zip file</param>
        /// <param name="nameOfColumnToChange">The name of the column to change the data of.</param>
        /// <param name="shouldChange">A method to determine which rows of the column should be changed.</param>
        /// <param name="getNewValue">A method to get the new value for the row.</param>
        public static void ChangeColumnOfData(ZipFile zipFile, string fileName, string nameOfColumnToChange, Func<string, bool> shouldChange, Func<string, string> getNewValue)
        {
            var memoryStream = new MemoryStream();
            using(var streamWriter = new StreamWriter(memoryStream))
            {
                var csvWriter = new CsvWriter(streamWriter);

                InMemoryZipDataSource dataSource;
                using(var fileInZipStream = ZipUtils.ExtractFile(zipFile, fileName))
                {
                    var csvReader = new CsvReader(fileInZipStream, true);
                    
                    foreach(var colName in csvReader.Header.Keys)
                    {
                        csvWriter.Write(colName, true);
                    }
                    csvWriter.WriteLine();

                    while(csvReader.NextLine())
                    {
                        foreach(var colName in csvReader.Header.Keys)
                        {
                            var value = csvReader[colName];
                            
                            // The column name is matched case-insensitively, the same way
                            // RemoveColumnOfData matches it.
                            if(colName.Equals(nameOfColumnToChange, StringComparison.OrdinalIgnoreCase))
                            {
                                // For example, shouldChange = v => v == "" with getNewValue = v =>
                                // "0" turns empty cells into "0" and leaves all other cells as
                                // they are.
                                if(shouldChange(value))
                                {
                                    var replaceValue = getNewValue(value);
                                    csvWriter.Write(replaceValue, false);
                                }
                                else
                                {
                                    csvWriter.Write(value, false);
                                }
                            }
                            else
                            {
                                csvWriter.Write(value, false);
                            }
                        }

                        csvWriter.WriteLine();
                    }
                }

                streamWriter.Flush();
                memoryStream.Position = 0;

                dataSource = new InMemoryZipDataSource(memoryStream);
                AddOrReplaceFileInZip(zipFile, fileName, dataSource);
            }
        }

        /// <summary>
        /// Treats the entry as plain text and appends one definition line at the end. For example,
        /// "Rating", "10", "Int" appends "Rating,10,Int" followed by a newline. The existing text
        /// must end with a line break, or the new definition is joined onto the last line.
        /// </summary>
        public static void AddColumnDefinition(ZipFile zipFile, string fileName, string columnName, string columnSize, string dataTypeName)
        {
            string specContents;
            using(var streamReader = new StreamReader(ZipUtils.ExtractFile(zipFile, fileName)))
            {
                specContents = streamReader.ReadToEnd();
            }

            specContents = specContents + columnName + "," + columnSize + "," + dataTypeName + Environment.NewLine;

            var dataSource = new InMemoryZipDataSource(StringUtils.ToStream(specContents));
            AddOrReplaceFileInZip(zipFile, fileName, dataSource);
        }

        /// <summary>
        /// Keeps every line that does not start with columnName followed by a comma, ignoring case.
        /// For example, "Id" drops "ID,4,Int" but keeps "IdType,10,Text", because the comma must
        /// follow the name directly.
        /// </summary>
        public static void DeleteColumnDefinition(ZipFile zipFile, string fileName, string columnName)
        {
            var extractFile = ZipUtils.ExtractFile(zipFile, fileName);
            var specContents = "";
            using(var streamReader = new StreamReader(extractFile))
            {
                // Peek returns -1 at the end of the stream, so this loop reads every line,
                // including empty ones.
                while(streamReader.Peek() >= 0)
                {
                    var specLine = streamReader.ReadLine();

                    // ReadLine cannot return null inside this loop, so the null-conditional always
                    // yields true or false.
                    if(specLine?.StartsWith(columnName + ",", StringComparison.OrdinalIgnoreCase) == false)
                    {
                        // Kept lines are rejoined with Environment.NewLine, so the original line
                        // endings are replaced. If every line is dropped, the entry becomes empty.
                        specContents = specContents + specLine + Environment.NewLine;
                    }
                }
            }

            var dataSource = new InMemoryZipDataSource(StringUtils.ToStream(specContents));
            AddOrReplaceFileInZip(zipFile, fileName, dataSource);
        }

        public static void DeleteFileInZip(ZipFile zipFile, string fileName)
        {
            // Runs its own update cycle, separate from the add and replace path.
            zipFile.BeginUpdate();
            zipFile.Delete(fileName);
            zipFile.CommitUpdate();
        }

        public static void AddFile(ZipFile zipFile, string fileName, string contents)
        {
            // The string is turned into a stream and stored like any other rewritten entry.
            var dataSource = new InMemoryZipDataSource(StringUtils.ToStream(contents));
            AddOrReplaceFileInZip(zipFile, fileName, dataSource);
        }

        public static void AddFile(ZipFile zipFile, string fileName, Stream contents)
        {
            var dataSource = new InMemoryZipDataSource(contents);
            AddOrReplaceFileInZip(zipFile, fileName, dataSource);
        }

        /// <summary>
        /// Performs a case-sensitive, ordinal text replacement over the whole entry, header
        /// included, and replaces every occurrence, even inside other values. For example,
        /// replacing "1" with "2" also turns "10" into "20".
        /// </summary>
        public static void ChangeAllInMemory(ZipFile zipFile, string fileName, string originalValue, string newValue)
        {
            string contents;
            using(var streamReader = new StreamReader(ZipUtils.ExtractFile(zipFile, fileName)))
            {
                contents = streamReader.ReadToEnd();
            }

            contents = contents.Replace(originalValue, newValue);
            var dataSource = new InMemoryZipDataSource(StringUtils.ToStream(contents));
            AddOrReplaceFileInZip(zipFile, fileName, dataSource);
        }

        /// <summary>
        /// Only the first line is changed and the rest of the text is copied as is. The first
        /// line's original ending is replaced by Environment.NewLine. Replace also matches parts of
        /// names, so renaming "Id" to "Key" turns "ParentId" into "ParentKey".
        /// </summary>
        public static void ChangeHeaderRowValueInMemory(ZipFile zipFile, string fileName, string originalValue, string newValue)
        {
            string contents;
            using(var streamReader = new StreamReader(ZipUtils.ExtractFile(zipFile, fileName)))
            {
                var firstLine = streamReader.ReadLine();

                // An empty entry, or one whose first line is blank, throws instead of being
                // rewritten.
                if(string.IsNullOrEmpty(firstLine))
                {
                    throw new Exception("Tried to change column name, but there is no data in the file: " + fileName);
                }

                contents = firstLine.Replace(originalValue, newValue) + Environment.NewLine + streamReader.ReadToEnd();
            }

            var dataSource = new InMemoryZipDataSource(StringUtils.ToStream(contents));
            AddOrReplaceFileInZip(zipFile, fileName, dataSource);
        }

        /// <summary>
        /// Copies the entry's text to newName. The entry under originalName is not removed here;
        /// DeleteFileInZip does that as a separate call.
        /// </summary>
        public static void ChangeFileName(ZipFile zipFile, string originalName, string newName)
        {
            string contents;
            using(var streamReader = new StreamReader(ZipUtils.ExtractFile(zipFile, originalName)))
            {
                contents = streamReader.ReadToEnd();
            }

            // Save in new file name.
            var dataSource = new InMemoryZipDataSource(StringUtils.ToStream(contents));
            AddOrReplaceFileInZip(zipFile, newName, dataSource);
        }

        /// <summary>
        /// Every rewrite in this class goes through here, and each call commits the zip once.
        /// </summary>
        public static void AddOrReplaceFileInZip(ZipFile zipFile, string fileName, InMemoryZipDataSource dataSource)
        {
            zipFile.BeginUpdate();
            zipFile.Add(dataSource, fileName); // This will replace any existing file.
            zipFile.CommitUpdate();

            // SharpZipLib reads the data source during CommitUpdate, so the stream can only be
            // closed after the commit.
            dataSource.CloseStream();
        }

        /// <summary>
        /// Rows for which shouldRemove returns true are dropped. The header is always written, even
        /// if every row is removed.
        /// </summary>
        public static IList<string> RemoveRowsOfData(ZipFile zipFile, string fileName, Func<CsvReader, bool> shouldRemove, Func<CsvReader, string> returnItem = null)
        {
            IList<string> removedList = new List<string>();

            var memoryStream = new MemoryStream();
            using(var streamWriter = new StreamWriter(memoryStream))
            {
                var csvWriter = new CsvWriter(streamWriter);

                InMemoryZipDataSource dataSource;
                using(var fileInZipStream = ZipUtils.ExtractFile(zipFile, fileName))
                {
                    var csvReader = new CsvReader(fileInZipStream, true);

                    foreach(var colName in csvReader.Header.Keys)
                    {
                        csvWriter.Write(colName, true);
                    }

                    csvWriter.WriteLine();

                    while(csvReader.NextLine())
                    {
                        if(shouldRemove(csvReader))
                        {
                            // returnItem is optional. Null or empty results are not collected, so
                            // the returned list can be shorter than the number of removed rows.
                            var removedValue = returnItem?.Invoke(csvReader);
                            if(!string.IsNullOrEmpty(removedValue))
                            {
                                removedList.Add(removedValue);
                            }
                        }
                        else
                        {
                            // Kept rows are copied column by column in header order, without
                            // changes.
                            foreach(var colName in csvReader.Header.Keys)
                            {
                                var value = csvReader[colName];

                                csvWriter.Write(value, false);
                            }

                            csvWriter.WriteLine();
                        }
                    }
                }

                streamWriter.Flush();
                memoryStream.Position = 0;

                dataSource = new InMemoryZipDataSource(memoryStream);
                AddOrReplaceFileInZip(zipFile, fileName, dataSource);
            }

            return removedList;
        }
    }
}

/*
 * Rewrites single entries of a raw export zip for upgrades: adding or removing a CSV data column,
 * adding or deleting a line in a column-definition file, text substitution, copying an entry under
 * a new name, and adding or deleting whole entries. Each editing method extracts the entry through
 * ZipUtils, rebuilds it in memory, wraps the result in an InMemoryZipDataSource and passes it to
 * AddOrReplaceFileInZip, which opens and commits one zip update per call. RemoveColumnOfData
 * returns the removed values in row order, the shape AddColumnOfData accepts, so a column can be
 * carried between files that share row order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw.Upgrades
{
    public static class RawUpgradeUtils
    {
        /// <summary>
        /// Writes the header names in the reader's key order followed by the new name, then each
        /// data row's values in that same order followed by either defaultValue or
        /// data[currentRow]. When data is given it is indexed by data row from zero, so it needs at
        /// least one entry per row: with three rows, data of "x","y","z" puts "x" on the first row,
        /// while a list of two throws on the third.
        /// </summary>
        public static void AddColumnOfData(ZipFile zipFile, string fileName
            , string nameOfColumnToAdd
            , string defaultValue
            , IList<string> data = null)
        {
            var outputStream = new MemoryStream();
            using (var writer = new StreamWriter(outputStream))
            {
                var csvWriter = new CsvWriter(writer);

                InMemoryZipDataSource dataSource;

                using (var extract = ZipUtils.ExtractFile(zipFile, fileName))
                {
                    var reader = new CsvReader(extract, true);

                    foreach (var columnName in reader.Header.Keys)
                        csvWriter.Write(columnName, true);

                    csvWriter.Write(nameOfColumnToAdd, true);

                    csvWriter.WriteLine();

                    var currentRow = 0;
                    while (reader.NextLine())
                    {
                        foreach (string columnName in reader.Header.Keys)
                        {
                            var data2 = reader[columnName];
                            csvWriter.Write(data2, false);
                        }

                        csvWriter.Write(data == null ? defaultValue : data[currentRow], false);
                        csvWriter.WriteLine();
                        currentRow++;
                    }
                }
                // The writer buffers its output, so it must be flushed before the stream is
                // rewound, or the committed entry could be short or empty; rewinding to zero lets
                // the zip read from the first byte.
                writer.Flush();

                outputStream.Position = 0;
                dataSource = new InMemoryZipDataSource(outputStream);

                AddOrReplaceFileInZip(zipFile, fileName, dataSource);
            }
        }

        /// <summary>
        /// Removes all columns of data with the specified name (case in-sensitive) in the specified csv file. Meant to be used
        /// in conjunction with DeleteColumnDefinition to properly valid a file pair.
        /// </summary>
        public static IList<string> RemoveColumnOfData(ZipFile zipFile, string fileName
            , string nameOfColumnToDelete)
        {
            var returnList = new List<string>();

            var outputStream = new MemoryStream();
            using (var writer = new StreamWriter(outputStream))
            {
                var csvWriter = new CsvWriter(writer);

                

                InMemoryZipDataSource dataSource;
                using (var extract = ZipUtils.ExtractFile(zipFile, fileName))
                {
                    var reader = new CsvReader(extract, true);

                    foreach (string columnName in reader.Header.Keys)
                    {
                        if (string.Equals(columnName, nameOfColumnToDelete, StringComparison.OrdinalIgnoreCase)) 
                            continue;

                        csvWriter.Write(columnName, true);
                    }

                    csvWriter.WriteLine();

                    while (reader.NextLine())
                    {
                        foreach (string columnName in reader.Header.Keys)
                        {
                            var data = reader[columnName];

                            // Matching ignores case, so removing "Size" also removes "SIZE". Each
                            // matching cell's value goes to the returned list instead of the
                            // output, in row order. If no column matches, the file is rewritten
                            // with the same columns and an empty list comes back.
                            if (string.Equals(columnName, nameOfColumnToDelete, StringComparison.OrdinalIgnoreCase))
                            {
                                returnList.Add(data);
                                continue;
                            }
                            
                            csvWriter.Write(data, false);
                        }
                        csvWriter.WriteLine();
                    }
                }
                writer.Flush();

                outputStream.Position = 0;
                dataSource = new InMemoryZipDataSource(outputStream);

                AddOrReplaceFileInZip(zipFile, fileName, dataSource);
            }

            return returnList;
        }

        private static void ReadData(MemoryStream stream)
        {
            var reader = new StreamReader(stream);
            var s = reader.ReadToEnd();
            stream.Position = 0;
        }

        public static void AddColumnDefintion(ZipFile zipFile, string fileName, string columnName, string columnSize, string dataTypeName)
        {
            var extractFile = ZipUtils.ExtractFile(zipFile, fileName);
            string contents;
            using (var streamReader = new StreamReader(extractFile))
            {
                contents = streamReader.ReadToEnd();
            }

            // The definition is appended directly after the existing text, so it starts on its own
            // line only if that text already ends with a line break.
            contents = contents + columnName + "," + columnSize + "," + dataTypeName + Environment.NewLine;

            var dataSource = new InMemoryZipDataSource(contents.ToStream());

            AddOrReplaceFileInZip(zipFile, fileName, dataSource);
        }

        public static void DeleteColumnDefinition(ZipFile zipFile, string fileName, string columnName)
        {
            var extractFile = ZipUtils.ExtractFile(zipFile, fileName);
            var contents = "";
            using (var streamReader = new StreamReader(extractFile))
            {
                while (streamReader.Peek() >= 0)
                {
                    var line = streamReader.ReadLine();
                    // The trailing comma limits the match to the whole first field: deleting
                    // "Size" drops "Size,4,int" but keeps "SizeUnit,4,int". Each kept line is
                    // rewritten ending in Environment.NewLine.
                    if (line != null && line.StartsWith(columnName + ",", StringComparison.OrdinalIgnoreCase))
                        continue;

                    contents += line + Environment.NewLine;
                }
            }

            var dataSource = new InMemoryZipDataSource(contents.ToStream());

            AddOrReplaceFileInZip(zipFile, fileName, dataSource);
        }

        public static void DeleteFileInZip(ZipFile zipFile, string fileName)
        {
            zipFile.BeginUpdate();
            zipFile.Delete(fileName);
            zipFile.CommitUpdate();
        }

        public static void AddFile(ZipFile zipFile, string fileName, string contents)
        {
            var dataSource = new InMemoryZipDataSource(contents.ToStream());
            AddOrReplaceFileInZip(zipFile, fileName, dataSource);
        }

        /// <summary>
        /// The caller's stream is closed once the commit finishes, so it cannot be read again
        /// afterwards.
        /// </summary>
        public static void AddFile(ZipFile zipFile, string fileName, Stream contents)
        {
            var dataSource = new InMemoryZipDataSource(contents);
            AddOrReplaceFileInZip(zipFile, fileName, dataSource);
        }

        public static void ChangeAllInMemory(ZipFile zipFile, string fileName, string originalValue, string newValue)
        {
            var extractFile = ZipUtils.ExtractFile(zipFile, fileName);
            string contents;
            using (var streamReader = new StreamReader(extractFile))
            {
                contents = streamReader.ReadToEnd();
            }
            // Replaces every ordinal occurrence anywhere in the file, header and data alike,
            // including inside longer values: replacing "Id" with "Key" turns "GlobalId" into
            // "GlobalKey".
            contents = contents.Replace(originalValue, newValue);

            var dataSource = new InMemoryZipDataSource(contents.ToStream());

            AddOrReplaceFileInZip(zipFile, fileName, dataSource);
        }

        public static void ChangeHeaderRowValueInMemory(ZipFile zipFile, string fileName, string originalValue, string newValue)
        {
            var extractFile = ZipUtils.ExtractFile(zipFile, fileName);
            string contents;
            using (var streamReader = new StreamReader(extractFile))
            {
                var headerRow = streamReader.ReadLine();
                if (string.IsNullOrEmpty(headerRow))
                    throw new Exception("Tried to change column name, but there is no data in the file: " + fileName);
                // Only the first line changes, but still by substring, so other header names
                // containing originalValue change too. The rest of the file is copied as read, and
                // the header's own line break becomes Environment.NewLine.
                headerRow = headerRow.Replace(originalValue, newValue);
                contents = headerRow + Environment.NewLine + streamReader.ReadToEnd();
            }
            var dataSource = new InMemoryZipDataSource(contents.ToStream());

            AddOrReplaceFileInZip(zipFile, fileName, dataSource);
        }

        public static void ChangeFileName(ZipFile zipFile, string originalName, string newName)
        {
            var extractFile = ZipUtils.ExtractFile(zipFile, originalName);
            string contents;
            using (var streamReader = new StreamReader(extractFile))
            {
                contents = streamReader.ReadToEnd();
            }

            var dataSource = new InMemoryZipDataSource(contents.ToStream());

            // The entry under originalName is not deleted, so afterwards the archive holds the
            // same contents under both names.
            AddOrReplaceFileInZip(zipFile, newName, dataSource);
        }

        /// <summary>
        /// Each call is a complete update session, so every helper commits separately and a run of
        /// helpers rewrites the archive once per call. The data source is closed only after
        /// CommitUpdate returns; if the commit throws, the stream is left open.
        /// </summary>
        private static void AddOrReplaceFileInZip(ZipFile zipFile, string fileName, InMemoryZipDataSource dataSource)
        {
            zipFile.BeginUpdate();
            zipFile.Add(dataSource, fileName);
            zipFile.CommitUpdate();
            dataSource.CloseStream();
        }
    }
}

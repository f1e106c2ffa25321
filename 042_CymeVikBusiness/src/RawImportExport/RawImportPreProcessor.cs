/*
 * Rewrites an import zip so that every value in a column ending in GlobalId becomes either a fresh
 * GUID or the id of an existing record, then packs the result into a new zip and returns its path.
 * Convert first scans each CSV in the archive with GetGuids, building one shared old-to-new map in
 * which each distinct non-empty id gets a new GUID. Optional matching steps then overwrite entries
 * in that map with ids from GlobalIdManager, and RemoveProjectVariables may drop rows; both work
 * on the ids as they stand in the file. Last, ReplaceGuids maps every id column through the map,
 * so references between tables stay consistent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Business.Managers;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.RawImportExport
{
    public class RawImportPreProcessor
    {
        private readonly int _customerId;
        /// <summary>
        /// Filled from the VariableGroup CSV and read when later VariableGroup* CSVs are filtered.
        /// The sets live as long as this object, so one instance should convert only one archive.
        /// </summary>
        private readonly HashSet<string> _projectVariableGroupGuids = new HashSet<string>();
        /// <summary>
        /// Filled while the Variable CSV is filtered and read for the VariableMissingValue,
        /// VariablePickListElement and VariableExpression* CSVs, so those entries must come after
        /// Variable.csv in the archive.
        /// </summary>
        private readonly HashSet<string> _projectVariableGuids = new HashSet<string>();

        /// <summary>
        /// Null until Convert runs. Keys are ids as written in the import file, and values are the
        /// ids that end up in the converted file.
        /// </summary>
        private IDictionary<string, string> _globalIds;
        public IDictionary<string, string> GlobalIds
        {
            get { return _globalIds; }
        }

        public RawImportPreProcessor(int customerId)
        {
            _customerId = customerId;
        }
        
        /// <summary>
        /// The map has to exist before the matching steps, which overwrite its entries, and before
        /// ReplaceGuids, which reads it. Matching and row removal run on each extracted file before
        /// ReplaceGuids, so they still see the original ids.
        /// </summary>
        public string Convert(string importFileName, RawImportOptions options)
        {
            _globalIds = GetGuids(importFileName);
            string tempFolder = FileUtils.GetTemporaryDirectory();

            // Runs against the untouched source archive before extraction. The pass receives
            // _globalIds itself and writes its matches straight into it.
            if (options.MatchUniversalSubjectVariablesByCode)
            {
                VariableGroupPreProcessor variableGroupPreProcessor = new VariableGroupPreProcessor(_customerId, _globalIds);
                variableGroupPreProcessor.MatchUniversalSubjectVariablesByCode(importFileName);
            }

            try
            {
                using (ZipInputStream zipInputStream = ZipUtils.GetZipStream(importFileName, RawImportExportConstants.GetZipFilePassword(importFileName)))
                {
                    ZipEntry zipEntry = zipInputStream.GetNextEntry();

                    while (zipEntry != null)
                    {
                        // Only the file name part of the entry is kept, so every CSV is written
                        // directly into the temporary folder.
                        string fileName = Path.Combine(tempFolder, Path.GetFileName(zipEntry.Name));

                        FileUtils.WriteStreamToFile(fileName, zipInputStream);

                        // An entry named Site.csv, for example, gives the table name Site, which
                        // the option checks and the constants lists compare against.
                        string tableName = zipEntry.Name.Replace(".csv", "");

                        if (options.ShouldGetGuidsByCode(tableName))
                        {
                            GetGuidsByCode(tableName, fileName);
                        }
                        // Only tables named in UniversalProjectRelatedTables are changed;
                        // RemoveProjectVariables returns at once for any other.
                        if (!options.ImportUniversalProjectVariables)
                        {
                            RemoveProjectVariables(tableName, fileName);
                        }
                        // Runs for every extracted entry, whatever the table.
                        ReplaceGuids(fileName);

                        zipEntry = zipInputStream.GetNextEntry();
                    }
                }

                // The converted archive is encrypted with the same password used to read the
                // source.
                return CreateZipFile(tempFolder, RawImportExportConstants.GetZipFilePassword(importFileName));
            }
            finally
            {
                // Runs on success and on exceptions alike, removing the extracted CSV files.
                FileUtils.DeleteDirectoryIfExists(tempFolder);
            }
        }

        /// <summary>
        /// An id already in the map keeps its first value, so the same old id seen in another row,
        /// column or table maps to the same new GUID. An empty value maps to itself, so
        /// ReplaceGuids can still look it up. Example: id "a1" in one table's SiteGlobalId and
        /// again in another table both become the one GUID created on first sight.
        /// </summary>
        private static void AddGuidsFromRow(CsvReader reader, IEnumerable<string> guidColumns, IDictionary<string, string> guids)
        {
            string field;

            foreach (string guidColumn in guidColumns)
            {
                field = reader[guidColumn];

                if (!guids.ContainsKey(field))
                {
                    guids[field] = string.IsNullOrEmpty(field) ? field : Guid.NewGuid().ToString();
                }
            }
        }

        /// <summary>
        /// Zips the files directly inside the folder, leaving out subfolders, into a new temporary
        /// file and returns that path. The file is not deleted here.
        /// </summary>
        private static string CreateZipFile(string newZipFolder, string password)
        {
            string newZipFileName = FileUtils.GetTemporaryFileName("");

            using (FileStream zipFileStream = new FileStream(newZipFileName, FileMode.CreateNew))
            {
                ZipUtils.ZipFiles(zipFileStream, password, Directory.GetFiles(newZipFolder));
            }
            return newZipFileName;
        }

        /// <summary>
        /// Depends on the reader having parsed the header row. Only names ending in GlobalId are
        /// returned, such as VariableGroupGlobalId and CurrentVariableGroupGlobalId.
        /// </summary>
        private List<string> GetGuidColumnNames(CsvReader reader)
        {
            List<string> guidColumns = new List<string>();
            foreach(string column in reader.Header.Keys)
            {
                if (IsGlobalIdColumn(column))
                {
                    guidColumns.Add(column);
                }
            }
            return guidColumns;
        }

        /// <summary>
        /// Reads each .csv entry straight from the zip stream without extracting it. Entries with
        /// any other extension add no ids.
        /// </summary>
        private IDictionary<string, string> GetGuids(string importFileName)
        {
            IDictionary<string, string> guids = new Dictionary<string, string>();
            using (ZipInputStream zipInputStream = ZipUtils.GetZipStream(importFileName, RawImportExportConstants.GetZipFilePassword(importFileName)))
            {
                ZipEntry zipEntry = zipInputStream.GetNextEntry();

                while (zipEntry != null)
                {
                    string entryName = zipEntry.Name;
                    if (entryName.EndsWith(".csv"))
                    {
                        CsvReader reader = new CsvReader(zipInputStream, true);
                        List<string> guidColumns = GetGuidColumnNames(reader);

                        while (reader.NextLine())
                        {
                            AddGuidsFromRow(reader, guidColumns, guids);
                        }
                    }
                    zipEntry = zipInputStream.GetNextEntry();
                }
            }
            return guids;
        }

        /// <summary>
        /// Runs a per-row lookup over one extracted CSV. Convert calls this only for tables that
        /// ShouldGetGuidsByCode approves.
        /// </summary>
        private void GetGuidsByCode(string tableName, string fileName)
        {
            ProcessCsv(tableName, fileName, GetGuidsByCodeLineProcessor);
        }

        /// <summary>
        /// At most one table branch applies to a row. The GlobalId read here comes from the file
        /// before ReplaceGuids, so it is the same key GetGuids stored. When a lookup gives null,
        /// the fresh GUID from GetGuids stays in the map.
        /// </summary>
        private void GetGuidsByCodeLineProcessor(string tableName, CsvReader reader, List<string> guidColumns)
        {
            string globalId = null;
            if (tableName == "Site")
            {
                globalId = GlobalIdManager.ForSite(_customerId, reader["SiteCode"]);
            }
            if (tableName == "Medication")
            {
                globalId = GlobalIdManager.ForMedication(_customerId, reader["TradeName"]);
            }
            if (tableName == "MedicationClass")
            {
                globalId = GlobalIdManager.ForMedicationClass(_customerId, reader["MedicationClassName"]);
            }
            if (tableName == "Users")
            {
                globalId = GlobalIdManager.ForUser(_customerId, reader["LoginName"], Common.Core.Enums.UserType.Administrative);
            }
            // A Subject row can also tie its UserGlobalId to an existing user found by login name
            // as an AffectedUser. The Users table lookup uses Administrative instead.
            if (tableName == "Subject")
            {
                globalId = GlobalIdManager.ForSubject(_customerId, reader["ReferenceId"]);
                string loginName = reader["LoginName"];
                if (!string.IsNullOrEmpty(loginName))
                {
                    string userGlobalId = GlobalIdManager.ForUser(_customerId, loginName, Common.Core.Enums.UserType.AffectedUser);
                    if (!string.IsNullOrEmpty(userGlobalId))
                    {
                        _globalIds[reader["UserGlobalId"]] = userGlobalId;
                    }
                }
            }
            if (globalId != null)
            {
                // Keyed by the row's GlobalId value, so the replacement applies wherever that id
                // appears in any table.
                _globalIds[reader["GlobalId"]] = globalId;
            }
        }

        /// <summary>
        /// This suffix test decides both which values receive GUIDs in GetGuids and which are
        /// rewritten in ReplaceGuids, which keeps the two passes in step.
        /// </summary>
        private bool IsGlobalIdColumn(string columnName)
        {
            return columnName.EndsWith("GlobalId");
        }

        /// <summary>
        /// The first argument goes unchanged to the line processor; GetGuidsByCode passes the table
        /// name there.
        /// </summary>
        private void ProcessCsv(string zipFileName, string fileName, CsvLineProcessor lineProcessor)
        {
            using (StreamReader streamReader = new StreamReader(new FileStream(fileName, FileMode.Open)))
            {
                CsvReader reader = new CsvReader(streamReader, true);
                List<string> guidColumns = GetGuidColumnNames(reader);

                while (reader.NextLine())
                {
                    lineProcessor(zipFileName, reader, guidColumns);
                }
            }
        }

        /// <summary>
        /// Copies the CSV, drops project-management rows, then puts the copy in place of the
        /// original. A VariableGroup row is dropped when its CategoryId equals the
        /// ProjectManagement value, and its id is remembered. A Variable row is dropped when its
        /// group was remembered, and its id is remembered in turn. The other VariableGroup* and
        /// Variable* tables are filtered through those two sets, and ProjectVariableValue keeps
        /// only its header.
        /// </summary>
        private void RemoveProjectVariables(string tableName, string fileName)
        {
            if (!RawImportExportConstants.UniversalProjectRelatedTables.Contains(tableName))
            {
                return;
            }

            string tempFileName = FileUtils.GetTemporaryFileName("");
            using (StreamWriter outputStream = new StreamWriter(new FileStream(tempFileName, FileMode.CreateNew)))
            {
                using (StreamReader inputStream = new StreamReader(new FileStream(fileName, FileMode.Open)))
                {
                    CsvReader reader = new CsvReader(inputStream, true);
                    CsvWriter writer = new CsvWriter(outputStream);
                    // The header is copied even when every row is dropped, so the file stays a
                    // valid CSV for ReplaceGuids.
                    writer.WriteHeader(reader);
                    while (reader.NextLine())
                    {
                        bool include;
                        if (tableName == "Variable")
                        {
                            include = _projectVariableGroupGuids.Contains(reader["VariableGroupGlobalId"]);
                            if (include)
                            {
                                _projectVariableGuids.Add(reader["VariableGlobalId"]);
                            }
                        }
                        else if (tableName == "VariableGroup")
                        {
                            include = (reader["CategoryId"] == ((int)Common.Core.Enums.VariableGroupCategory.ProjectManagement).ToString());
                            if (include)
                            {
                                _projectVariableGroupGuids.Add(reader["VariableGroupGlobalId"]);
                            }
                        }
                        else if (tableName.StartsWith("VariableGroup"))
                        {
                            // Reached by VariableGroupLayoutTemplate, VariableGroupExpression and
                            // VariableGroupExpressionAlias. This prefix test has to stay ahead of
                            // the Variable prefix test below, which these names would also pass.
                            include = _projectVariableGroupGuids.Contains(reader["VariableGroupGlobalId"]);
                        }
                        else if (tableName.StartsWith("Variable"))
                        {
                            // Reached by VariableMissingValue, VariablePickListElement,
                            // VariableExpression and VariableExpressionAlias.
                            include = _projectVariableGuids.Contains(reader["VariableGlobalId"]);
                        }
                        else if (tableName == "ProjectVariableValue")
                        {
                            // Every ProjectVariableValue row counts as project-related, so the
                            // output keeps only the header.
                            include = true;
                        }
                        else
                        {
                            throw new Exception("Unexpected Table: " + tableName);
                        }

                        // Rows marked include are the ones removed; only the rest are written.
                        if (!include)
                        {
                            writer.WriteLine(reader);
                        }
                    }
                }
            }
            // Writing to a temporary file and then moving it leaves the original untouched if
            // reading or writing fails part way.
            FileUtils.DeleteFileIfExists(fileName);
            File.Move(tempFileName, fileName);
        }

        /// <summary>
        /// Writes the header and each row column by column in reader.Header.Keys order, mapping
        /// each GlobalId column through _globalIds and copying other fields as read. A GlobalId
        /// value missing from the map makes the dictionary indexer throw KeyNotFoundException, so
        /// GetGuids must have collected every such value.
        /// </summary>
        private void ReplaceGuids(string fileName)
        {
            string tempFileName = FileUtils.GetTemporaryFileName("");
            using (StreamReader inputStream = new StreamReader(new FileStream(fileName, FileMode.Open)))
            {
                using (StreamWriter outputStream = new StreamWriter(new FileStream(tempFileName, FileMode.CreateNew)))
                {
                    CsvReader reader = new CsvReader(inputStream, true);
                    CsvWriter writer = new CsvWriter(outputStream);
                    foreach (string columnName in reader.Header.Keys)
                    {
                        writer.Write(columnName, false);
                    }
                    writer.WriteLine();
                    string field;
                    while (reader.NextLine())
                    {
                        
                        foreach (string column in reader.Header.Keys)
                        {
                            field = reader[column];
                            if (IsGlobalIdColumn(column))
                            {
                                writer.Write(_globalIds[field], false);
                            }
                            else
                            {
                                writer.Write(field, false);
                            }
                        }
                        writer.WriteLine();
                    }
                }
            }
            FileUtils.DeleteFileIfExists(fileName);
            File.Move(tempFileName, fileName);
        }

        /// <summary>
        /// The signature for per-row handlers driven by ProcessCsv: a name chosen by the caller,
        /// the reader positioned on the current row, and the header columns ending in GlobalId.
        /// </summary>
        private delegate void CsvLineProcessor(string fileName, CsvReader reader, List<string> guidColumns);
    }
}

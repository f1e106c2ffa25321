/*
 * Rewrites a password-protected raw import zip so that every value in a column whose name ends in
 * "GlobalId" is swapped for another id, and returns the path of the new zip. Convert first reads
 * each listed table from the archive and gives every distinct id a fresh random Guid in
 * _globalIds. Optional steps then overwrite some of those entries with ids the customer already
 * has, found by code, and drop universal project variable rows. Each CSV is then extracted to a
 * temporary folder, rewritten in place and zipped again with the same password. GetGuids must run
 * before any step that writes into _globalIds, because it replaces the whole dictionary.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using CymeVik.Business.Config;
using CymeVik.Business.Managers;
using CymeVik.Business.VariableGroups;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport.Raw
{
    public class RawImportPreProcessor
    {
        /// <summary>
        /// Configuration tables come first, then subject data tables; each one must exist in the
        /// archive as "&lt;name&gt;.csv".
        /// </summary>
        private readonly List<string> _tableList;
        private readonly int _customerId;
        /// <summary>
        /// Filled while the VariableGroup table is filtered and read for the other variable tables,
        /// so these sets only work if VariableGroup is processed before them; they are never
        /// cleared, so they carry over between Convert calls on one instance.
        /// </summary>
        private readonly HashSet<string> _projectVariableGroupGuids = new HashSet<string>();
        private readonly HashSet<string> _projectVariableGuids = new HashSet<string>();
        /// <summary>
        /// Maps each id as it appears in the import file to the id written out; null until Convert
        /// runs.
        /// </summary>
        private IDictionary<string, string> _globalIds;

        /// <summary>
        /// Returns the live dictionary built by the last Convert call, so callers can translate
        /// import ids to the ids that were written.
        /// </summary>
        public IDictionary<string, string> GlobalIds
        {
            get { return _globalIds; }
        }

        public RawImportPreProcessor(int customerId)
        {
            _customerId = customerId;
            _tableList = new List<string>(RawImportExportConstants.ConfigurationTables);
            _tableList.AddRange(RawImportExportConstants.SubjectDataTables);
        }

        public string Convert(string importFileName, RawImportOptions options)
        {
            _globalIds = GetGuids(importFileName);

            // Runs against the original archive before extraction and overwrites the random Guids
            // of matched subject and demographic variables, their groups, pick-list elements and
            // missing values.
            if (options.MatchUniversalSubjectVariablesByCode)
            {
                var variableGroupPreProcessor = new VariableGroupPreProcessor(_customerId, _globalIds);
                variableGroupPreProcessor.MatchUniversalSubjectVariablesByCode(importFileName);
            }

            String tmpDir = FileUtils.CreateTemporaryDirectory(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory);
            // The password is derived from the import file name and reused for the output zip, so
            // the result opens with the same password.
            String zipFilePassword = RawImportExportConstants.GetZipFilePassword(importFileName);

            ZipUtils.ExtractFiles(importFileName, zipFilePassword, tmpDir);

            try
            {
                foreach (String tableName in _tableList)
                {
                    String fileName = Path.Combine(tmpDir, tableName + ".csv");
                    // Mappings found by code for this table must be in place before ReplaceGuids
                    // rewrites the same file below.
                    if (options.ShouldGetGuidsByCode(tableName))
                    {
                        GetGuidsByCode(tableName, fileName);
                    }

                    if (!options.ImportUniversalProjectVariables)
                    {
                        RemoveProjectVariables(tableName, fileName);
                    }

                    // Every non-empty GlobalId value must already be a key in _globalIds, or the
                    // indexer throws KeyNotFoundException; GetGuids adds keys from all these
                    // tables, and filtering only removes rows.
                    ReplaceGuids(fileName);
                }

                return CreateZipFile(tmpDir, RawImportExportConstants.GetZipFilePassword(importFileName));
            }
            finally
            {
                // Runs even when a step throws, so the extracted files never outlive the call; the
                // output zip is written elsewhere in the temp directory and is kept.
                FileUtils.DeleteDirectoryIfExists(tmpDir);
            }
        }

        /// <summary>
        /// Only the first sighting of an id creates a mapping, so an id that appears in several
        /// tables or columns maps to one new Guid. For example, "A" in
        /// VariableGroup.VariableGroupGlobalId and in Variable.VariableGroupGlobalId both become
        /// the same new value, which keeps references between tables intact.
        /// </summary>
        private static void AddGuidsFromRow(CsvReader reader, IEnumerable<String> guidColumns, IDictionary<String, String> guids)
        {
            foreach (string guidColumn in guidColumns)
            {
                string guid = reader[guidColumn];
                if (!guids.ContainsKey(guid))
                {
                    guids[guid] = Guid.NewGuid().ToString();
                }

            }
        }

        /// <summary>
        /// Zips only the files at the top level of the folder; FileMode.CreateNew throws if the
        /// generated name already exists.
        /// </summary>
        private static String CreateZipFile(String newZipFolder, String password)
        {
            String outputFileName = FileUtils.GetTemporaryFileName(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory, "");

            using (FileStream zipFile = new FileStream(outputFileName, FileMode.CreateNew))
            {
                ZipUtils.ZipFiles(zipFile, password, Directory.GetFiles(newZipFolder));
            }

            return outputFileName;
        }

        /// <summary>
        /// Keeps columns in header order; the match is by suffix, so both VariableGlobalId and
        /// CurrentVariableGlobalId are included.
        /// </summary>
        private List<String> GetGuidColumnNames(CsvReader reader)
        {
            var result = new List<string>();
            foreach (string columnName in reader.Header.Keys)
            {
                if (IsGlobalIdColumn(columnName))
                {
                    result.Add(columnName);
                }
            }
            return result;
        }

        private IDictionary<string, string> GetGuids(string importFileName)
        {
            IDictionary<String, String> guids = new Dictionary<String, String>();
            using (var zipFile = ZipUtils.GetZipFile(importFileName, RawImportExportConstants.GetZipFilePassword(importFileName)))
            {
                foreach (String tableName in _tableList)
                {
                    using (Stream csvStream = ZipUtils.ExtractFile(zipFile, tableName + ".csv"))
                    {
                        var reader = new CsvReader(csvStream, true);
                        var guidColumns = GetGuidColumnNames(reader);
                        while (reader.NextLine())
                        {
                            AddGuidsFromRow(reader, guidColumns, guids);
                        }
                    }
                }
            }

            return guids;
        }

        /// <summary>
        /// Reads the extracted file, not the archive, so it sees the same rows that ReplaceGuids
        /// rewrites next.
        /// </summary>
        private void GetGuidsByCode(string tableName, string fileName)
        {
            ProcessCsv(tableName, fileName, GetGuidsByCodeLineProcessor);
        }

        /// <summary>
        /// Looks up an existing id by each table's natural key, such as SiteCode for Site or
        /// Username for Users. When the lookup gives null, or the table is not one of the five
        /// handled here, the random Guid from GetGuids stays. Users are matched as Admin, while a
        /// subject's Username is matched as StudyCoordinator and also remaps that row's
        /// UserGlobalId.
        /// </summary>
        private void GetGuidsByCodeLineProcessor(string tableName, CsvReader reader, List<string> guidColumns)
        {
            String code = null;
            if (tableName == "Site")
            {
                code = GlobalIdManager.ForSite(_customerId, reader["SiteCode"]);
            }
            if (tableName == "Medication")
            {
                code = GlobalIdManager.ForMedication(_customerId, reader["TradeName"]);
            }
            if (tableName == "MedicationClass")
            {
                code = GlobalIdManager.ForMedicationClass(_customerId, reader["MedicationClassName"]);
            }
            if (tableName == "Users")
            {
                code = GlobalIdManager.ForUser(_customerId, reader["Username"], UserType.Admin);
            }
            if (tableName == "Subject")
            {
                code = GlobalIdManager.ForSubject(_customerId, reader["ReferenceId"]);
                string username = reader["Username"];
                if (!string.IsNullOrEmpty(username))
                {
                    string subjectUserGlobalid = GlobalIdManager.ForUser(_customerId, username, UserType.StudyCoordinator);
                    if (!string.IsNullOrEmpty(subjectUserGlobalid))
                    {
                        _globalIds[reader["UserGlobalId"]] = subjectUserGlobalid;
                    }
                }
            }
            if (code != null)
            {
                _globalIds[reader["GlobalId"]] = code;
            }
        }

        private static bool IsGlobalIdColumn(string columnName)
        {
            return columnName.EndsWith("GlobalId");
        }

        /// <summary>
        /// The first parameter holds the table name, not a zip name, and is passed on unchanged to
        /// the line processor.
        /// </summary>
        private void ProcessCsv(string zipFileName, string fileName, CsvLineProcessor lineProcessor)
        {
            using (var stream = new StreamReader(new FileStream(fileName, FileMode.Open)))
            {
                var reader = new CsvReader(stream, true);
                var guidColumns = GetGuidColumnNames(reader);
                while (reader.NextLine())
                {
                    lineProcessor(zipFileName, reader, guidColumns);
                }
            }
        }

        /// <summary>
        /// Rewrites the file so that it keeps only rows that do not belong to subject-data variable
        /// groups; tables outside UniversalProjectRelatedTables are left untouched.
        /// </summary>
        private void RemoveProjectVariables(string tableName, string fileName)
        {
            if (!RawImportExportConstants.UniversalProjectRelatedTables.Contains(tableName))
            {
                return;
            }

            var outputFileName = FileUtils.GetTemporaryFileName(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory, "");

            using (var outstream = new StreamWriter(new FileStream(outputFileName, FileMode.CreateNew)))
            using (var instream = new StreamReader(new FileStream(fileName, FileMode.Open)))
            {
                var reader = new CsvReader(instream, true);
                var writer = new CsvWriter(outstream);
                writer.WriteHeader(reader);
                while (reader.NextLine())
                {
                    bool isProjectItem;
                    // The exact names "Variable" and "VariableGroup" are tested before the prefix
                    // checks, because "VariableGroup..." also starts with "Variable". For example,
                    // "VariableGroupX" reaches the third branch and "VariablePickListElement"
                    // reaches the fourth.
                    if (tableName == "Variable")
                    {
                        isProjectItem = _projectVariableGroupGuids.Contains(reader["VariableGroupGlobalId"]);
                        if (isProjectItem)
                        {
                            _projectVariableGuids.Add(reader["VariableGlobalId"]);
                        }
                    }
                    else if (tableName == "VariableGroup")
                    {
                        // CategoryId is compared as text with the invariant integer form of
                        // SubjectData, so "5" and "05" would not be equal.
                        isProjectItem = reader["CategoryId"] == ((int)VariableGroupCategory.SubjectData).ToString(CultureInfo.InvariantCulture);
                        if (isProjectItem)
                        {
                            _projectVariableGroupGuids.Add(reader["VariableGroupGlobalId"]);
                        }
                    }
                    else if (tableName.StartsWith("VariableGroup"))
                    {
                        isProjectItem = _projectVariableGroupGuids.Contains(reader["VariableGroupGlobalId"]);
                    }
                    else if (tableName.StartsWith("Variable"))
                    {
                        isProjectItem = _projectVariableGuids.Contains(reader["VariableGlobalId"]);
                    }
                    else if (tableName == "ProjectVariableValue")
                    {
                        isProjectItem = true;
                    }
                    else
                    {
                        // Any other table in the related list aborts Convert; the finally block
                        // there still removes the temporary folder.
                        throw new Exception("Unexpected Table: " + tableName);
                    }

                    if (!isProjectItem)
                    {
                        writer.WriteLine(reader);
                    }
                }
            }

            // The filtered copy replaces the original only after both streams are closed by the
            // using blocks.
            FileUtils.DeleteFileIfExists(fileName);
            File.Move(outputFileName, fileName);
        }

        /// <summary>
        /// Copies the header, then each row, swapping only non-empty values in GlobalId columns
        /// through _globalIds. For example, SiteGlobalId "X" becomes _globalIds["X"], while an
        /// empty SiteGlobalId or any Name column is written as it stands.
        /// </summary>
        private void ReplaceGuids(string fileName)
        {
            string outputFileName =
                FileUtils.GetTemporaryFileName(ApplicationContext.CymeVikDbSettings.PhysicalTempDirectory, "");
            using (var sourceStream = new StreamReader(new FileStream(fileName, FileMode.Open)))
            using (var outputStream = new StreamWriter(new FileStream(outputFileName, FileMode.CreateNew)))
            {
                CsvReader sourceReader = new CsvReader(sourceStream, true);
                CsvWriter outputWriter = new CsvWriter(outputStream);
                foreach (string key in sourceReader.Header.Keys)
                {
                    outputWriter.Write(key, false);
                }
                outputWriter.WriteLine();

                while (sourceReader.NextLine())
                {
                    foreach (string key in sourceReader.Header.Keys)
                    {
                        string value = sourceReader[key];
                        string replaced = !String.IsNullOrEmpty(value) && IsGlobalIdColumn(key)
                            ? _globalIds[value]
                            : value;

                        outputWriter.Write(replaced, false);
                    }
                    outputWriter.WriteLine();
                }
            }

            FileUtils.DeleteFileIfExists(fileName);
            File.Move(outputFileName, fileName);
        }

        /// <summary>
        /// Signature for the per-row handlers of ProcessCsv; the first argument carries the table
        /// name.
        /// </summary>
        private delegate void CsvLineProcessor(string fileName, CsvReader reader, List<string> guidColumns);
    }
}

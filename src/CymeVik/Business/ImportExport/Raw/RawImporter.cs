/*
 * Imports a project export archive into the database for one customer. Validate and Import both
 * open the zip, using a password only when the file name has the production suffix. Both then map
 * exported variable groups onto the customer's universal groups and run UniversalDataValidator.
 * The validator fills the shared maps and sets of matched global ids, subject/variable matches and
 * variable id replacements. Import then checks the license and writes the Project table first to
 * obtain the new project id. It feeds every other table's CSV rows to per-table stored procedures,
 * swapping matched global ids, skipping rows that already exist as universal data, and finishing
 * with a post-processing procedure and change-tracker resets.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using SpreadsheetGear;
using CymeVik.Business.Config;
using CymeVik.Business.Data.Dao.Documents;
using CymeVik.Business.Data.Dao.Intervals;
using CymeVik.Business.Documents;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.Projects;
using CymeVik.Business.Reports;
using CymeVik.Business.Rewards;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Impl;
using CymeVik.Business.Services.Locator;
using CymeVik.Business.VariableGroups;
using CymeVik.Business.Variables;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.License;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;

namespace CymeVik.Business.ImportExport.Raw
{
    /// <summary>
    /// This class has the business logic for importing information from an export file.
    /// </summary>
    public class RawImporter
    {
        /// <summary>
        /// Per-table procedure names are built as "dbo." + table + this suffix, so the
        /// VariableExpression table is written by dbo.VariableExpressionRawImport.
        /// </summary>
        public const string ImportStoredProcedureSuffix = "RawImport";

        /// <summary>
        /// Run once after every table has been imported, with the user, project, customer, project
        /// management role id and the grant-all-site-roles setting as parameters.
        /// </summary>
        private const string PostProcessingProcName = "dbo.RawImportPostProcessing";
        /// <summary>
        /// Name and value of the extra varchar parameter sent for tables listed in
        /// TablesToMakeCodesUnique when the rename-conflicting-codes option is on.
        /// </summary>
        private const string MakeCodesUniqueSuffixParameter = "MakeCodesUniqueSuffix";
        private const string MakeCodesUniqueSuffix = "_CONFLICT";

        private readonly int _customerId;
        private readonly bool _licenseRequired;
        private readonly int _userId;
        private readonly string _zipFileName;
        /// <summary>
        /// Optional hook called with the new project id right after the Project row is inserted;
        /// when null, nothing is called.
        /// </summary>
        internal Action<int> ReportProjectIdToUnitTest;
        
        /// <summary>
        /// Exported global id to target global id replacements, filled during validation and
        /// applied to every non-empty global id column when rows are written.
        /// </summary>
        private GlobalIdMap _globalIdMap;
        private RawImportOptions _options;
        /// <summary>
        /// Zero until ImportProjectTable reads the id back from dbo.ProjectRawImport, or set
        /// directly by ImportForTesting; GetSqlParameters copies its current value, so only
        /// parameter sets built after the Project table carry the new id.
        /// </summary>
        private int _projectId;
        private string _projectName;
        private readonly IList<CymeVik.Common.Core.Errors.CymeVikError> _errors = new List<CymeVik.Common.Core.Errors.CymeVikError>();
        /// <summary>
        /// Exported global ids that matched existing universal records; ShouldSkip drops rows keyed
        /// by them instead of inserting them again.
        /// </summary>
        private readonly HashSet<Guid> _matchedUniversalGlobalIds = new HashSet<Guid>();
        /// <summary>
        /// Exported variable id to target variable id, seeded by validation and extended by
        /// ImportVariableTable, then used to rewrite ids inside executable expressions.
        /// </summary>
        private readonly IDictionary<int, int> _variableIdMapping = new Dictionary<int, int>();
        /// <summary>
        /// Both sets stay null until ValidateAndRecordMatchingRecords runs, and ShouldSkip reads
        /// them, so validation has to precede any table import that reaches those checks.
        /// </summary>
        private HashSet<UniversalDataValidator.SubjectVariableValueMatch> _subjectVariableValueMatches;
        private HashSet<Guid> _subjectsWithMedicationsOnTarget;

        public RawImporter(int customerId, int userId, string zipFileName, bool licenseRequired)
        {
            _customerId = customerId;
            _userId = userId;
            _zipFileName = zipFileName;
            _licenseRequired = licenseRequired;
            _globalIdMap = new GlobalIdMap();
        }

        /// <summary>
        /// Imports everything that is in the specified stream into the database.
        /// The catching of all exceptions is intentional.  If an exception occurs
        /// there is a database problem and the whole import has to be aborted.
        /// The exception will be logged for later debugging, but there isn't
        /// much to do about it.
        /// </summary>
        /// <param name="options">The raw import options.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="results">The results.</param>
        /// <returns></returns>
        public IList<CymeVik.Common.Core.Errors.CymeVikError> Import(RawImportOptions options, Stream stream, ProjectImportResults results)
        {
            _options = options;
            // Archives whose file name carries the production suffix are opened with the
            // production password; any other name is opened with a null password.
            string password = RawImportExportUtils.HasProductionSuffix(_zipFileName) ? RawImportExportUtils.GetProductionZipFilePassword() : null;
            using (ZipFile zipFile = ZipUtils.GetZipFile(stream, password))
            {
                // We add these to the mapping during validation, but not to the db, so that when we access the variables, they will be hooked up correctly.
                IDictionary<VariableGroupGlobalIds, VariableGroupGlobalIds> variableGroupMapping = this.GetMatchingUniversalVariableGroups(zipFile);
                // Validation fills _matchedUniversalGlobalIds, _globalIdMap, _variableIdMapping
                // and the subject match sets that the table import reads; any validation error
                // returns here before any table is written.
                var errors = this.ValidateAndRecordMatchingRecords(zipFile, variableGroupMapping, results);
                if (errors.Count > 0)
                {
                    return errors;
                }

                // The license is checked after validation because it needs the matched and new
                // subject counts that validation put into results.
                var error = this.ValidateLicense(results);
                if (error != null)
                {
                    return new[] {error};
                }

                // On success _projectId holds the id read back from the Project table import,
                // which is then reported through results.
                this.Import(zipFile);
                results.ProjectId = _projectId;
                results.ProjectName = _projectName;
            }

            return _errors;
        }

        /// <summary>
        /// Same zip opening, group mapping and validation as Import, but without the license check
        /// or any table import; results also get the project name read from Project.csv.
        /// </summary>
        public IList<CymeVik.Common.Core.Errors.CymeVikError> Validate(RawImportOptions options, Stream stream, ProjectImportResults results)
        {
            _options = options;
            string password = RawImportExportUtils.HasProductionSuffix(_zipFileName) ? RawImportExportUtils.GetProductionZipFilePassword() : null;
            using (ZipFile zipFile = ZipUtils.GetZipFile(stream, password))
            {
                results.ProjectName = RawImporter.GetProjectName(zipFile);
                IDictionary<VariableGroupGlobalIds, VariableGroupGlobalIds> variableGroupMapping = this.GetMatchingUniversalVariableGroups(zipFile);
                return this.ValidateAndRecordMatchingRecords(zipFile, variableGroupMapping, results);
            }
        }

        // Test method so that we can give the raw importer a project to import into instead of creating one.
        internal void ImportForTesting(RawImportOptions options, int projectId, string importFileName, IList<string> testTables = null)
        {
            _options = options;
            _projectId = projectId;
            _globalIdMap = new GlobalIdMap();
            string password = RawImportExportUtils.HasProductionSuffix(_zipFileName) ? RawImportExportUtils.GetProductionZipFilePassword() : null;
            using (ZipFile zipFile = ZipUtils.GetZipFile(importFileName, password))
            {
                // With testTables given, Import skips both the Project row and the post-processing
                // procedure and uses the supplied project id; with testTables null nothing is
                // imported.
                if (testTables != null)
                {
                    this.Import(zipFile, testTables);
                }
            }

        }

        /// <summary>
        /// Adds the suffix parameter to the current row's command only when MakeCodesUnique allows
        /// it; it must be added per row because ImportTable clears the command's parameters after
        /// every execution.
        /// </summary>
        private void AddParametersToMakeCodesUniqueIfRequired(SqlCommand command, string tableName)
        {
            if (MakeCodesUnique(tableName))
            {
                command.Parameters.Add(SqlUtil.CreateVarcharParam(MakeCodesUniqueSuffixParameter, 80, MakeCodesUniqueSuffix));
            }
        }

        private static void ExecutePostProcessingStoredProcedure(SqlContext sqlContext, int userId, int customerId, int projectId)
        {
            // The grant-all-site-roles flag comes from application settings, not from the import
            // options.
            bool grantSiteLevelRoles = ApplicationContext.CymeVikSettings.RawImportGrantAllRoles;
            try
            {
                SqlCommand command = SqlUtil.CreateSqlCommand(PostProcessingProcName, sqlContext);
                command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectManagementRoleId", UserRole.ProjectManagement.RoleId));
                command.Parameters.Add(SqlUtil.CreateBitParam("GrantAllSiteLevelRoles", grantSiteLevelRoles));

                command.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // Any failure is wrapped so the message names the post-processing step before it
                // reaches the outer catch in Import.
                throw new Exception("Exception executing post processing SP", e);
            }
        }

        /// <summary>
        /// Converts one CSV cell to the .NET type for the parameter's SqlDbType, then, for a
        /// non-empty global id column, passes the GUID through _globalIdMap so rows point at the
        /// matched target records. Empty cells are returned as ConvertToDotNetDataType produced
        /// them, without mapping.
        /// </summary>
        private object GetConvertedValueFromReader(CsvReader reader, string columnName, SqlDbType dbType)
        {
            string value = reader[columnName];
            object convertedValue = RawImportExportUtils.ConvertToDotNetDataType(dbType, value, columnName);

            if (!string.IsNullOrEmpty(value) && GlobalIdMap.IsGlobalIdColumn(columnName))
            {
                // The cast requires the conversion to yield a Guid for every column that
                // IsGlobalIdColumn accepts.
                convertedValue = GetMappedGlobalId((Guid)convertedValue);
            }

            return convertedValue;
        }

        private Guid GetMappedGlobalId(Guid globalId)
        {
            return _globalIdMap.GetReplacement(globalId);
        }

        /// <summary>
        /// The returned mapping of exported to universal variable groups is handed to the
        /// validator.
        /// </summary>
        private IDictionary<VariableGroupGlobalIds, VariableGroupGlobalIds> GetMatchingUniversalVariableGroups(ZipFile zipFile)
        {
            var matcher = new UniversalVariableGroupMatcher(_customerId);
            return matcher.GetUniversalVariableGroupMapping(zipFile);
        }

        /// <summary>
        /// Builds one SqlParameter per row of a .csv.dt schema file, read from its ColumnName,
        /// ColumnSize and DataTypeName columns and keyed by column name. It also adds CustomerId,
        /// ProjectId and optionally LastUpdateUserId filled from this importer. The same dictionary
        /// is reused for every data row of the table; only the values change.
        /// </summary>
        private Dictionary<string, SqlParameter> GetSqlParameters(Stream dtStream, bool includeUpdateFields)
        {
            var reader = new CsvReader(dtStream, true);

            var parameters = new Dictionary<string, SqlParameter>();
            parameters.Add("CustomerId", SqlUtil.CreateIntParam("CustomerId", _customerId));
            // _projectId is read now, so a dictionary built before the Project table import would
            // keep the old id.
            parameters.Add("ProjectId", SqlUtil.CreateIntParam("ProjectId", _projectId));
            if (includeUpdateFields)
            {
                parameters.Add("LastUpdateUserId", SqlUtil.CreateIntParam("LastUpdateUserId", _userId));
            }
            while (reader.NextLine())
            {
                string columnName = reader["ColumnName"];
                int columnSize = TypeConvert.ChangeType<int>(reader["ColumnSize"]);
                string dotNetTypeName = reader["DataTypeName"];
                SqlParameter parameter = SqlUtil.CreateParameterBasedOnDatabaseType(dotNetTypeName, columnName, columnSize);
                // A repeated column name makes Add throw; the error is logged and the parameter
                // already in the dictionary is kept, so the method does not fail on duplicates.
                try
                {
                    parameters.Add(columnName, parameter);
                }
                catch (Exception e)
                {
                    Loggers.Error.Error("RawImporter error creating Sql Parameter for {0}: {1}", columnName, e.Message);
                }
            }
            return parameters;
        }

        /// <summary>
        /// Reads ProjectName from the first data row of Project.csv and returns null when the file
        /// has no data rows.
        /// </summary>
        private static string GetProjectName(ZipFile zipFile)
        {
            using (var projectCsv = ZipUtils.ExtractFile(zipFile, "Project.csv"))
            {
                var reader = new CsvReader(projectCsv, true);
                if (reader.NextLine())
                {
                    return reader["ProjectName"];
                }
            }

            return null;
        }

        /// <summary>
        /// Passing in tables is only for test purposes.  Do not use this method for anything else.
        /// </summary>
        /// <param name="zipFile">The zip file.</param>
        /// <param name="testTables">Unit test tables to import</param>
        private void Import(ZipFile zipFile, IList<string> testTables = null)
        {
            // The tables are processed in list order inside one SqlContext; when test tables are
            // given they replace the standard list and none of them is treated as the Project
            // table.
            IList<string> tables = testTables ?? RawImportExportUtils.TableList;

            using (SqlContext sqlContext = new SqlContext(true))
            {
                try
                {
                    for (int idx = 0; idx < tables.Count; idx++)
                    {
                        //For each table, get the csv.dt file and the csv file from the zip
                        //The csv.dt tells the labeled column names and datatypes
                        //The csv has the table data stored in csv format
                        string table = tables[idx];
                        // A table missing either its data file or its .csv.dt schema aborts the
                        // whole import through the outer catch.
                        using (Stream csvStream = ZipUtils.ExtractFile(zipFile, table + ".csv"))
                        using (Stream dtStream = ZipUtils.ExtractFile(zipFile, table + ".csv.dt"))
                        {
                            if (csvStream == null)
                            {
                                throw new Exception("During import, could not find file (" + table + ".csv)");
                            }
                            if (dtStream == null)
                            {
                                throw new Exception("During import, could not find file (" + table + ".csv.dt)");
                            }

                            if (idx == 0 && testTables == null)
                            {
                                //Project is always in the first table, so now we populate the Project records
                                this.ImportProjectTable(sqlContext, csvStream, dtStream);
                                if (_errors.Count > 0)
                                {
                                    // Stop if there are errors
                                    return;
                                }
                            }
                            else
                            {
                                //All the rest of the tables get imported by table name
                                try
                                {
                                    if (table == "Document")
                                    {
                                        this.ImportDocumentTable(sqlContext, csvStream, dtStream);
                                    }
                                    else if (table == "Variable")
                                    {
                                        this.ImportVariableTable(sqlContext, csvStream, dtStream);
                                    }
                                    else
                                    {
                                        this.ImportTable(sqlContext, table, csvStream, dtStream);
                                    }
                                }
                                catch (Exception e)
                                {
                                    // The wrapper adds the table name and the inner message, so
                                    // the outer handler knows which table failed.
                                    throw new Exception("Exception during import process while processing table: " + table + ";\n" + e.Message, e);
                                }
                            }
                        }
                    }

                    //We are now done with the tables.  Now it's time to do some post-processing with a stored procedure.
                    if (testTables == null)
                    {
                        // Only in real world, not test case
                        RawImporter.ExecutePostProcessingStoredProcedure(sqlContext, _userId, _customerId, _projectId);
                        ResetChangeTrackerDates(sqlContext);
                    }
                }
                catch (Exception e)
                {
                    // Every failure from the table loop or post-processing lands here and is
                    // handed to the SqlContext shared by all table imports of this run.
                    sqlContext.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Inserts the project row from the first line of Project.csv and reads back the new
        /// project id through the InputOutput ProjectId parameter. Before execution it applies the
        /// options' project name, makes the code unique for the customer and fills reward settings
        /// the export left empty. Later lines are ignored, and an empty CSV leaves _projectId
        /// unchanged.
        /// </summary>
        private void ImportProjectTable(SqlContext sqlContext, Stream csvStream, Stream dtStream)
        {
            Dictionary<string, SqlParameter> parameters = this.GetSqlParameters(dtStream, true);
            // InputOutput lets dbo.ProjectRawImport return the id it assigns; the value sent in is
            // the importer's current _projectId.
            parameters["ProjectId"].Direction = ParameterDirection.InputOutput;

            bool overrideProjectName = false;
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectRawImport", sqlContext);

            CsvReader reader = new CsvReader(csvStream, true);
            if (reader.NextLine())
            {
                SetParameterValuesFromReader(parameters, reader);

                if (!string.IsNullOrEmpty(_options.ProjectName))
                {
                    overrideProjectName = true;
                    parameters["ProjectName"].Value = _options.ProjectName;
                }

                //See if code is a used short code
                object projCode = parameters["Code"].Value;
                if (projCode != DBNull.Value)
                {
                    string projCodeString = projCode as string;
                    if (projCodeString != null)
                    {
                        // MakeValueUnique is given a predicate that accepts a candidate only when
                        // the project service reports it unused for this customer; a code that is
                        // not a string is left as read.
                        parameters["Code"].Value = CymeVik.Common.Core.Entities.EntityUtils.MakeValueUnique(projCodeString, true, code => !ServiceLocator<IProjectServices>.Instance.IsCodeUsed(_customerId, code));
                    }
                }

                //Set rewards configurations
                parameters["RewardPointsPerDollar"].Value = parameters["RewardPointsPerDollar"].Value == DBNull.Value ? ApplicationContext.CymeVikDbSettings?.RewardPointsPerDollar : parameters["RewardPointsPerDollar"].Value;
                // An exported TangoTestGroupId is kept, while an empty one is replaced by the test
                // group from RewardUtils.GetTangoConfiguration, just as an empty
                // RewardPointsPerDollar above falls back to the database setting.
                object tangoTestGroupId = parameters["TangoTestGroupId"].Value;
                if (tangoTestGroupId == DBNull.Value)
                {
                    var tangoConfiguration = RewardUtils.GetTangoConfiguration(_customerId);
                    parameters["TangoTestGroupId"].Value = tangoConfiguration.TestGroupId;
                }
                else
                {
                    parameters["TangoTestGroupId"].Value = tangoTestGroupId;
                }
                
                command.Parameters.AddRange(parameters.Values.ToArray());
                // The LicenseKey parameter is sent only when the options carry a key.
                if (!string.IsNullOrEmpty(_options.LicenseKey))
                {
                    var parameter = SqlUtil.CreateVarcharParam("LicenseKey", 256, _options.LicenseKey);
                    command.Parameters.Add(parameter);
                }
                
                command.ExecuteNonQuery();
                _projectId = SqlUtil.GetIntFromOutputParameter(command, "ProjectId");
                // The recorded name is the override when one was given, otherwise the exported
                // ProjectName.
                _projectName = overrideProjectName ? _options.ProjectName : reader["ProjectName"];

                ReportProjectIdToUnitTest?.Invoke(_projectId);
            }
        }

        /// <summary>
        /// Generic row importer: one execution of the table's RawImport procedure per CSV line,
        /// reusing the parameter objects built from the schema file.
        /// </summary>
        private void ImportTable(SqlContext sqlContext, string table,
                                      Stream csvStream, Stream dtStream)
        {
            String spName = "dbo." + table + ImportStoredProcedureSuffix;
            bool hasSkippableData = RawImportExportUtils.TablesWithSkippableData.ContainsKey(table);

            //Get parameter name-value pairs from the dt file
            Dictionary<string, SqlParameter> parameters = this.GetSqlParameters(dtStream, true);

            //Create a command with the given stored procedure name
            SqlCommand command = SqlUtil.CreateSqlCommand(spName, sqlContext);

            //Loop through the data in the csv file and fill the parameter values into the sql command.
            //Then just execute the command to add a row to the database
            CsvReader reader = new CsvReader(csvStream, true);
            while (reader.NextLine())
            {
                // Rows that ShouldSkip matches to existing universal data are never sent to the
                // procedure.
                if (hasSkippableData && ShouldSkip(table, reader))
                {
                    continue;
                }

                //Expressions (excluding function definitions) can have periods in them, so we have to
                //use a special parameter define to not get null reference exceptions.  This is a bit confusing,
                //because for expressions, after parsing them, we are using them to fill in the variable name-value pairs.
                //(In RawImportExportUtil, we define the expression columns as text, because it's easier.)
                if (table == "VariableExpression" || table == "VariableGroupExpression")
                {
                    this.SetParameterValuesFromReaderWithExecutableExpression(parameters, reader);
                }
                else
                {
                    this.SetParameterValuesFromReader(parameters, reader);
                }

                // Every header column is reassigned per row, so no value carries over from the
                // previous row. The same SqlParameter objects are added again each row, which
                // works only because the collection is cleared after each execution; ADO.NET
                // rejects a parameter that already belongs to a collection.
                command.Parameters.AddRange(parameters.Values.ToArray());
                this.AddParametersToMakeCodesUniqueIfRequired(command, table);

                try
                {
                    command.ExecuteNonQuery();
                }
                catch (Exception e)
                {
                    // The message includes the whole current CSV line, so the failing row can be
                    // found in the export.
                    throw new Exception("ImportTable failed trying to execute SP: "
                                        + spName + ". Data being input was (" + reader.CurrentLineToString()
                                        + ")", e);
                }

                //Clear the parameter values, but not the parameter objects.
                command.Parameters.Clear();
            }
        }

        /// <summary>
        /// Imports documents row by row; when the customer stores documents remotely, the file
        /// bytes are kept out of the database row and uploaded afterwards under the new DocumentId.
        /// </summary>
        private void ImportDocumentTable(SqlContext sqlContext, Stream csvStream, Stream dtStream)
        {
            bool hasSkippableData = RawImportExportUtils.TablesWithSkippableData.ContainsKey("Document");
            bool storeRemotely = DocumentServices.StoreRemotely(_customerId);
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DocumentRawImport", sqlContext);
            Dictionary<string, SqlParameter> parameters = this.GetSqlParameters(dtStream, true);

            CsvReader reader = new CsvReader(csvStream, true);
            while (reader.NextLine())
            {
                if (hasSkippableData && ShouldSkip("Document", reader))
                {
                    continue;
                }

                this.SetParameterValuesFromReader(parameters, reader);

                Stream documentContentsStream = null;
                if (storeRemotely)
                {
                    SqlParameter contentsParameter = parameters["Contents"];
                    // The cast assumes Contents converted to a byte array; the bytes are wrapped
                    // in a stream for the later upload.
                    documentContentsStream = new MemoryStream((byte[])contentsParameter.Value);
                    contentsParameter.Value = new byte[1]; // Put empty bytes into the db, mainly so that it's not null, because we always expecting something there (will be an exception if we don't do this)
                }

                var documentGlobalId = (Guid)parameters["GlobalId"].Value; //Need to save it, because it is an output parameter

                command.Parameters.AddRange(parameters.Values.ToArray());
                // A new output DocumentId parameter is created for each row, because the previous
                // one was removed by Parameters.Clear; after execution its value identifies the
                // inserted row.
                command.Parameters.Add(SqlUtil.CreateIntParam("DocumentId", 0, true));

                try
                {
                    command.ExecuteNonQuery();
                    if (storeRemotely)
                    {
                        var docId = SqlUtil.GetIntFromOutputParameter(command, "DocumentId");

                        var document = new DataEntryDocument
                        {
                            DocumentId = docId,
                            DocumentGlobalId = documentGlobalId,
                            Stream = documentContentsStream
                        };
                        // The upload uses the same SqlContext, and a failure in it is wrapped the
                        // same way as a failed insert.
                        Data.Dao.Documents.DocumentDAO.LoadDocumentContentsToRemote(_customerId, document, sqlContext);
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("Exception in method ImportDocumentTable", e);
                }

                command.Parameters.Clear();
            }
        }

        /// <summary>
        /// Specialized method for importing variables, because they might have expressions
        /// that we need to map the variable ids with.
        /// </summary>
        /// <param name="sqlContext"></param>
        /// <param name="csvStream"></param>
        /// <param name="dtStream"></param>
        private void ImportVariableTable(SqlContext sqlContext, Stream csvStream, Stream dtStream)
        {
            // ShouldSkip is called for every row here; it returns false when Variable has no entry
            // in TablesWithSkippableData.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableRawImport", sqlContext);
            Dictionary<string, SqlParameter> parameters = GetSqlParameters(dtStream, true);

            var reader = new CsvReader(csvStream, true);
            while (reader.NextLine())
            {
                if (ShouldSkip("Variable", reader))
                {
                    continue;
                }

                SetParameterValuesFromReader(parameters, reader);
                // int.Parse throws on an empty or non-numeric SourceVariableId, and since this is
                // outside the try below the error ends the whole import through Import's handlers.
                var sourceVariableId = int.Parse(reader["SourceVariableId"]);

                command.Parameters.AddRange(parameters.Values.ToArray());
                // TargetVariableId is an output parameter through which dbo.VariableRawImport
                // reports the id the row ended up with.
                command.Parameters.Add(SqlUtil.CreateIntParam("TargetVariableId", 0, true));

                try
                {
                    command.ExecuteNonQuery();
                    int targetVariableId = SqlUtil.GetIntFromOutputParameter(command, "TargetVariableId");
                    // Only ids that change are recorded: exported 12 written as 340 adds 12→340,
                    // while a row kept as 12 adds nothing. The indexer overwrites any entry
                    // validation already made for that source id. The expression tables read this
                    // map, so Variable must be imported before them.
                    if (sourceVariableId != targetVariableId)
                    {
                        _variableIdMapping[sourceVariableId] = targetVariableId;
                    }
                }
                catch (Exception e)
                {
                    throw new Exception("ImportTable failed trying to execute SP: dbo.VariableRawImport", e);
                }

                command.Parameters.Clear();
            }
        }


        /// <summary>
        /// Codes are made unique only when the rename option is on and the table is listed in
        /// TablesToMakeCodesUnique.
        /// </summary>
        private bool MakeCodesUnique(string tableName)
        {
            return _options.RenameConflictingInstallationLevelCodes && RawImportExportUtils.TablesToMakeCodesUnique.Contains(tableName);
        }

        /// <summary>
        /// Updates the change tracker dates of the customer and of the new project's subject
        /// expressions, subject and encounter variables and intervals, after post-processing has
        /// run.
        /// </summary>
        private void ResetChangeTrackerDates(SqlContext sqlContext)
        {
            CustomerDAO.UpdateChangeTrackerDate(sqlContext, _customerId);
            ProjectDAO.UpdateProjectSubjectExpressionChangeTrackerDate(sqlContext, _projectId);
            ProjectDAO.UpdateProjectSubjectAndEncounterVariableChangeTrackerDate(sqlContext, _projectId);
            CymeVik.Data.Dao.IntervalDAO.UpdateChangeTrackerDateForAllIntervals(sqlContext, _projectId);
        }

        /// <summary>
        /// Assigns a value to the parameter of every CSV header column; a header column absent from
        /// the schema file makes the dictionary lookup throw KeyNotFoundException.
        /// </summary>
        private void SetParameterValuesFromReader(Dictionary<string, SqlParameter> parameters, CsvReader reader)
        {
            foreach (string columnName in reader.Header.Keys)
            {
                var parameter = parameters[columnName];
                parameter.Value = GetConvertedValueFromReader(reader, columnName, parameter.SqlDbType);
            }
        }

        /// <summary>
        /// Like SetParameterValuesFromReader, but the text of ExecutableExpression and
        /// ExecutableUserDefinedFunctions has its variable ids rewritten through
        /// _variableIdMapping, so expressions refer to variables as stored in the target.
        /// </summary>
        private void SetParameterValuesFromReaderWithExecutableExpression(Dictionary<string, SqlParameter> parameters, CsvReader reader)
        {
            var updater = new VariableExpressionUtils.ExecutableExpressionVariableIdUpdater(_variableIdMapping);
            foreach (string columnName in reader.Header.Keys)
            {
                var parameter = parameters[columnName];
                // Emptiness is tested on the raw cell, so empty expressions bypass the updater and
                // keep their converted value.
                var isNullOrEmpty = string.IsNullOrEmpty(reader[columnName]);
                var parameterValue = GetConvertedValueFromReader(reader, columnName, parameter.SqlDbType);

                if (!isNullOrEmpty && parameters.Count > 0)
                {
                    if (columnName == "ExecutableExpression" || columnName == "ExecutableUserDefinedFunctions")
                    {
                        parameterValue = updater.Update((string)parameterValue);
                    }
                }
                parameter.Value = parameterValue;
            }
        }

        /// <summary>
        /// Decides whether a CSV row duplicates data already present as universal data. Tables
        /// without a TablesWithSkippableData entry are never skipped, and subject variable values
        /// and their children have their own checks. Otherwise the row is kept when its key field
        /// is empty. It is skipped when its GUID is a subject with medications on the target, for
        /// flagged tables, or when it or a second key field is in _matchedUniversalGlobalIds.
        /// </summary>
        private bool ShouldSkip(string table, CsvReader reader)
        {
            RawImportExportUtils.FieldInfo fieldMatchInfo;
            if (!RawImportExportUtils.TablesWithSkippableData.TryGetValue(table, out fieldMatchInfo))
            {
                return false;
            }

            if (fieldMatchInfo.IsSubjectVariableValue)
            {
                return this.SkipSubjectVariableValue(reader,  fieldMatchInfo);
            }

            if (fieldMatchInfo.IsChildOfSubjectVariableValue)
            {
                return this.SkipChildOfSubjectVariableValue(table, reader, fieldMatchInfo);
            }

            string guidString = reader[fieldMatchInfo.FieldName];
            if (string.IsNullOrEmpty(guidString))
            {
                return false;
            }

            var guid = new Guid(guidString);
            // With this flag the matched-id checks below are never reached; only the medications
            // set decides.
            if (fieldMatchInfo.SkipIfSubjectHasMedicationsOnTarget)
            {
                return _subjectsWithMedicationsOnTarget.Contains(guid);
            }
            if (_matchedUniversalGlobalIds.Contains(guid))
            {
                return true;
            }
            // When a second key field is configured, its cell must hold a GUID; an empty value
            // makes the Guid constructor throw.
            if (fieldMatchInfo.FieldName2 != null)
            {
                var guid2 = new Guid(reader[fieldMatchInfo.FieldName2]);
                if (_matchedUniversalGlobalIds.Contains(guid2))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Skips a subject variable value only when the pair of subject and CurrentVariableGlobalId
        /// was recorded as matching during validation; both cells must be valid GUIDs.
        /// </summary>
        private bool SkipSubjectVariableValue(CsvReader reader, RawImportExportUtils.FieldInfo fieldMatchInfo)
        {
            var subjectGlobalId = new Guid(reader[fieldMatchInfo.FieldName]);
            var variableGlobalId = new Guid(reader["CurrentVariableGlobalId"]);

            var match = new UniversalDataValidator.SubjectVariableValueMatch(subjectGlobalId, variableGlobalId);
            return _subjectVariableValueMatches.Contains(match);
        }

        /// <summary>
        /// Handles rows that hang off a subject. A Document row with an empty key field but a
        /// matched SubjectGlobalId and a set CurrentVariableGlobalId is skipped only if that pair
        /// is in _subjectVariableValueMatches. A row whose subject is not matched is always
        /// imported.
        /// </summary>
        private bool SkipChildOfSubjectVariableValue(string table, CsvReader reader, RawImportExportUtils.FieldInfo fieldMatchInfo)
        {
            string subjectGlobalIdString = reader[fieldMatchInfo.FieldName];
            if (table == "Document" && string.IsNullOrEmpty(subjectGlobalIdString))
            {
                subjectGlobalIdString = reader["SubjectGlobalId"];  // The document can reference this column if it is a subject ssv document.
            }

            if (string.IsNullOrEmpty(subjectGlobalIdString))
            {
                return false;
            }

            Guid subjectGlobalId = new Guid(subjectGlobalIdString);
            if (!_matchedUniversalGlobalIds.Contains(subjectGlobalId))
            {
                return false;
            }

            // If the child has Current Variable Global Id (usually Document table), check if the subject and variable combo matches a universal.  
            string variableGlobalIdString = reader.HasColumn("CurrentVariableGlobalId") ? reader["CurrentVariableGlobalId"] : null;
            if (!string.IsNullOrEmpty(variableGlobalIdString))
            {
                var variableGlobalId = new Guid(variableGlobalIdString);
                var match = new UniversalDataValidator.SubjectVariableValueMatch(subjectGlobalId, variableGlobalId);
                return _subjectVariableValueMatches.Contains(match);
            }

            // If not, then it's either a subject child (notes) or a Matched(Variable) child (compensation, lab, diagnosis, medication), both of which we always want to skip
            return true;
        }

        /// <summary>
        /// Runs UniversalDataValidator with the import options and copies its findings into this
        /// importer. Every key of its Map is recorded as matched and mapped to its value, and its
        /// variable id pairs seed _variableIdMapping. Its subject match sets are kept for
        /// ShouldSkip, and its errors are returned unchanged.
        /// </summary>
        private IList<CymeVik.Common.Core.Errors.CymeVikError> ValidateAndRecordMatchingRecords(ZipFile zipFile, IDictionary<VariableGroupGlobalIds, VariableGroupGlobalIds> variableGroupMapping, ProjectImportResults results)
        {
            var validator = new UniversalDataValidator(_customerId, variableGroupMapping, _options.RenameConflictingInstallationLevelCodes, _options.MatchUsernameAcrossCustomers, 
                _options.UsernameMapping, _options.UsersToSkipOnImport, _options.SkipUsersThatExist, results);
            var errors = validator.Validate(zipFile);
            foreach (KeyValuePair<Guid, Guid> pair in validator.Map)
            {
                this._matchedUniversalGlobalIds.Add(pair.Key);
                 this._globalIdMap.Add(pair.Key, pair.Value);
            }
            foreach (KeyValuePair<int,int> pair in validator.VariableIdMapping)
            {
                this._variableIdMapping.Add(pair);
            }
            _subjectVariableValueMatches = validator.SubjectVariableValueMatches;
            _subjectsWithMedicationsOnTarget = validator.SubjectsWithMedications;
            return errors;
        }

        //These concepts are not about whether input data is correct or not, so I don't want to return them as an error twice.  That's why this is after the method that gets the import display.
        private CymeVik.Common.Core.Errors.CymeVikError ValidateLicense(ProjectImportResults results)
        {
            // Without a license requirement any subject count is accepted.
            if (!_licenseRequired)
            {
                return null;
            }

            var license = CymeVikLicense.CreateFromLicenseKey(_options.LicenseKey);
            if (!license.IsValid)
            {
                return ErrorDefinition.General.InvalidLicense.ToError();
            }

            // Matched and new subjects both count, and a license without a subject limit counts as
            // 1. For example, a 50-subject license with 10 matched and 45 new subjects gives 55 >
            // 50 and returns LicenseInsufficient with 50 and 55.
            int numberOfParticipants = results.MatchedSubjectCount + results.NewSubjectCount;
            int subjectCount = (int) (license.NumberOfSubjects ?? 1);
            if (subjectCount < numberOfParticipants)
            {
                return ErrorDefinition.General.LicenseInsufficient.ToError(subjectCount, numberOfParticipants);
            }

            return null;
        }
    }
}

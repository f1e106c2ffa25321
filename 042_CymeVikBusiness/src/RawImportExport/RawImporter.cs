/*
 * Imports a project from a zip archive (opened with a password from RawImportExportConstants) that
 * holds one CSV per table, each with a ".csv.dt" file listing column names, sizes and SQL types.
 * Import picks the passes from the requested action: a configuration pass, a subject-data pass, or
 * a read-only validation of the existing configuration followed by a data pass. Each pass opens
 * its own connection, creates "#" temp tables, runs one stored procedure per CSV row inside a
 * single transaction, runs post-processing, and commits or rolls back. The passes share instance
 * state: collected validation errors, the project id, a map from source to target variable ids
 * used to rewrite expressions, and per-group requiredness changes that are applied to completion
 * statuses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Csv;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;
using CymeVik.Data.Core;
using CymeVik.Data.Dao;
using CymeVik.Data.Xsd;
using CymeVik.Business.Variables;

namespace CymeVik.Business.RawImportExport
{
    /// <summary>
    /// One instance serves one import file; _errors, the id map and the requiredness changes are
    /// never cleared, so a second Import call on the same instance adds to what the first left
    /// behind.
    /// </summary>
    public class RawImporter
    {
        /// <summary>
        /// Session temp table, used as "#DeletionRecordsTable"; only its rows with TableName
        /// 'Variable' are read here, as variable ids in Key1.
        /// </summary>
        private const string DeletionRecordsTableName = "DeletionRecordsTable";
        private const string ConfigurationPostProcessingProcName = "dbo.RawImportConfigurationPostProcessing";
        /// <summary>
        /// Session temp table "#ImportTrackingTable"; it is emptied after each table so every table
        /// starts with no rows in it.
        /// </summary>
        private const string PostProcessingTrackingTableName = "ImportTrackingTable";
        private const string ImportPostProcessingStoredProcedureSuffix = "RawImportPostProcessing";
        /// <summary>
        /// Appended to the table name to get the per-row import procedure, e.g. table "Variable"
        /// gives "dbo.VariableRawImport".
        /// </summary>
        public const string ImportStoredProcedureSuffix = "RawImport";
        private const string SubjectRecordsProcessedTableName = "SubjectIdTable";
        public const string ValidationStoredProcedureSuffix = "RawImportValidation";
        /// <summary>
        /// Appended without a "dbo." prefix, e.g. "VariableRawImportValidationRecordCount", and run
        /// through ExecuteScalar to get the expected row count.
        /// </summary>
        public const string ValidationRecordCountStoredProcedureSuffix = "RawImportValidationRecordCount";
        /// <summary>
        /// Set by Import or ImportForTesting; the table methods read Action and ImportAsNewEntities
        /// from it, so they must not run before one of those sets it.
        /// </summary>
        private RawImportOptions _options;
        private readonly int _customerId;
        private readonly string _importFileName;
        private readonly string _licenceKey;
        /// <summary>
        /// Starts at 0 and is filled in by ImportProjectTable, ValidateProject or ImportForTesting;
        /// GetSqlParameters copies its current value into the ProjectId parameter, so it must be
        /// set before any other table is read.
        /// </summary>
        private int _projectId;
        /// <summary>
        /// Read from the project CSV; when true, CalculateRequiredness leaves the group change as
        /// it is for every variable.
        /// </summary>
        private bool _projectIsVersioned;
        private readonly int _userId;
        /// <summary>
        /// Validation messages from stored procedures; these are returned to the caller, while hard
        /// failures are thrown as exceptions.
        /// </summary>
        private readonly IList<ValidationMessage> _errors = new List<ValidationMessage>();
        /// <summary>
        /// Filled by ImportVariableTable only for variables whose id changed, e.g. source 15
        /// imported as 230 adds 15 -&gt; 230; expression tables are rewritten with it.
        /// </summary>
        private readonly IDictionary<int, int> _variableIdMapping = new Dictionary<int, int>();
        /// <summary>
        /// Keyed by variable group id; filled while groups and variables are imported, then read by
        /// SetDataCompletionStatusesBasedOnChanges.
        /// </summary>
        private readonly IDictionary<int, RequirednessChangeAndCategory> _requirednessChanges = new Dictionary<int, RequirednessChangeAndCategory>();

        public RawImporter(int customerId, int userId, string importFileName, string licenceKey)
        {
            _customerId = customerId;
            _userId = userId;
            _importFileName = importFileName;
            _licenceKey = licenceKey;
            // The file is handed to RawExportUpgrader.Upgrade before any pass opens it.
            RawExportUpgrader.Upgrade(importFileName);
        }

        public IList<ValidationMessage> Import(RawImportOptions options)
        {
            string importFile = _importFileName;
            // With ImportAsNewEntities the passes read the path that PreProcessImport returns
            // instead of the original file.
            if (options.ImportAsNewEntities)
            {
                importFile = PreProcessImport(options);
            }
            try
            {
                _options = options;
                // The zip stays open across both passes of CreateProjectAndImportData, so each
                // table entry is extracted from the same archive.
                using (ZipFile zf = ZipUtils.GetZipFile(importFile, RawImportExportConstants.GetZipFilePassword(importFile)))
                {
                    if (options.Action == RawImportActionEnum.UpdateProject ||
                        options.Action == RawImportActionEnum.CreateProject)
                    {
                        // UpdateProject and CreateProject run only the configuration pass.
                        Import(zf, true);
                        return _errors;
                    }
                    if (options.Action == RawImportActionEnum.CreateProjectAndImportData)
                    {
                        Import(zf, true);
                        // The data pass runs only when the configuration pass recorded no
                        // validation messages, so subject rows are never loaded against a project
                        // that was rejected.
                        if (_errors.Count != 0) return _errors;
                        Import(zf, false);
                        return _errors;
                    }
                    if (options.Action == RawImportActionEnum.ImportData)
                    {
                        // ImportData does not write configuration; it first checks the file's
                        // configuration against the database, and this also sets _projectId for
                        // the data pass.
                        ValidateProjectConfiguration(zf);
                        if (_errors.Count != 0) return _errors;
                        Import(zf, false);
                        return _errors;
                    }
                }
            }
            finally
            {
                // Only a preprocessed copy is deleted, never the caller's file; string comparison
                // here is by value.
                if (importFile != _importFileName)
                {
                    FileUtils.DeleteFileIfExistsNoExceptions(importFile);
                }
            }
            // Reached when the action matches none of the branches, so an empty list (or earlier
            // messages) comes back with nothing imported.
            return _errors;
        }

        public void ImportForTesting(int projectId, IList<string> testTables = null)
        {
            // Runs the data path only: isConfiguration is false below, so the project table and
            // the configuration post-processing are skipped and _projectId is taken from the
            // argument.
            _options = new RawImportOptions(RawImportActionEnum.CreateProjectAndImportData);
            _projectId = projectId;

            using (ZipFile zf = ZipUtils.GetZipFile(_importFileName,
                                        RawImportExportConstants.GetZipFilePassword(_importFileName)))
            {
                // With a null table list nothing is imported.
                if (testTables != null)
                    Import(zf, false, testTables);
            }
        }

        private void Import(ZipFile zipFile, bool isConfiguration, IList<string> testTables = null)
        {
            // An explicit test list takes priority over the built-in configuration or subject-data
            // table list.
            IList<string> tables = (testTables ?? (isConfiguration ? RawImportExportConstants.ConfigurationTables : RawImportExportConstants.SubjectDataTables));
            // Kept outside the try so the catch can roll back; it is still null if a failure comes
            // before BeginTransaction.
            SqlTransaction transaction = null;
            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            connection.Open();
            try
            {
                if (isConfiguration)
                {
                    // The temp tables are created before the transaction begins, on the same
                    // connection, because "#" tables only exist for that connection's session.
                    CreateDeletionRecordsTable(connection);
                }
                else
                {
                    CreateSubjectRecordsProcessedTrackingTable(connection);
                }
                CreateTempTrackingTable(connection);
                // Everything from the first table to the commit happens in this one transaction; a
                // failure in any table undoes every table.
                transaction = connection.BeginTransaction();
                for (int i = 0; i < tables.Count; i++)
                {
                    string table = tables[i];
                    Stream csvStream = ZipUtils.ExtractFile(zipFile, table + ".csv");
                    Stream dtStream = ZipUtils.ExtractFile(zipFile, table + ".csv.dt");
                    // The first configuration table is treated as the project table; it must come
                    // first because it sets _projectId, which later tables copy into their
                    // parameters.
                    if (i == 0 && isConfiguration && testTables == null)
                    {
                        ImportProjectTable(connection, transaction, csvStream, dtStream);
                        if (_errors.Count == 0)
                        {
                            continue;
                        }
                        // A project error ends the pass here without reaching Commit; the finally
                        // block still closes the connection, and the caller sees the message in
                        // _errors.
                        return;
                    }
                    try
                    {
                        // Variable and VariableGroup need output values per row for id mapping and
                        // requiredness tracking, so they bypass the generic ImportTable.
                        if (isConfiguration && table == "Variable")
                        {
                            ImportVariableTable(connection, transaction, csvStream, dtStream);
                        }
                        else if (isConfiguration && table == "VariableGroup")
                        {
                            ImportVariableGroupTable(connection, transaction, csvStream, dtStream);
                        }
                        else
                        {
                            ImportTable(connection, transaction, table, csvStream, dtStream);
                        }
                        // Per-table post-processing runs only when importing into existing
                        // entities; a missing procedure is skipped by
                        // ExecuteTablePostProcessingStoredProcedure.
                        if (!_options.ImportAsNewEntities)
                        {
                            ExecuteTablePostProcessingStoredProcedure(connection, transaction, table, _customerId, _projectId);
                        }
                        TruncateTempTrackingTable(connection, transaction);
                    }
                    catch (Exception ex)
                    {
                        // The table name is put in front of the message so a failure can be traced
                        // to one CSV; the original exception stays as the inner exception.
                        throw new Exception("Exception during import process while processing table: " + table + ";\n" + ex.Message, ex);
                    }
                }

                DropTempTrackingTable(connection, transaction);

                if (isConfiguration)
                {
                    // The unique index is built only after every table has added its deletion rows
                    // and before post-processing reads them.
                    AddClusteredIndexToDeletionRecordsTable(connection, transaction);
                    // PerformDeletions is the inverse of ImportAsNewEntities, so a new-entity
                    // import removes nothing from existing data.
                    ExecutePostProcessingStoredProcedure(connection, transaction, _userId, _customerId, _projectId, !_options.ImportAsNewEntities);
                    // Must run before DropDeletionRecordsTable because it reads the deleted
                    // variable ids from that table.
                    SetDataCompletionStatusesBasedOnChanges(connection, transaction);
                    DropDeletionRecordsTable(connection, transaction);
                }
                else
                {
                    DropSubjectRecordsProcessedTrackingTable(connection, transaction);
                }

                if (isConfiguration)
                {
                    // Change tracker dates are reset only after a configuration pass, inside the
                    // same transaction, so they are rolled back together with the import.
                    ResetChangeTrackerDates(connection, transaction);
                }

                transaction.Commit();
                
            }
            catch (Exception ex)
            {
                // SqlUtil.RollbackTransaction receives the transaction even when it is still null.
                SqlUtil.RollbackTransaction(transaction);
                if (ex is SqlException)
                {
                    // SqlExceptions go to SqlUtil.HandleSqlException first; if that returns, they
                    // are wrapped like any other error below.
                    SqlUtil.HandleSqlException(ex as SqlException);
                }
                throw new Exception("Exception in import method",ex);
            }
            finally
            {
                // Closing the connection also ends the session that owns the "#" temp tables.
                connection.Close();
            }
        }

        private void ValidateProjectConfiguration(ZipFile zipFile, IList<string> tables = null)
        {
            // Uses ConfigurationTablesToValidate unless a list is passed; index 0 is again taken
            // as the project table.
            IList<string> tablesToValidate = tables ?? RawImportExportConstants.ConfigurationTablesToValidate;
            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            // Runs with no transaction: the validation procedures report mismatches through output
            // parameters instead of writing rows.
            connection.Open();
            try
            {
                for (int i = 0; i < tablesToValidate.Count; i++)
                {
                    string table = tablesToValidate[i];
                    Stream csvStream = ZipUtils.ExtractFile(zipFile, table + ".csv");
                    Stream dtStream = ZipUtils.ExtractFile(zipFile, table + ".csv.dt");
                    if (i == 0)
                    {
                        ValidateProject(connection, csvStream, dtStream);
                        // Validation of the remaining tables needs the project id set by
                        // ValidateProject, so a project error stops the loop early.
                        if (_errors.Count == 0)
                        {
                            continue;
                        }
                        return;
                    }
                    
                    try
                    {
                        ValidateTable(connection, table, csvStream, dtStream);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Exception validating data in table: " + table + ";\n" + ex.Message, ex);
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is SqlException)
                {
                    SqlUtil.HandleSqlException(ex as SqlException);
                }
                // A bare rethrow keeps the original stack trace, unlike Import, which wraps errors
                // in a new exception.
                throw;
            }
            finally
            {
                connection.Close();
            }
            
        }

        private void ResetChangeTrackerDates(SqlConnection connection, SqlTransaction transaction)
        {
            // Touches the customer, the project's subject/expression and subject/encounter
            // variable trackers, and every interval of the project, all inside the caller's
            // transaction.
            CustomerDAO.UpdateChangeTrackerDate(connection, transaction, _customerId);
            ProjectDAO.UpdateProjectSubjectExpressionChangeTrackerDate(connection, transaction, _projectId);
            ProjectDAO.UpdateProjectSubjectAndEncounterVariableChangeTrackerDate(connection, transaction, _projectId);
            IntervalDAO.UpdateChangeTrackerDateForAllIntervals(connection, transaction, _projectId);
        }

        /// <summary>
        /// Runs SQL with no result set; useLongTimeout swaps in the configured long query timeout,
        /// and any failure is rethrown with the SQL text in the message.
        /// </summary>
        static void ExecuteSql(string sql, bool useLongTimeout, SqlConnection connection, SqlTransaction transaction = null)
        {
            try
            {
                SqlCommand cmd = new SqlCommand(sql, connection, transaction);
                if (useLongTimeout)
                {
                    cmd.CommandTimeout = ApplicationContext.CymeVikDbSettings.LongQueryTimeoutSeconds;
                }
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                string err = string.Format("\nException executing SQL: {0}", sql);
                throw new Exception(err, ex);
            }
        }
        
        public static void CreateDeletionRecordsTable(SqlConnection connection)
        {
            // EntryOrder is an identity column, so every row gets a distinct value even when
            // TableName and keys repeat.
            string sql = string.Format("CREATE TABLE #{0} (EntryOrder INT IDENTITY, TableName VARCHAR(128) NOT NULL, Key1 INT NOT NULL, Key2 INT, Key3 INT)", DeletionRecordsTableName);
            ExecuteSql(sql,false,connection);
        }

        static void AddClusteredIndexToDeletionRecordsTable(SqlConnection connection, SqlTransaction transaction)
        {
            // The index is unique because EntryOrder alone is already distinct; it orders rows by
            // table, then by insertion.
            string sql = string.Format("CREATE UNIQUE CLUSTERED INDEX cidx_{0} ON #{0} (TableName, EntryOrder)", DeletionRecordsTableName);
            ExecuteSql(sql,false,connection,transaction);
        }

        static void DropDeletionRecordsTable(SqlConnection connection, SqlTransaction transaction)
        {
            // No existence check here, unlike the other drops, so this must run only once after
            // CreateDeletionRecordsTable.
            string sql = string.Format("DROP TABLE #{0}", DeletionRecordsTableName);
            ExecuteSql(sql,false,connection,transaction);
        }

        public static void CreateSubjectRecordsProcessedTrackingTable(SqlConnection connection)
        {
            // SubjectId is the primary key, so the same subject cannot be recorded twice in one
            // data pass.
            string sql = string.Format("CREATE TABLE #{0} (SubjectId INT PRIMARY KEY)", SubjectRecordsProcessedTableName);
            ExecuteSql(sql, false, connection);
        }

        public static void DropSubjectRecordsProcessedTrackingTable(SqlConnection connection, SqlTransaction transaction)
        {
            // The OBJECT_ID guard makes the drop a no-op if the table is already gone.
            string sql = string.Format("IF OBJECT_ID('tempdb..#{0}') IS NOT NULL DROP TABLE #{0}", SubjectRecordsProcessedTableName);
            ExecuteSql(sql, false, connection, transaction);
        }

        public static void CreateTempTrackingTable(SqlConnection connection)
        {
            // The columns are all nullable ints.
            string sql = string.Format("CREATE TABLE #{0} (Key1 INT, Key2 INT, Key3 INT)", PostProcessingTrackingTableName);
            ExecuteSql(sql, false, connection);
        }

        static void DropTempTrackingTable(SqlConnection connection, SqlTransaction transaction)
        {
            string sql = string.Format("IF OBJECT_ID('tempdb..#{0}') IS NOT NULL DROP TABLE #{0}", PostProcessingTrackingTableName);
            ExecuteSql(sql, false, connection, transaction);
        }

        public static void TruncateTempTrackingTable(SqlConnection connection, SqlTransaction transaction)
        {
            // Called after each table so the next table's import and post-processing start with an
            // empty tracking table.
            string sql = string.Format("TRUNCATE TABLE #{0}", PostProcessingTrackingTableName);
            ExecuteSql(sql, false, connection, transaction);
        }

        /// <summary>
        /// Runs dbo.RawImportConfigurationPostProcessing once per configuration pass with the long
        /// timeout; performDeletions is passed as a bit, and any failure is wrapped.
        /// </summary>
        public static void ExecutePostProcessingStoredProcedure(SqlConnection connection, SqlTransaction transaction, int userId, int customerId, int projectId, bool performDeletions)
        {
            try
            {
                SqlCommand command = SqlUtil.CreateSqlCommand(ConfigurationPostProcessingProcName, connection, transaction);
                command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
                // The role id is the integer value of RoleEnum.ProjectManagement, passed as a
                // plain int parameter.
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectManagementRoleId", (int)RoleEnum.ProjectManagement));
                command.Parameters.Add(SqlUtil.CreateBitParam("PerformDeletions", performDeletions));
                command.CommandTimeout = ApplicationContext.CymeVikDbSettings.LongQueryTimeoutSeconds;
                command.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception("Exception executing post processing SP", ex);
            }
        }

        public static void ExecuteTablePostProcessingStoredProcedure(SqlConnection connection, SqlTransaction transaction, string tableName, int customerId, int projectId)
        {
            string storedProcedure = tableName + ImportPostProcessingStoredProcedureSuffix;
            // Example: table "Variable", customer 3, project 9 gives "IF
            // OBJECT_ID('dbo.VariableRawImportPostProcessing') IS NOT NULL EXEC
            // dbo.VariableRawImportPostProcessing @CustomerId=3, @ProjectId=9"; tables without
            // such a procedure are skipped silently.
            string sql = string.Format("IF OBJECT_ID('dbo.{0}') IS NOT NULL EXEC dbo.{0} @CustomerId={1}, @ProjectId={2}", storedProcedure, customerId, projectId);

            ExecuteSql(sql, false, connection, transaction);
        }

        /// <summary>
        /// Turns one CSV cell into the object for a parameter of the given type, e.g. "42" for Int
        /// gives 42, and "" or null gives DBNull for any type.
        /// </summary>
        private static object ConvertToDataType(SqlDbType type, string value)
        {
            object param;
            if (string.IsNullOrEmpty(value))
            {
                param = DBNull.Value;
            }
            else
            {
                switch (type)
                {
                    case SqlDbType.BigInt:
                        param = TypeConvert.ChangeType<Int64>(value);
                        break;
                    case SqlDbType.Char:
                        // Char and VarChar values are passed through unchanged; the parameter's
                        // size comes from the .dt file.
                        param = value;
                        break;
                    case SqlDbType.Int:
                        param = TypeConvert.ChangeType<Int32>(value);
                        break;
                    case SqlDbType.Decimal:
                        param = TypeConvert.ChangeType<Decimal>(value);
                        break;
                    case SqlDbType.DateTime:
                        param = TypeConvert.ChangeType<DateTime>(value);
                        break;
                    case SqlDbType.SmallInt:
                        param = TypeConvert.ChangeType<Int16>(value);
                        break;
                    case SqlDbType.TinyInt:
                        param = TypeConvert.ChangeType<byte>(value);
                        break;
                    case SqlDbType.UniqueIdentifier:
                        // Guid parsing throws on text that is not a valid GUID.
                        param = new Guid(value);
                        break;
                    case SqlDbType.VarChar:
                        param = value;
                        break;
                    default:
                        // Bit and any other type missing from this switch fail here, matching the
                        // types GetSqlParameters accepts.
                        throw new Exception("Unsupported data type: " + type);
                }

            }
            return param;
        }

        private static RawManifest GetManifest(ZipFile zipFile)
        {
            // Reads "_manifest.xml" from the archive as text and parses it with
            // RawManifest.FromXml; the stream is disposed after parsing.
            using (Stream manifestStream = ZipUtils.ExtractFile(zipFile, "_manifest.xml"))
            {
                string xml = FileUtils.GetStreamText(manifestStream).ToString();
                return RawManifest.FromXml(xml);
            }
        }

        /// <summary>
        /// Builds one reusable parameter per column listed in the .dt file, keyed by column name,
        /// plus fixed CustomerId and ProjectId parameters holding the current _customerId and
        /// _projectId values.
        /// </summary>
        private Dictionary<string, SqlParameter> GetSqlParameters(Stream dtStream, bool includeUpdateFields, bool includeValidationErrorFields)
        {
            CsvReader dtReader = new CsvReader(dtStream, true);
            var parameters = new Dictionary<string, SqlParameter>();
            
            // Dictionary.Add throws on a duplicate key, so a .dt file must not list CustomerId or
            // ProjectId (or LastUpdateUserId, or the Error* names when those are included).
            parameters.Add("CustomerId", SqlUtil.CreateIntParam("CustomerId", _customerId));
            parameters.Add("ProjectId", SqlUtil.CreateIntParam("ProjectId", _projectId));

            // Import procedures receive the acting user; validation procedures do not.
            if (includeUpdateFields)
            {
                parameters.Add("LastUpdateUserId", SqlUtil.CreateIntParam("LastUpdateUserId", _userId));
            }


            if (includeValidationErrorFields)
            {
                // These three are read back after each execution with GetStringFromOutputParameter
                // to report a mismatch.
                parameters.Add("ErrorFieldName", SqlUtil.CreateVarcharParam("ErrorFieldName", 128, necessary: true));
                parameters.Add("ErrorSourceValue", SqlUtil.CreateVarcharParam("ErrorSourceValue", 255, necessary: true));
                parameters.Add("ErrorTargetValue", SqlUtil.CreateVarcharParam("ErrorTargetValue", 255, necessary: true));
            }
            
            while (dtReader.NextLine())
            {
                string columnName = dtReader["ColumnName"];
                // ColumnSize is parsed for every row but only used for char and varchar, which
                // both become varchar parameters.
                int columnSize = TypeConvert.ChangeType<int>(dtReader["ColumnSize"]);
                string dataTypeName = dtReader["DataTypeName"];
                SqlParameter parameter;
                switch (dataTypeName)
                {
                    case "bigint":
                        parameter = SqlUtil.CreateBigIntParam(columnName);
                        break;
                    case "char":
                        parameter = SqlUtil.CreateVarcharParam(columnName, columnSize);
                        break;
                    case "int":
                        parameter = SqlUtil.CreateIntParam(columnName);
                        break;
                    case "decimal":
                        parameter = SqlUtil.CreateDecimalParam(columnName);
                        break;
                    case "datetime":
                        parameter = SqlUtil.CreateDateTimeParam(columnName);
                        break;
                    case "smallint":
                        parameter = SqlUtil.CreateSmallIntParam(columnName);
                        break;
                    case "tinyint":
                        parameter = SqlUtil.CreateTinyIntParam(columnName);
                        break;
                    case "uniqueidentifier":
                        parameter = SqlUtil.CreateGuidParam(columnName);
                        break;
                    case "varchar":
                        parameter = SqlUtil.CreateVarcharParam(columnName, columnSize);
                        break;
                    default:
                        // An unknown type name in the .dt file stops the whole table with an
                        // exception.
                        throw new Exception("Unsupported data type: " + dataTypeName);
                }
                parameters.Add(columnName, parameter);
            }
            return parameters;
        }

        private void ImportTable(SqlConnection connection, SqlTransaction transaction, string table, Stream csvStream, Stream dtStream)
        {
            // Example: table "Variable" would give "dbo.VariableRawImport"; Variable and
            // VariableGroup never come here during a configuration pass.
            string sp = "dbo." + (table + ImportStoredProcedureSuffix);
            var parameters = GetSqlParameters(dtStream, true, false);
            // The same parameter objects are reused for every row; only their values change.
            SqlParameter[] paramArray = parameters.Values.ToArray();
            CsvReader csvReader = new CsvReader(csvStream, true);
            while (csvReader.NextLine())
            {
                // set param values
                if (table == "VariableExpression" || table == "VariableGroupExpression")
                {
                    // Expression tables have their executable expression text rewritten with the
                    // source-to-target variable id map before it is sent.
                    SetParameterValuesFromReaderWithExecutableExpression(parameters, csvReader);
                }
                else
                {
                    SetParameterValuesFromReader(parameters, csvReader);    
                }
                
                // execute
                SqlCommand cmd = SqlUtil.CreateSqlCommand(sp, connection, transaction);
                // The array is taken once, and the values set above are already in the objects it
                // holds.
                cmd.Parameters.AddRange(paramArray);
                try
                {
                    cmd.ExecuteNonQuery();
                }
                catch (Exception ex)
                {
                    string err = string.Format("ImportTable failed trying to execute SP: {0}", sp);
                    // The procedure name goes into the message and the SQL error stays as the
                    // inner exception.
                    throw new Exception(err, ex);
                }

                // clear params
                cmd.Parameters.Clear();    
            }
        }


        private void ValidateTable(SqlConnection connection, string table, Stream csvStream, Stream dtStream)
        {
            // Runs dbo.<table>RawImportValidation for each row without a transaction and collects
            // mismatches instead of throwing.
            string sp = "dbo." + (table + ValidationStoredProcedureSuffix);
            var parameters = GetSqlParameters(dtStream, false, true);

            SqlParameter[] paramArray = parameters.Values.ToArray();
            CsvReader csvReader = new CsvReader(csvStream, true);
            int recordCount = 0;
            while (csvReader.NextLine())
            {
                // set param values
                SetParameterValuesFromReader(parameters, csvReader);

                // execute
                SqlCommand cmd = SqlUtil.CreateSqlCommand(sp, connection, null);
                cmd.Parameters.AddRange(paramArray);
                try
                {
                    cmd.ExecuteNonQuery();
                    var fieldName = SqlUtil.GetStringFromOutputParameter(cmd, "ErrorFieldName");
                    // A non-null field name means the procedure found a difference between the
                    // file value and the stored value for this row.
                    if (fieldName != null)
                    {
                        var sourceValue = SqlUtil.GetStringFromOutputParameter(cmd, "ErrorSourceValue");
                        var targetValue = SqlUtil.GetStringFromOutputParameter(cmd, "ErrorTargetValue");
                        ValidationMessage err = new ValidationMessage("RawImportValidation.ValueMismatch", table, fieldName, sourceValue, targetValue);
                        _errors.Add(err);
                    }
                }
                catch (Exception ex)
                {
                    string err = string.Format("Validate Table failed trying to execute SP: {0}", sp);
                    throw new Exception(err, ex);
                }
                // Counts every CSV row, mismatched or not, for the record count check below.
                ++recordCount;
                // clear params
                cmd.Parameters.Clear();

                // The output values stay on the reused parameter objects, so they are reset to
                // DBNull to keep one row's mismatch from being reported again for the next row.
                parameters["ErrorFieldName"].Value = DBNull.Value;
                parameters["ErrorSourceValue"].Value = DBNull.Value;
                parameters["ErrorTargetValue"].Value = DBNull.Value;
            }
            ValidateRecordCountMatch(connection, recordCount, table);

        }

        private void ValidateRecordCountMatch(SqlConnection connection, int recordCount, string tableName)
        {
            // Only tables in ConfigurationTablesWithCountValidation are checked; for the others
            // the count is ignored.
            if (!RawImportExportConstants.ConfigurationTablesWithCountValidation.Contains(tableName)) return;

            string sp = tableName + ValidationRecordCountStoredProcedureSuffix;
            SqlCommand command = SqlUtil.CreateSqlCommand(sp, connection);
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", _customerId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", _projectId));

            // verify the expected record count is the same as the number of records in the table
            int expectedRecordCount;
            try
            {
                // The cast needs the procedure to return an int; a null or other type fails the
                // cast and is wrapped below with the procedure name.
                expectedRecordCount = (int)command.ExecuteScalar();
            }
            catch (Exception ex)
            {
                string err = string.Format("\nException executing Stored Procedure: {0}", sp);
                throw new Exception(err, ex);
            }

            if (expectedRecordCount != recordCount)
            {
                // Example: 12 rows in the file and 13 expected gives a RecordCountMismatch message
                // with the table name, 12 and 13.
                ValidationMessage err = new ValidationMessage("RawImportValidation.RecordCountMismatch", tableName, recordCount, expectedRecordCount);
                _errors.Add(err);
            }
        }

        private void ImportProjectTable(SqlConnection connection, SqlTransaction transaction, Stream csvStream, Stream dtStream)
        {
            // ShouldProjectExist is true only for UpdateProject; CreateProject and
            // CreateProjectAndImportData send false.
            bool projectShouldExist = _options.Action == RawImportActionEnum.UpdateProject;
            var parameters = GetSqlParameters(dtStream, true, false);
            SqlParameter projectIdParam = parameters["ProjectId"]; 
            // ProjectId goes in as the current _projectId and comes back as the id the procedure
            // used or created.
            projectIdParam.Direction = ParameterDirection.InputOutput;
            
            SqlParameter[] paramArray = parameters.Values.ToArray();
            CsvReader csvReader = new CsvReader(csvStream, true);
            // Only the first CSV row is read; an empty file leaves _projectId and
            // _projectIsVersioned unchanged and adds no error.
            if (csvReader.NextLine())
            {
                // Only the exact text "1" counts as versioned.
                _projectIsVersioned = (csvReader[ProjectTable.USEVERSIONING_FIELD] == "1");
                SetParameterValuesFromReader(parameters, csvReader);
                SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.ProjectRawImport", connection, transaction);
                cmd.Parameters.AddRange(paramArray);
                cmd.Parameters.Add(SqlUtil.CreateBitParam("ShouldProjectExist", projectShouldExist));
                // The ErrorKey output starts as an empty string; an empty or null result after
                // execution means success.
                cmd.Parameters.Add(SqlUtil.CreateVarcharParam("ErrorKey", 128, "", true));

                SqlParameter licenseKeyParam;
                // The licence key parameter is added only when one was given to the constructor.
                if (!string.IsNullOrEmpty(_licenceKey))
                {
                    licenseKeyParam = SqlUtil.CreateVarcharParam("LicenseKey", 256, _licenceKey);
                    cmd.Parameters.Add(licenseKeyParam);
                }

                cmd.ExecuteNonQuery();
                var errorKey = SqlUtil.GetStringFromOutputParameter(cmd, "ErrorKey");
                if (!string.IsNullOrEmpty(errorKey))
                {
                    // The returned key becomes the message key, and _projectId is then left
                    // unchanged.
                    ValidationMessage err = new ValidationMessage(errorKey);
                    _errors.Add(err);
                }
                else
                {
                    _projectId = SqlUtil.GetIntFromOutputParameter(cmd, "ProjectId");
                }
            }
        }

        /// <summary>
        /// This method is used instead of <see cref="ImportTable"/> because in VariableGroup we need to process a few extra columns that were for
        /// processing but don't come from the file.
        /// </summary>
        private void ImportVariableGroupTable(SqlConnection connection, SqlTransaction transaction, Stream csvStream, Stream dtStream)
        {
            // The output parameters are created once and re-added to each row's command, which
            // works because the collection is cleared after every row.
            Dictionary<string, SqlParameter> parameters = GetSqlParameters(dtStream, true, false);
            SqlParameter outputVariableGroupIdParam = SqlUtil.CreateIntParam("VariableGroupId", 0, true);
            SqlParameter outputOriginalIsActiveParam = SqlUtil.CreateBitParam("OriginalIsActive", false, true);
            CsvReader csvReader = new CsvReader(csvStream, true);
            while (csvReader.NextLine())
            {
                SetParameterValuesFromReader(parameters, csvReader);
                SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.VariableGroupRawImport", connection, transaction);
                cmd.Parameters.AddRange(parameters.Values.ToArray());
                cmd.Parameters.Add(outputVariableGroupIdParam);
                cmd.Parameters.Add(outputOriginalIsActiveParam);
                cmd.ExecuteNonQuery();
                bool wasOriginallyActive = SqlUtil.GetBitFromOutputParameter(cmd, "OriginalIsActive");
                int variableGroupId = SqlUtil.GetIntFromOutputParameter(cmd, "VariableGroupId");
                cmd.Parameters.Clear();
                
                // The file's IsActive ("1" is active) is compared with the value the procedure
                // reports from before the row was written.
                bool isActive = (csvReader[VariableGroupTable.ISACTIVE_FIELD] == "1");
                // int.Parse throws if CategoryId is empty or not numeric.
                VariableGroupCategory category = (VariableGroupCategory)int.Parse(csvReader[VariableGroupTable.CATEGORYID_FIELD]);
                // Only a real change is recorded, and it replaces any earlier entry for the same
                // group id; a group whose active state did not change gets no entry here.
                if (isActive && !wasOriginallyActive)
                {
                    _requirednessChanges[variableGroupId] = new RequirednessChangeAndCategory(VariableGroupRequirednessChanges.VariableGroupBecameActive, category);
                }
                else if (!isActive && wasOriginallyActive)
                {
                    _requirednessChanges[variableGroupId] = new RequirednessChangeAndCategory(VariableGroupRequirednessChanges.VariableGroupBecameInactive, category);
                }
            }
        }

        /// <summary>
        /// This method is used instead of <see cref="ImportTable"/> because in Variable we need to process
        /// a few extra columns that were for processing but don't come from the file.
        /// </summary>
        private void ImportVariableTable(SqlConnection connection, SqlTransaction transaction, Stream csvStream, Stream dtStream)
        {
            // Each row goes through dbo.VariableRawImport, which returns the target id, the group,
            // its category and the variable's previous required type, active flag and change kind.
            Dictionary<string, SqlParameter> parameters = GetSqlParameters(dtStream, true, false);
            SqlParameter outputTargetVariableIdParam = SqlUtil.CreateIntParam("TargetVariableId", 0, true);
            SqlParameter outputVariableGroupIdParam = SqlUtil.CreateIntParam("VariableGroupId", 0, true);
            SqlParameter outputVariableCategoryParam = SqlUtil.CreateIntParam("CategoryId", 0, true);
            // The outputs start at 0, NotRequired or false; the procedure overwrites them for each
            // row.
            SqlParameter outputOriginalRequiredTypeIdParam = SqlUtil.CreateIntParam("OriginalRequiredTypeId", (int)RequiredType.NotRequired, true);
            SqlParameter outputOriginalIsActiveParam = SqlUtil.CreateBitParam("OriginalIsActive", false, true);
            SqlParameter outputDataRecordChangeParam = SqlUtil.CreateIntParam("DataRecordChangeId", 0, true);
            // Running state for the group whose rows are being read: the merged change, the group
            // id (-1 before any row), its category, and whether any of its variables is required.
            VariableGroupRequirednessChanges currentRequirednessChange = VariableGroupRequirednessChanges.None;
            int current_variableGroupId = -1;
            VariableGroupCategory category = VariableGroupCategory.ProjectConfiguration;
            bool hasRequiredVariables_tracked = false;
            CsvReader csvReader = new CsvReader(csvStream, true);
            while (csvReader.NextLine())
            {
                SetParameterValuesFromReader(parameters, csvReader);
                // int.Parse throws if SourceVariableId is empty, so every row needs it.
                int sourceVariableId = int.Parse(csvReader["SourceVariableId"]);
                SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.VariableRawImport", connection, transaction);
                cmd.Parameters.AddRange(parameters.Values.ToArray());
                cmd.Parameters.Add(outputTargetVariableIdParam);
                cmd.Parameters.Add(outputVariableGroupIdParam);
                cmd.Parameters.Add(outputVariableCategoryParam);
                cmd.Parameters.Add(outputOriginalRequiredTypeIdParam);
                cmd.Parameters.Add(outputOriginalIsActiveParam);
                cmd.Parameters.Add(outputDataRecordChangeParam);
                cmd.ExecuteNonQuery();
                int targetVariableId = SqlUtil.GetIntFromOutputParameter(cmd, "TargetVariableId");
                int variableGroupId = SqlUtil.GetIntFromOutputParameter(cmd, "VariableGroupId");
                VariableGroupCategory variableCategory = (VariableGroupCategory) SqlUtil.GetIntFromOutputParameter(cmd, "CategoryId");
                RequiredType originalRequiredType = (RequiredType)SqlUtil.GetIntFromOutputParameter(cmd, "OriginalRequiredTypeId");
                // IfPreconditionMet counts as required, the same as Required, matching IsRequired.
                bool original_wasRequired = ((originalRequiredType == RequiredType.IfPreconditionMet) || (originalRequiredType == RequiredType.Required));
                bool originalVariableActive = SqlUtil.GetBitFromOutputParameter(cmd, "OriginalIsActive");
                DataRecordChange dataRecordChange = (DataRecordChange)SqlUtil.GetIntFromOutputParameter(cmd, "DataRecordChangeId");
                cmd.Parameters.Clear();

                if (sourceVariableId != targetVariableId)
                {
                    // Dictionary.Add throws if the same source id appears twice with a changed
                    // target.
                    _variableIdMapping.Add(sourceVariableId, targetVariableId);
                }

                // When the group id differs from the previous row's, the finished group is flushed
                // and tracking restarts. On the first row the flush is for group -1 with None,
                // which returns without storing anything.
                if (current_variableGroupId != variableGroupId)
                {
                    SetNewRequirednessChangeForVariables(current_variableGroupId, currentRequirednessChange, category, hasRequiredVariables_tracked);
                    current_variableGroupId = variableGroupId;
                    // The category saved for the flush is the one returned for the group's first
                    // row.
                    category = variableCategory;
                    hasRequiredVariables_tracked = false;
                    currentRequirednessChange = VariableGroupRequirednessChanges.None;
                }

                // Each row's change is merged into the running value for its group.
                currentRequirednessChange = CalculateRequiredness(csvReader, currentRequirednessChange, variableCategory, dataRecordChange, original_wasRequired, originalVariableActive);
                // The required flag is tracked for every row, even when CalculateRequiredness
                // leaves the change as it is.
                hasRequiredVariables_tracked = hasRequiredVariables_tracked || IsRequired(csvReader);
            }
            // Flushes the last group; with no rows this is the same no-op as the first-row flush.
            SetNewRequirednessChangeForVariables(current_variableGroupId, currentRequirednessChange, category, hasRequiredVariables_tracked);
        }

        private void ValidateProject(SqlConnection connection, Stream csvStream, Stream dtStream)
        {
            // Like ImportProjectTable but read-only: it checks the file's project row against the
            // database and looks up the project id.
            Dictionary<string, SqlParameter> parameters = GetSqlParameters(dtStream, false, true);
            SqlParameter projectIdParam = parameters["ProjectId"];
            projectIdParam.Direction = ParameterDirection.InputOutput;
            CsvReader csvReader = new CsvReader(csvStream, true);
            // As with the import, only the first row is used, and an empty file leaves _projectId
            // untouched.
            if (csvReader.NextLine())
            {
                SetParameterValuesFromReader(parameters, csvReader);

                // execute
                SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.ProjectRawImportValidation", connection);
                cmd.Parameters.AddRange(parameters.Values.ToArray());
                
                cmd.Parameters.Add(SqlUtil.CreateVarcharParam("ErrorKey", 128, necessary: true));

                try
                {
                    cmd.ExecuteNonQuery();
                    var errorKey = SqlUtil.GetStringFromOutputParameter(cmd, "ErrorKey");
                    var fieldName = SqlUtil.GetStringFromOutputParameter(cmd, "ErrorFieldName");

                    // ErrorKey is checked before the field mismatch, so at most one message is
                    // added for the project row.
                    if (errorKey != null)
                    {
                        ValidationMessage err = new ValidationMessage(errorKey);
                        _errors.Add(err);
                    }
                    else if (fieldName != null)
                    {
                        var sourceValue = SqlUtil.GetStringFromOutputParameter(cmd, "ErrorSourceValue");
                        var targetValue = SqlUtil.GetStringFromOutputParameter(cmd, "ErrorTargetValue");
                        ValidationMessage err = new ValidationMessage("RawImportValidation.ValueMismatch", "Project", fieldName, sourceValue, targetValue);
                        _errors.Add(err);
                    }
                    else
                    {
                        // The project id is taken only when there is neither an error key nor a
                        // mismatch; later tables copy it into their parameters.
                        _projectId = SqlUtil.GetIntFromOutputParameter(cmd, "ProjectId");
                    }
                }
                catch (Exception ex)
                {
                    string err = string.Format("ValidateTable project failed trying to execute SP: {0}", "dbo.ProjectRawImportValidation");
                    throw new Exception(err, ex);
                }

                // clear params
                cmd.Parameters.Clear();
            }
        }

        /// <summary>
        /// Only columns in the CSV header get values; the fixed parameters keep theirs. A header
        /// column missing from the .dt file throws KeyNotFoundException.
        /// </summary>
        private static void SetParameterValuesFromReader(Dictionary<string, SqlParameter> parameters, CsvReader reader)
        {
            foreach (string column in reader.Header.Keys)
            {
                SqlParameter param = parameters[column];
                string value = reader[column];
                param.Value = ConvertToDataType(param.SqlDbType, value);
            }
        }

        private void SetParameterValuesFromReaderWithExecutableExpression(Dictionary<string, SqlParameter> parameters, CsvReader reader)
        {
            // The updater is built from _variableIdMapping as filled so far, so ids are rewritten
            // only for variables already imported by this instance.
            var idUpdater = new VariableExpressionUtils.ExecutableExpressionVariableIdUpdater(_variableIdMapping);
            foreach (string column in reader.Header.Keys)
            {
                SqlParameter param = parameters[column];
                string value = reader[column];
                if (parameters.Count > 0)
                {
                    // Only the executable expression and executable user-defined function columns
                    // are rewritten; all other columns go through unchanged.
                    if (column == VariableExpressionTable.EXECUTABLEEXPRESSION_FIELD || column == VariableExpressionTable.EXECUTABLEUSERDEFINEDFUNCTIONS_FIELD)
                    {
                        value = idUpdater.Update(value);
                    }
                }

                param.Value = ConvertToDataType(param.SqlDbType, value);
            }
        }

        /// <summary>
        /// Adds the effect of deleted variables to the recorded group changes, then writes
        /// completion status flags for each group whose change is not None.
        /// </summary>
        private void SetDataCompletionStatusesBasedOnChanges(SqlConnection connection, SqlTransaction transaction)
        {
            IList<int> variableIds = GetVariablesToBeDeleted(connection, transaction);

            foreach (int variableId in variableIds)
            {
                // Loads the variable's stored revision inside the transaction; the first row is
                // used, so the id must resolve to a row.
                VariableDataSet variableDataSet = VariableDAO.SelectSpecificRevision(variableId, connection, transaction);
                VariableDataSet.VariableRow variableRow = variableDataSet.Variable[0];

                int variableGroupId = variableRow.VariableGroupId;
                string exportName = variableRow.DataExportName;
                VariableGroupCategory category = (VariableGroupCategory) variableRow.CategoryId;
                bool wasActive = variableRow.IsActive;
                bool wasRequired = variableRow.RequiredTypeId == (int)RequiredType.Required || variableRow.RequiredTypeId == (int)RequiredType.IfPreconditionMet;
                VariableGroupRequirednessChanges requirednessChange = VariableGroupRequirednessChanges.None;
                RequirednessChangeAndCategory requirednessChangeAndCategory;
                if (_requirednessChanges.TryGetValue(variableGroupId, out requirednessChangeAndCategory))
                {
                    requirednessChange = requirednessChangeAndCategory.RequirednessChange;
                }

                // A deleted variable is fed in as Removed with isRequired and isActive false,
                // merged with any change already recorded for its group.
                requirednessChange = VariableGroup.CalculateRequirednessChange(requirednessChange, DataRecordChange.Removed, exportName, false, false, wasRequired, wasActive, category);
                if (requirednessChange != VariableGroupRequirednessChanges.None)
                {
                    // Only a change other than None is stored, so deleting a variable never clears
                    // a change already recorded for the group.
                    _requirednessChanges[variableGroupId] = new RequirednessChangeAndCategory(requirednessChange, category);
                }
            }

            foreach (KeyValuePair<int, RequirednessChangeAndCategory> keyValuePair in _requirednessChanges)
            {
                VariableGroupRequirednessChanges requirednessChange = keyValuePair.Value.RequirednessChange;
                // Groups whose change was reset to None by SetNewRequirednessChangeForVariables
                // are skipped here.
                if (requirednessChange != VariableGroupRequirednessChanges.None)
                {
                    int variableGroupId = keyValuePair.Key;
                    VariableGroupCategory category = keyValuePair.Value.Category;
                    ProjectDAO.SetCompletionStatusFlags(connection, transaction, _projectId, variableGroupId, category, requirednessChange);
                }
            }
        }

        private VariableGroupRequirednessChanges CalculateRequiredness(CsvReader reader, VariableGroupRequirednessChanges currentRequirednessChange, VariableGroupCategory category, DataRecordChange dataChange, bool wasRequired, bool wasActive)
        {
            // Versioned projects and DataIntegrity groups keep the change they already had,
            // whatever this row says.
            if (_projectIsVersioned || category == VariableGroupCategory.DataIntegrity)
            {
                return currentRequirednessChange;
            }

            bool isRequired = IsRequired(reader);
            // Only the exact text "1" counts as active.
            bool isActive = (reader[VariableTable.ISACTIVE_FIELD] == "1");
            string exportName = reader[VariableTable.DATAEXPORTNAME_FIELD];

            return VariableGroup.CalculateRequirednessChange(currentRequirednessChange, dataChange, exportName, isRequired, isActive, wasRequired, wasActive, category);
        }

        private static bool IsRequired(CsvReader reader)
        {
            // Not worried about variations in spelling since this always comes from code.
            var requiredTypeId = (RequiredType) int.Parse(reader[VariableTable.REQUIREDTYPEID_FIELD]);
            // IfPreconditionMet counts as required, the same as Required.
            bool isRequired = (requiredTypeId == RequiredType.Required || requiredTypeId == RequiredType.IfPreconditionMet);
            return isRequired;
        }

        /// <summary>
        /// Stores one group's change from the variable pass, unless the group pass already recorded
        /// one.
        /// </summary>
        private void SetNewRequirednessChangeForVariables(int variableGroupId, VariableGroupRequirednessChanges newRequirednessChanges, VariableGroupCategory category, bool hasRequiredVariables)
        {
            // When the group pass already recorded a change, the variable pass's change is
            // dropped; an active-again flag is cleared in place if the group has no required
            // variables.
            if (_requirednessChanges.ContainsKey(variableGroupId))
            {
                RequirednessChangeAndCategory existingChangeAndCategory = _requirednessChanges[variableGroupId];
                if (!hasRequiredVariables && (existingChangeAndCategory.RequirednessChange & VariableGroupRequirednessChanges.VariableGroupBecameActive) != 0)
                {
                    // The stored object is a class instance, so changing its property updates the
                    // dictionary entry without storing it again.
                    existingChangeAndCategory.RequirednessChange = VariableGroupRequirednessChanges.None;
                }
            }
            else
            {
                if (newRequirednessChanges == VariableGroupRequirednessChanges.None)
                {
                    return;
                }
                // Example: group 7 with RemovedVariables and no required variables is stored as
                // RemovedVariables | VariableGroupNoLongerRequired.
                if (!hasRequiredVariables && (newRequirednessChanges & VariableGroupRequirednessChanges.VariableGroupRemovedVariables) != 0)
                {
                    newRequirednessChanges |= VariableGroupRequirednessChanges.VariableGroupNoLongerRequired;
                }
                _requirednessChanges[variableGroupId] = new RequirednessChangeAndCategory(newRequirednessChanges, category);
            }
        }

        private static IList<int> GetVariablesToBeDeleted(SqlConnection connection, SqlTransaction transaction)
        {
            IList<int> variableIds = new List<int>();

            // Both table names are constants here, so nothing from the file enters this SQL text.
            string sql = string.Format("SELECT Key1 FROM #{0} WHERE TableName='{1}'", DeletionRecordsTableName, "Variable");

            var cmd = new SqlCommand(sql, connection, transaction);
            try
            {
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Key1 holds the variable id for deletion rows of the Variable table.
                        var id = SqlUtil.ReadIntValue(reader, "Key1");
                        variableIds.Add(id);
                    }
                }

                return variableIds;
            }
            catch (Exception ex)
            {
                throw new Exception("Error querying deleted variables: " + ex.Message, ex);
            }
        }

        private string PreProcessImport(RawImportOptions options)
        {
            // The preprocessor writes a converted copy of the file and returns its path; Import
            // deletes that copy when it finishes.
            var converter = new RawImportPreProcessor(_customerId);
            return converter.Convert(_importFileName, options);
        }

        /// <summary>
        /// Pairs a group's change flags with its category; RequirednessChange can be set after
        /// construction so an entry can be cleared in place, while Category cannot.
        /// </summary>
        private class RequirednessChangeAndCategory
        {
            public VariableGroupRequirednessChanges RequirednessChange { get; set; }
            public VariableGroupCategory Category { get; private set; }

            public RequirednessChangeAndCategory(VariableGroupRequirednessChanges requirednessChange, VariableGroupCategory category)
            {
                RequirednessChange = requirednessChange;
                Category = category;
            }
        }
    }
}

/*
 * Reads and writes Variable records and related lookups by calling stored procedures. The methods
 * that take a SqlConnection fill the Variable table of a new VariableDataSet through a
 * SqlDataAdapter and leave the connection's lifetime to the caller. Most other methods get a
 * connection from SqlConnectionFactory, open it, read rows with a SqlDataReader or a single value
 * with ExecuteScalar, and close it in a finally block. UpdateData writes a changed VariableDataSet
 * back through insert, update and delete commands, which share one parameter list built by
 * CreateCommonParameters.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using CymeVik.Business.Variables;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    /// <summary>
    /// A static DAO providing data-source operations for the Variable entity type.
    /// </summary>
    public static class VariableDAO
    {

        /// <summary>
        /// Loads the current revision of one variable, looked up by its id, into the Variable table
        /// of a new VariableDataSet.
        /// </summary>
        public static VariableDataSet SelectCurrentRevision(SqlConnection connection, int variableId)
        {
            // Passing null means the command is not enlisted in a transaction, so the caller's
            // connection must have no pending local transaction.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableCurrentRevisionSelect", connection, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));

            // SqlDataAdapter.Fill opens a closed connection and closes it again afterwards, so the
            // caller may pass the connection open or closed.
            SqlDataAdapter adapter = new SqlDataAdapter
                                     {
                                         SelectCommand = command
                                     };

            var dataSet = new VariableDataSet();
            // Only dataSet.Variable is filled. Any other tables in the set stay empty, and an
            // unmatched id gives an empty table rather than an error.
            adapter.Fill(dataSet.Variable);

            return dataSet;
        }

        /// <summary>
        /// Loads one particular revision, chosen by its Identity. Unlike SelectCurrentRevision, it
        /// can run inside the caller's transaction.
        /// </summary>
        public static VariableDataSet SelectSpecificRevision(Identity variableIdentity, SqlConnection connection, SqlTransaction transaction = null)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableSelect", connection, transaction);
            // The Identity is turned into the int the procedure expects through its explicit
            // conversion.
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableIdentity", (int)variableIdentity));

            SqlDataAdapter adapter = new SqlDataAdapter
                                     {
                                         SelectCommand = command
                                     };

            var dataSet = new VariableDataSet();
            adapter.Fill(dataSet.Variable);

            return dataSet;
        }

        /// <summary>
        /// This overload owns its connection: it opens it, delegates to the overload that takes a
        /// connection, and closes it again.
        /// </summary>
        public static VariableDataSet SelectCurrentByExportName(int customerId, int? projectId, string dataExportName,
            bool includeSubject, bool includeProjectSubject, bool includeInterval)
        {
            // The factory supplies the connection, and this method is responsible for opening and
            // closing it.
            SqlConnection connection = SqlConnectionFactory.Instance.Connection;

            // The connection is opened before the try block. If Open throws, the finally block is
            // never reached, and nothing needs closing.
            connection.Open();

            try
            {
                return SelectCurrentByExportName(connection, customerId, projectId, dataExportName, includeSubject,
                    includeProjectSubject, includeInterval);
            }
            finally
            {
                // Runs after the delegated call returns or throws, so the connection is not left
                // open when the fill fails.
                connection.Close();
            }
        }

        /// <summary>
        /// Selects the current variables whose data export name matches, within a customer and
        /// optionally a project. The three flags are passed straight through as bit parameters.
        /// </summary>
        public static VariableDataSet SelectCurrentByExportName(SqlConnection connection, int customerId, int? projectId, string dataExportName,
            bool includeSubject, bool includeProjectSubject, bool includeInterval)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableCurrentByExportNameSelect", connection, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            // A null projectId is sent as a nullable parameter, so the lookup can run at customer
            // level without a project.
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            // The length of 80 matches the DataExportName parameter that CreateCommonParameters
            // declares for insert and update.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("DataExportName", 80, dataExportName));
            command.Parameters.Add(SqlUtil.CreateBitParam("IncludeSubject", includeSubject));
            command.Parameters.Add(SqlUtil.CreateBitParam("IncludeProjectSubject", includeProjectSubject));
            command.Parameters.Add(SqlUtil.CreateBitParam("IncludeInterval", includeInterval));
            
            SqlDataAdapter adapter = new SqlDataAdapter
                                     {
                                         SelectCommand = command
                                     };
            var dataSet = new VariableDataSet();
            // The returned set holds every matching row. With no match, the Variable table is
            // empty.
            adapter.Fill(dataSet.Variable);

            return dataSet;
        }

        /// <summary>
        /// Loads the variables of one variable group into a new VariableDataSet, using the caller's
        /// connection with no transaction.
        /// </summary>
        public static VariableDataSet SelectVariableGroupData(SqlConnection connection, int variableGroupIdentity)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableVariableGroupSelect", connection, null);
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", variableGroupIdentity));

            SqlDataAdapter adapter = new SqlDataAdapter
                                     {
                                         SelectCommand = command
                                     };

            var dataSet = new VariableDataSet();
            adapter.Fill(dataSet.Variable);

            return dataSet;
        }

        /// <summary>
        /// Builds IVariable objects directly from reader rows for one project, without going
        /// through a DataSet. The three flags narrow the rows on the procedure side.
        /// </summary>
        public static List<IVariable> GetAllVariablesInProject(int customerId, int projectId,
            bool forProjectSetup, bool isActiveOnly, bool isExportableOnly)
        {
            // This overload of CreateSqlCommand takes no connection. One is attached below, before
            // the command runs.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableAllForProjectSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateBitParam("ForProjectSetup", forProjectSetup));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsActiveOnly", isActiveOnly));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsExportableOnly", isExportableOnly));

            // Stays empty when no rows come back, so callers get an empty list rather than null.
            List<IVariable> variables = new List<IVariable>();

            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;

            // Open is inside the try, so the finally block also runs Close when Open fails. Close
            // on a connection that is not open does not throw.
            try
            {
                connection.Open();
                // The using block disposes the reader before the connection is closed in finally.
                using (SqlDataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        int variableIdentity = SqlUtil.ReadIntValue(dataReader, "VariableId");
                        int variableGroupIdentity = SqlUtil.ReadIntValue(dataReader, "VariableGroupId");
                        // The integer is cast to the enum without any range check, so an unknown
                        // CategoryId becomes an unnamed enum value.
                        VariableGroupCategory variableGroupCategory =
                            (VariableGroupCategory)SqlUtil.ReadIntValue(dataReader, "CategoryId");
                        string description = SqlUtil.ReadStringValue(dataReader, "Description", true);
                        string dataEntryPrompt = SqlUtil.ReadStringValue(dataReader, "DataEntryPrompt", true);
                        string dataExportName = SqlUtil.ReadStringValue(dataReader, "DataExportName", true);
                        int displayOrder = SqlUtil.ReadIntValue(dataReader, "DisplayOrder");
                        int? fieldSize = SqlUtil.ReadNullableIntValue(dataReader, "FieldSize");
                        bool isActive = SqlUtil.ReadBit(dataReader, "IsActive");
                        bool isExportable = SqlUtil.ReadBit(dataReader, "IsExportable");
                        string maxValue = SqlUtil.ReadStringValue(dataReader, "MaxValue", true);
                        string minValue = SqlUtil.ReadStringValue(dataReader, "MinValue", true);
                        // Same unchecked cast as the category. RequiredTypeId values with no
                        // matching member pass through as they are.
                        RequiredType requiredType = (RequiredType)SqlUtil.ReadIntValue(dataReader, "RequiredTypeId");
                        string variableName = SqlUtil.ReadStringValue(dataReader, "VariableName", true);
                        // VariableType is resolved through GetByInt rather than a cast, so its
                        // handling of unknown ids is whatever GetByInt does.
                        VariableType variableType =
                            VariableType.GetByInt(SqlUtil.ReadIntValue(dataReader, "VariableTypeId"));

                        // The constructor arguments are positional. The literal false fills the
                        // slot between isExportable and maxValue, so keep this order in step with
                        // VariableImpl's constructor when either changes.
                        variables.Add(new VariableImpl(variableGroupIdentity, variableIdentity,
                            variableGroupCategory,
                            description, dataEntryPrompt,
                            dataExportName, displayOrder, fieldSize, isActive, isExportable,
                            false, maxValue, minValue, requiredType, variableName, variableType));
                    }
                }
                // Returning from inside the try still runs finally, so the connection is closed
                // after the list is complete.
                return variables;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Counts how often each pick list element value occurs for one variable, within the
        /// project and optional filter and interval group. The result maps each element value to
        /// its count.
        /// </summary>
        public static IDictionary<double, int> GetVariablePickListDistribution(int userId,
            int projectId, bool includeEnrolledSubjectsOnly,  int variableId, 
            int? filterId, int? outputIntervalGroupId)
        {
            // A plain Dictionary, so keys are the double values as read, with no rounding or
            // tolerance.
            IDictionary<double, int> results = new Dictionary<double, int>();

            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.DataSetOutputPickListDistribution");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            // The role ids come from UserRole constants, not from the caller, so every call checks
            // the same two roles for the given user.
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId", UserRole.DatasetManagement.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ViewTreatmentRoleId", UserRole.ViewSubjectsTreatment.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateBitParam("IncludeOnlyEnrolledSubjects", includeEnrolledSubjectsOnly));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));
            // FilterId and OutputIntervalGroupId may be null. They are sent as nullable
            // parameters, so the procedure can treat null as no filter or no interval group.
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("FilterId", filterId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("OutputIntervalGroupId", outputIntervalGroupId));

            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;

            try
            {
                connection.Open();
                using (SqlDataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        double pickListElementValue = SqlUtil.ReadDoubleValue(dataReader, "VariablePickListElementValue");
                        int numberOfOccurrences = SqlUtil.ReadIntValue(dataReader, "NumberOfOccurrences");

                        // Dictionary.Add throws ArgumentException on a duplicate key, so this
                        // depends on each element value appearing on at most one row. For example,
                        // two rows both holding 1.0 would abort the read, and finally would still
                        // close the connection.
                        results.Add(pickListElementValue, numberOfOccurrences);
                    }
                }
                return results;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Lists the entities that reference a variable identity, with their parents, optionally
        /// limited to one project.
        /// </summary>
        public static IList<UsingEntityWithParent> GetWhereUsed(int? projectId, int variableIdentity)
        {
            IList<UsingEntityWithParent> usingEntities = new List<UsingEntityWithParent>();

            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableWhereUsedSelect");
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableIdentity", variableIdentity));
            // Each entity type is sent as its numeric EntityType value, so the procedure receives
            // the same ids the client's enum uses. Adding a new kind of usage means adding a
            // parameter here as well.
            command.Parameters.Add(SqlUtil.CreateIntParam("DataSetEntityTypeId", (int)EntityType.DataSet));
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterVariableAuditLogEntityTypeId", (int)EntityType.EncounterVariableAuditLog));
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterVariableDoubleAuditLogEntityTypeId", (int)EntityType.EncounterVariableDoubleAuditLog));
            command.Parameters.Add(SqlUtil.CreateIntParam("FilterEntityTypeId", (int)EntityType.Filter));
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalExpressionEntityTypeId", (int)EntityType.IntervalExpression));
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalVariableSettingEntityTypeId", (int)EntityType.IntervalVariableSetting));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectSubjectExpressionEntityTypeId", (int)EntityType.ProjectSubjectExpression));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectSubjectVariableAuditLogEntityTypeId", (int)EntityType.ProjectSubjectVariableAuditLog));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectSubjectVariableDoubleAuditLogEntityTypeId", (int)EntityType.ProjectSubjectVariableDoubleAuditLog));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectEntityTypeId", (int)EntityType.Project));
            command.Parameters.Add(SqlUtil.CreateIntParam("QueryEntityTypeId", (int)EntityType.Query));
            command.Parameters.Add(SqlUtil.CreateIntParam("ScreeningExpressionEntityTypeId", (int)EntityType.ScreeningExpression));
            command.Parameters.Add(SqlUtil.CreateIntParam("StratificationFactorEntityTypeId", (int)EntityType.StratificationFactor));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectEntityTypeId", (int)EntityType.Subject));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectDeletedEntityTypeId", (int)EntityType.SubjectDeleted));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateEntityTypeId", (int)EntityType.SubjectReportTemplate));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupEntityTypeId", (int)EntityType.VariableGroup));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableEntityTypeId", (int)EntityType.Variable));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableExpressionEntityTypeId", (int)EntityType.VariableExpression));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupExpressionTypeId", (int)EntityType.VariableGroupDependency));
            command.Parameters.Add(SqlUtil.CreateIntParam("WorkspaceEntityTypeId", (int)EntityType.Workspace));

            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;

            try
            {
                connection.Open();
                using (SqlDataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        // SqlUtil.ReadUsingEntity maps the current row, so each row becomes one
                        // entry, in the order the procedure returns them.
                        UsingEntityWithParent usingEntity = SqlUtil.ReadUsingEntity(dataReader);
                        usingEntities.Add(usingEntity);
                    }
                }
                return usingEntities;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Returns the code configured for a special variable type at customer level, or at project
        /// level when projectId is given.
        /// </summary>
        public static string GetSpecialVariableCode(int customerId, int? projectId, SpecialVariableType specialVariableType)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.CustomerProjectSpecialVariableCodeSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SpecialVariableTypeId", (int)specialVariableType));

            // Here the connection handling is done by SqlContext: InitializeCommand prepares the
            // command, and disposing the context ends its use when the using block exits.
            using (var context = new SqlContext())
            {
                context.InitializeCommand(command);
                // ExecuteScalar reads the first column of the first row. When the procedure
                // returns no rows, it yields null, which the cast passes through as null.
                return (string) command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Reads the data export name currently held by a variable, looked up by its id.
        /// </summary>
        public static string GetVariablesCurrentDataExportName(int variableId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableDataExportNameSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));

            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;

            try
            {
                connection.Open();
                // Only the first column of the first row is used. The connection is closed by
                // finally after the value is read.
                return (string)command.ExecuteScalar();
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Collects the current value of each variable that an interval depends on from outside
        /// itself, keyed by variable id, for one subject in one project. An encounter is optional.
        /// </summary>
        public static IDictionary<int, string> SelectIntervalExternalDependentVariableValues(int? encounterId,
            int intervalId, int projectId, int subjectId)
        {
            IDictionary<int, string> results = new Dictionary<int, string>();

            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableValuesForIntervalExternalDependenciesSelect");
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));

            var connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;

            try
            {
                connection.Open();
                using (SqlDataReader dataReader = command.ExecuteReader())
                {
                    while (dataReader.Read())
                    {
                        int variableId = SqlUtil.ReadIntValue(dataReader, "VariableId");
                        // The last argument is false here, unlike the true passed for most string
                        // reads in GetAllVariablesInProject, so the two read paths differ in how
                        // they read string columns.
                        string variableValue = SqlUtil.ReadStringValue(dataReader, "VariableValue", false);

                        // Duplicate variable ids in the result would make Add throw, so each
                        // variable must appear on at most one row.
                        results.Add(variableId, variableValue);
                    }
                }
                return results;
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Returns a typed DataTable of the pick list elements and missing values for one data set.
        /// The table is created on its own, not inside a DataSet.
        /// </summary>
        public static DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueDataTable
            GetPickListElementsAndMissingValuesForDataSet(int dataSetId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariablePickListAndMissingValueDataSetSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId));

            var adapter = new SqlDataAdapter
                          {
                              SelectCommand = command
                          };
            // The connection is not opened here. Fill opens it for the read and closes it again,
            // because it was closed when Fill started.
            adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;

            var dataSet = new DataSetExportPickListAndMissingValuesDataSet.PickListAndMissingValueDataTable();
            // Fill adds rows to the typed table. If the data set has no entries, the table comes
            // back empty.
            adapter.Fill(dataSet);

            return dataSet;
        }

        #region Update

        /// <summary>
        /// Updates the data within this data access object, executing the specified adapter's insert, update and delete 
        /// commands.
        /// </summary>
        /// <param name='connection'>
        /// The SQL connection to use for executing the command.
        /// </param>
        /// <param name='transaction'>
        /// The SQL transaction to use for executing the command.
        /// </param>
        /// <param name='updateDataSet'>
        /// A DataSet containing the variable data to save.
        /// </param>
        public static void UpdateData(SqlConnection connection, SqlTransaction transaction, VariableDataSet updateDataSet)
        {
            // SqlDataAdapter.Update sends each Added row of the Variable table to InsertCommand,
            // each Modified row to UpdateCommand and each Deleted row to DeleteCommand, and skips
            // rows that have not changed.
            SqlDataAdapter adapter = new SqlDataAdapter();

            // Each call builds new command objects, so no command state is shared between calls or
            // threads.
            adapter.InsertCommand = CreateInsertCommand(connection);
            adapter.UpdateCommand = CreateUpdateCommand(connection);
            adapter.DeleteCommand = CreateDeleteCommand(connection);

            // Every command gets the caller's transaction. On a connection with a pending local
            // transaction, ADO.NET refuses to run a command whose Transaction is not set, and all
            // three may run in one Update.
            adapter.InsertCommand.Transaction = transaction;
            adapter.UpdateCommand.Transaction = transaction;
            adapter.DeleteCommand.Transaction = transaction;

            try
            {
                // Rows are sent one at a time, so a failure part way through leaves the earlier
                // rows already written. Committing or rolling back the transaction is up to the
                // caller.
                adapter.Update(updateDataSet.Variable);
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught, and what happens next depends on
                // SqlUtil.HandleSqlException. Other exceptions reach the caller unchanged.
                SqlUtil.HandleSqlException(ex);
            }
        }

        /// <summary>
        /// Deleting needs only the identity of the revision row, so this command declares no other
        /// parameters.
        /// </summary>
        private static SqlCommand CreateDeleteCommand(SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableIdentity", false));
            command.Connection = connection;
            return command;
        }

        /// <summary>
        /// The insert command declares the key and audit parameters first, then appends the shared
        /// column set.
        /// </summary>
        private static SqlCommand CreateInsertCommand(SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableInsert");
            // VariableIdentity, VariableId and LastUpdateDate are created with true, while
            // Revision and every shared column use false. On the update command, only
            // LastUpdateDate uses true.
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableIdentity", true));
            command.Parameters.Add(SqlUtil.CreateIntParam("Revision", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", true));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
            // The shared parameters are added after the command-specific ones, so both the insert
            // and update commands carry the same full column list.
            CreateCommonParameters(command);
            command.Connection = connection;
            return command;
        }

        /// <summary>
        /// Unlike the insert command, this one declares no Revision parameter, and both
        /// VariableIdentity and VariableId are created with false.
        /// </summary>
        private static SqlCommand CreateUpdateCommand(SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.VariableUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableIdentity", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
            // Any column added to the Variable procedures must be added in CreateCommonParameters
            // so that inserts and updates stay in step.
            CreateCommonParameters(command);
            command.Connection = connection;
            return command;
        }

        /// <summary>
        /// Adds the parameters that insert and update share. No values are set here, and the string
        /// parameters carry the length limits given below.
        /// </summary>
        private static void CreateCommonParameters(SqlCommand command)
        {
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableTypeId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("DisplayOrder", false));
            // VariableName and DataExportName are both limited to 80 characters, the same length
            // SelectCurrentByExportName uses for its DataExportName lookup.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableName", 80, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("DataExportName", 80, false));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("DataEntryPrompt", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LayoutTemplateTypeId", false));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("LayoutTemplate", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("FieldSize", false));
            command.Parameters.Add(SqlUtil.CreateSmallIntParam("DecimalPoints", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("MinValue", 20, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("MaxValue", 20, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("DefaultValue", 256, false));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("AnswerControlSuffix", false));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Help", false));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Hint", false));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Instructions", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("InputMask", 80, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("PlaceholderText", 80, false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IncludeMissingValuesForExpression", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("RequiredTypeId", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsActive", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsExportable", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsDeathDate", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsDiscontinuationDate", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("DisplayRequiredFieldIndicator", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("AllowDoubleDataEntry", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("IncludeInMatrix", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("MatrixFormat", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("PageBreakBefore", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("PageBreakAfter", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("SubjectSearchParameter", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("Multiline", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("TrackHistory", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("NumberOfTextLines", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("AnswerWidth", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("PromptWidth", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LeftColumnWidth", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("RightColumnWidth", false));
            command.Parameters.Add(SqlUtil.CreateBitParam("NotNumbered", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("IndentLevel", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("CssClass", 256, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("SmallCssClass", 256, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("MediumCssClass", 256, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("LargeCssClass", 256, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ExtraLargeCssClass", 256, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
        }

        #endregion Update
    }
}

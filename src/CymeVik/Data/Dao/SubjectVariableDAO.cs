/*
 * Loads and saves the data that subject variable entry works on, running every read and write as a
 * stored procedure. SelectData fills one VariableDataEntryDataSet with group and variable
 * definitions, pick lists, missing values, expression aliases and, when a subject is given, its
 * saved values, hidden variables and group statuses. UpdateData goes the other way: it takes that
 * dataset's pending VariableValue rows, has SetParameterValuesForUpdate load each row into one of
 * three reusable commands, and then resets enrollment status for the variables whose values
 * changed. A double-entry flag switches the value and view procedures so the same code serves both
 * entry modes. The remaining methods write and read audit entries, recompute group completion
 * inside a caller's transaction, and move stored documents through ImageUtils.
 */
namespace CymeVik.Data.Dao {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using Business.Data.Dao.Subjects;
    using Business.Subjects;
    using Business.VariableGroups;
    using Common.Core;
    using Common.Core.DataTypes;
    using Common.Core.Enums;
    using Core;
    using CymeVik.Core;
    using Xsd;

    /// <summary>
    /// Holds no state. Each method builds its commands fresh and connects them in one of three
    /// ways: through a SqlContext it opens itself, through a SqlContext or SqlConnection the caller
    /// passes in, or through the shared SqlConnectionFactory connection.
    /// </summary>
    public static class SubjectVariableDAO {
        /// <summary>
        /// Nullable project and encounter ids go through the nullable-parameter helper, so a null
        /// id is still sent to the procedure. The procedure does the filtering.
        /// </summary>
        public static AuditLogDataSet SelectAuditInfo(
                int subjectId,
                int? projectId,
                int? encounterId,
                int variableId,
                bool isForDoubleDataEntry
        ) {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.SubjectVariableAuditLogSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("IsForDoubleDataEntry", isForDoubleDataEntry));

            SqlDataAdapter da = new SqlDataAdapter { SelectCommand = cmd };
            // SqlDataAdapter.Fill opens a closed connection itself and closes it again when it
            // finishes, so this method never calls Open or Close.
            da.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;
            AuditLogDataSet ds = new AuditLogDataSet();
            // Only the VariableAuditLog table is filled. Any other tables the returned dataset
            // defines stay empty.
            da.Fill(ds.VariableAuditLog);
            return ds;
        }

        /// <summary>
        /// Gives true only when the procedure's single scalar equals 1, so 0 or 2 both give false.
        /// The result is unboxed straight to int, so the procedure must return an integer value.
        /// </summary>
        public static bool DoesUniversalSubjectVariableAuditRecordExist(int subjectId, int variableId) {
            using (SqlContext context = new SqlContext()) {
                SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.SubjectVariableAuditLogDoesRecordExistForUniversal", context);
                cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId", variableId));
                return (int)cmd.ExecuteScalar() == 1;
            }
        }

        /// <summary>
        /// Opens a SqlContext for the whole load and disposes it once the private overload returns.
        /// That overload may also write a subject-view record through the same context when
        /// subjectId is set.
        /// </summary>
        public static VariableDataEntryDataSet SelectData(
                int? userId,
                int customerId,
                int projectId,
                int? subjectId,
                bool includeProjectSubjectVariables,
                bool isForDoubleEntry
        ) {
            using (SqlContext context = new SqlContext()) {
                return SelectData(context, userId, customerId, projectId, subjectId, includeProjectSubjectVariables, isForDoubleEntry);
            }
        }


        /// <summary>
        /// Reads a subject's values with ProjectId null and IncludeProjectSubjectVariables false.
        /// Unlike SelectData, it calls no RecordSubjectView, so the read leaves no view record.
        /// </summary>
        internal static VariableDataEntryDataSet.VariableValueDataTable SelectSubjectVariableValuesNonViewed(int subjectId) {
            VariableDataEntryDataSet.VariableValueDataTable variableValueDT = new VariableDataEntryDataSet.VariableValueDataTable();
            using (SqlContext context = new SqlContext()) {
                SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.SubjectVariableValueSelect", context);
                cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
                cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", null));
                cmd.Parameters.Add(SqlUtil.CreateBitParam("IncludeProjectSubjectVariables", false));
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(variableValueDT);
            }
            // The table holds its rows in memory, so it can still be used after the context above
            // has been disposed.
            return variableValueDT;
        }

        /// <summary>
        /// Writes one audit row against the TreatmentName system variable for the given user,
        /// project and subject, with the action code 'V'.
        /// </summary>
        public static void RecordTreatmentNameView(int userId, int projectId, int subjectId) {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableAuditLogInsert");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SystemVariableId", SystemVariableEnum.TreatmentName.IntValue));
            cmd.Parameters.Add(SqlUtil.CreateCharParam("ActionTaken", 'V'));
            cmd.Connection = SqlConnectionFactory.Instance.Connection;

            // ExecuteNonQuery, unlike Fill, needs an open connection, so it is opened here and
            // closed in finally, even when the insert throws.
            try {
                cmd.Connection.Open();
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex) {
                SqlUtil.HandleSqlException(ex);
            }
            finally {
                cmd.Connection.Close();
            }
        }

        /// <summary>
        /// The three commands are built once per call and reused for every row. Rows in the
        /// Unchanged or Detached state are skipped. For a pass over one Added, one Modified and one
        /// Deleted row, the code runs one insert, one update and one delete and queues five
        /// deferred actions: a date setter plus AcceptChanges for each of the first two rows, and
        /// AcceptChanges alone for the third.
        /// </summary>
        public static void UpdateData(SqlContext context, int userId, int projectId, int subjectId, VariableDataEntryDataSet updateDataSet, IList<int> variableGroupsToIgnore, IList<int> modifiedSubjectVariables, IList<int> modifiedProjectSubjectVariables, bool isForDoubleEntry) {
            // Reusing these commands across rows works because SetParameterValuesForUpdate assigns
            // every parameter of the command it fills, so no value from one row carries over into
            // the next.
            SqlCommand insertCmd = CreateInsertCommand(context, isForDoubleEntry);
            SqlCommand updateCmd = CreateUpdateCommand(context, isForDoubleEntry);
            SqlCommand deleteCmd = CreateDeleteCommand(context, isForDoubleEntry);

            // Only rows returned by this helper are written and accepted. Any other pending row
            // keeps its state for a later save.
            IEnumerable<VariableDataEntryDataSet.VariableValueRow> variableValueRowsForNonIgnoredVariableGroups = VariableDataEntryDataSetUtils.GetRowsForNonIgnoredVariableGroups(updateDataSet, variableGroupsToIgnore);
            // The LastUpdateDate writes are deferred as well. On failure, each Modified row
            // therefore still carries the date it was loaded with, and that is the date the update
            // command sends back on a retry.
            List<Action> acceptActions = new List<Action>();

            foreach (VariableDataEntryDataSet.VariableValueRow valueRow in variableValueRowsForNonIgnoredVariableGroups) {
                // The state is read once, before any deferred action can change it, so the
                // branches below all see the same value.
                DataRowState rowState = valueRow.RowState;
                if (rowState == DataRowState.Added || rowState == DataRowState.Modified || rowState == DataRowState.Deleted) {
                    SetParameterValuesForUpdate(userId, projectId, subjectId, valueRow, rowState, insertCmd, updateCmd, deleteCmd);

                    if (rowState == DataRowState.Added) {
                        // set the last update date
                        insertCmd.ExecuteNonQuery();
                        DateTime insertedDate = SqlUtil.GetDateTimeFromOutputParameter(insertCmd, "LastUpdateDate");
                        // The foreach variable and insertedDate are fresh for each iteration, so
                        // each closure sets its own row's date. With two Added rows, each row gets
                        // the date returned by its own insert.
                        acceptActions.Add(() => valueRow.LastUpdateDate = insertedDate);
                    }
                    else if (rowState == DataRowState.Modified) {
                        // set the last update date
                        updateCmd.ExecuteNonQuery();
                        // This replaces the date just sent as @LastUpdateDate, so the row's next
                        // update starts from the date this update produced.
                        DateTime updatedDate = SqlUtil.GetDateTimeFromOutputParameter(updateCmd, "LastUpdateDate");
                        acceptActions.Add(() => valueRow.LastUpdateDate = updatedDate);
                    }
                    else if (rowState == DataRowState.Deleted) {
                        // no output param to retrieve
                        deleteCmd.ExecuteNonQuery();
                    }

                    // AcceptChanges runs only after every command of this call, including the
                    // enrollment reset, has succeeded, so when any of them throws every row keeps
                    // its Added, Modified or Deleted state and is sent again on the next save. For
                    // a Deleted row, AcceptChanges detaches it from its table.
                    acceptActions.Add(valueRow.AcceptChanges);
                }
            }

            // Enrollment reset runs only for single entry; double-entry saves skip both calls.
            if (!isForDoubleEntry) {
                // A null or empty list skips its call. With modifiedSubjectVariables {4, 9} and an
                // empty project list, exactly one reset runs, with ProjectId null and VariableList
                // {4, 9}.
                if (modifiedSubjectVariables != null && modifiedSubjectVariables.Any()) {
                    SqlCommand cmdRSE = CreateCommandToResetEnrollmentStatus(context, userId, null, subjectId, modifiedSubjectVariables);
                    cmdRSE.ExecuteNonQuery();
                }

                // The project-scoped reset passes the real projectId, while the subject-scoped one
                // above passes null.
                if (modifiedProjectSubjectVariables != null && modifiedProjectSubjectVariables.Any()) {
                    SqlCommand cmdRSE = CreateCommandToResetEnrollmentStatus(context, userId, projectId, subjectId, modifiedProjectSubjectVariables);
                    cmdRSE.ExecuteNonQuery();
                }
            }

            // This point is reached only if every insert, update, delete and reset above finished
            // without throwing.
            foreach (Action acceptAction in acceptActions) {
                acceptAction();
            }
        }

        /// <summary>
        /// A null projectId marks the reset as subject-wide rather than project-scoped. The id list
        /// is sent as a table-valued parameter.
        /// </summary>
        private static SqlCommand CreateCommandToResetEnrollmentStatus(SqlContext context, int userId, int? projectId, int subjectId, IList<int> modifiedVariables) {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectResetEnrollmentStatus");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            cmd.Parameters.Add(SqlUtil.CreateDataTableParam("VariableList", modifiedVariables));
            // As in every builder here, the command is handed to the context only after all its
            // parameters exist.
            context.InitializeCommand(cmd);
            return cmd;
        }

        /// <summary>
        /// Creates the parameters without values; SetParameterValuesForUpdate fills them per row.
        /// LastUpdateDate is created with the true flag and is read back after execution.
        /// </summary>
        private static SqlCommand CreateInsertCommand(SqlContext context, bool isForDoubleEntry) {
            SqlCommand cmd = SqlUtil.CreateSqlCommand(isForDoubleEntry ? "dbo.SubjectVariableValueDoubleInsert" : "dbo.SubjectVariableValueInsert");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CategoryId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId"));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256));
            cmd.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo"));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("NewPickListValue", 256));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
            context.InitializeCommand(cmd);
            return cmd;
        }

        /// <summary>
        /// The update carries each value twice. The *OriginalParam helpers tie OldVariableValue and
        /// OldMemo to the same row columns as the current values. LastUpdateDate is sent in from
        /// the row and then read back out.
        /// </summary>
        private static SqlCommand CreateUpdateCommand(SqlContext context, bool isForDoubleEntry) {
            SqlCommand cmd = SqlUtil.CreateSqlCommand(isForDoubleEntry ? "dbo.SubjectVariableValueDoubleUpdate" : "dbo.SubjectVariableValueUpdate");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CategoryId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId"));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256));
            cmd.Parameters.Add(SqlUtil.CreateVarcharOriginalParam("VariableValue", "OldVariableValue", 256));
            cmd.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo"));
            cmd.Parameters.Add(SqlUtil.CreateVarcharMaxOriginalParam("Memo", "OldMemo"));
            // Only the update creates ChangeReason with the extra true flag; the delete builder
            // creates it without.
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, true));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("OldPickListValue", 256));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("NewPickListValue", 256));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
            context.InitializeCommand(cmd);
            return cmd;
        }

        /// <summary>
        /// No current-value or LastUpdateDate parameters are created, only keys and Old* values. A
        /// Deleted row has no current version to read, and the delete returns no date to store.
        /// </summary>
        private static SqlCommand CreateDeleteCommand(SqlContext context, bool isForDoubleEntry) {
            SqlCommand cmd = SqlUtil.CreateSqlCommand(isForDoubleEntry ? "dbo.SubjectVariableValueDoubleDelete" : "dbo.SubjectVariableValueDelete");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CategoryId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId"));
            cmd.Parameters.Add(SqlUtil.CreateVarcharOriginalParam("VariableValue", "OldVariableValue", 256));
            cmd.Parameters.Add(SqlUtil.CreateVarcharMaxOriginalParam("Memo", "OldMemo"));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("OldPickListValue", 256));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
            context.InitializeCommand(cmd);
            return cmd;
        }

        /// <summary>
        /// Runs the reads one after another on a single adapter and connection. Definition tables
        /// always load. Project-subject expressions load only when includeProjectSubjectVariables
        /// is set. Subject values, hidden variables and group statuses load only when subjectId is
        /// non-null, and in that case the method ends by recording a subject view.
        /// </summary>
        private static VariableDataEntryDataSet SelectData(
                SqlContext context,
                int? userId,
                int customerId,
                int projectId,
                int? subjectId,
                bool includeProjectSubjectVariables,
                bool isForDoubleEntry
        ) {
            VariableDataEntryDataSet ds = new VariableDataEntryDataSet();

            SqlCommand variableGroupCmd = SqlUtil.CreateSqlCommand("dbo.SubjectVariableGroupListSelect");
            variableGroupCmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            variableGroupCmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            // A null subjectId is still sent to the definition queries. Only the subject-specific
            // reads further down are skipped.
            variableGroupCmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            variableGroupCmd.Parameters.Add(SqlUtil.CreateBitParam("IncludeProjectSubjectVariables", includeProjectSubjectVariables));
            variableGroupCmd.Parameters.Add(SqlUtil.CreateBitParam("IsForDoubleEntry", isForDoubleEntry));

            SqlCommand variableCmd = SqlUtil.CreateSqlCommand("dbo.SubjectVariableListSelect");
            variableCmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            variableCmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            variableCmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            variableCmd.Parameters.Add(SqlUtil.CreateBitParam("IncludeProjectSubjectVariables", includeProjectSubjectVariables));
            variableCmd.Parameters.Add(SqlUtil.CreateBitParam("IsForDoubleEntry", isForDoubleEntry));

            // The pick-list and missing-value reads take no CustomerId, unlike the group, variable
            // and alias reads.
            SqlCommand variablePickListElementCmd = SqlUtil.CreateSqlCommand("dbo.SubjectVariablePickListElementListSelect");
            variablePickListElementCmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            variablePickListElementCmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            variablePickListElementCmd.Parameters.Add(SqlUtil.CreateBitParam("IncludeProjectSubjectVariables", includeProjectSubjectVariables));
            variablePickListElementCmd.Parameters.Add(SqlUtil.CreateBitParam("IsForDoubleEntry", isForDoubleEntry));

            SqlCommand variableMissingValueCmd = SqlUtil.CreateSqlCommand("dbo.SubjectVariableMissingValueListSelect");
            variableMissingValueCmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            variableMissingValueCmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            variableMissingValueCmd.Parameters.Add(SqlUtil.CreateBitParam("IncludeProjectSubjectVariables", includeProjectSubjectVariables));
            variableMissingValueCmd.Parameters.Add(SqlUtil.CreateBitParam("IsForDoubleEntry", isForDoubleEntry));

            // Neither alias read takes an IsForDoubleEntry flag, so both entry modes get the same
            // aliases.
            SqlCommand groupExpAliasesCmd = SqlUtil.CreateSqlCommand("dbo.SubjectVariableGroupExpressionAliasListSelect");
            groupExpAliasesCmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            groupExpAliasesCmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            groupExpAliasesCmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            groupExpAliasesCmd.Parameters.Add(SqlUtil.CreateBitParam("IncludeProjectSubjectVariables", includeProjectSubjectVariables));

            SqlCommand expAliasesCmd = SqlUtil.CreateSqlCommand("dbo.SubjectVariableExpressionAliasListSelect");
            expAliasesCmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            expAliasesCmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            expAliasesCmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            expAliasesCmd.Parameters.Add(SqlUtil.CreateBitParam("IncludeProjectSubjectVariables", includeProjectSubjectVariables));

            // project subject variable expressions
            SqlCommand selectProjSubVarGrpSetExpressionCmd = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExecutableExpressionSelect");
            selectProjSubVarGrpSetExpressionCmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

            SqlCommand selectProjSubExpAliasCmd = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExpressionAliasDataEntryListSelect");
            selectProjSubExpAliasCmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

            // Of the queries in this method, only the value read switches to a double-entry
            // procedure. The definition reads receive the flag as a parameter instead.
            SqlCommand valuesCmd = SqlUtil.CreateSqlCommand(isForDoubleEntry ? "dbo.SubjectVariableValueDoubleSelect" : "dbo.SubjectVariableValueSelect");
            valuesCmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            valuesCmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            valuesCmd.Parameters.Add(SqlUtil.CreateBitParam("IncludeProjectSubjectVariables", includeProjectSubjectVariables));

            // The status, version and hidden-variable reads take no double-entry flag.
            SqlCommand selectVariableGroupStatusAndVersionCmd = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableGroupVersionAndStatusSelect");
            selectVariableGroupStatusAndVersionCmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            selectVariableGroupStatusAndVersionCmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));
            selectVariableGroupStatusAndVersionCmd.Parameters.Add(SqlUtil.CreateBitParam("IncludeProjectSubjectVariables", includeProjectSubjectVariables));

            SqlCommand selectHiddenVariablesCmd = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableGroupHiddenVariableListSelect");
            selectHiddenVariablesCmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            selectHiddenVariablesCmd.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId));

            // One adapter is reused, and each assignment below replaces its SelectCommand.
            SqlDataAdapter da = new SqlDataAdapter();

            // select the variable groups
            da.SelectCommand = variableGroupCmd;
            // Each command is bound to the context's connection just before its Fill, so every
            // read in this method uses that one connection.
            da.SelectCommand.Connection = context.Connection;
            da.Fill(ds.VariableGroup);

            // select the variables
            da.SelectCommand = variableCmd;
            da.SelectCommand.Connection = context.Connection;
            da.Fill(ds.Variable);

            // pick list element values
            da.SelectCommand = variablePickListElementCmd;
            da.SelectCommand.Connection = context.Connection;
            da.Fill(ds.VariablePickListElement);

            // missing values
            da.SelectCommand = variableMissingValueCmd;
            da.SelectCommand.Connection = context.Connection;
            da.Fill(ds.VariableMissingValue);

            // group expression aliases
            da.SelectCommand = groupExpAliasesCmd;
            da.SelectCommand.Connection = context.Connection;
            da.Fill(ds.VariableGroupExpressionAlias);

            // expression aliases
            da.SelectCommand = expAliasesCmd;
            da.SelectCommand.Connection = context.Connection;
            da.Fill(ds.VariableExpressionAlias);

            // When this flag is false, both set-expression tables stay empty.
            if (includeProjectSubjectVariables) {
                da.SelectCommand = selectProjSubVarGrpSetExpressionCmd;
                da.SelectCommand.Connection = context.Connection;
                da.Fill(ds.VariableGroupSetExpression);

                // Aliases load only when exactly one set-expression row came back. With zero rows,
                // or with two or more, the alias table stays empty.
                if (ds.VariableGroupSetExpression.Count == 1) {
                    da.SelectCommand = selectProjSubExpAliasCmd;
                    da.SelectCommand.Connection = context.Connection;
                    da.Fill(ds.VariableGroupSetExpressionAlias);
                }
            }

            // load existing values if appropriate
            if (subjectId != null) {
                // Saved values, hidden variables and statuses exist only for a specific subject,
                // so all three reads sit behind the null check.
                da.SelectCommand = valuesCmd;
                da.SelectCommand.Connection = context.Connection;
                da.Fill(ds.VariableValue);

                // select hidden variables
                da.SelectCommand = selectHiddenVariablesCmd;
                da.SelectCommand.Connection = context.Connection;
                da.Fill(ds.HiddenVariable);

                // select the variable group statuses and versions
                da.SelectCommand = selectVariableGroupStatusAndVersionCmd;
                da.SelectCommand.Connection = context.Connection;
                da.Fill(ds.VariableGroupStatus);

                // Double entry records a DoubleDataEntryReport view; single entry records a
                // SubjectVariableValues view.
                SubjectViewType newSubjectViewType = isForDoubleEntry ? SubjectViewType.DoubleDataEntryReport : SubjectViewType.SubjectVariableValues;
                // The view is written on the same context, only after every read has succeeded.
                // subjectId.Value is safe here because of the enclosing null check, and userId is
                // passed as given, possibly null.
                CymeVik.Business.Data.Dao.Subjects.SubjectDAO.RecordSubjectView(context, userId, projectId, subjectId.Value, newSubjectViewType);
            }

            return ds;
        }

        /// <summary>
        /// Updates the completion status for the specified variable group.  The connection and transaction are passed to allow the call
        /// to participate in transactions that are managed by the BL method that calls this method.
        /// </summary>
        /// <param name="connection"> The database connection.  This parameter is passed to allow it to use the database in use by the
        /// business layer that is calling this method.</param>
        /// <param name="transaction"> The database transaction. This parameter is passed to allow it to use the .Net transaction object
        /// begun by the business layer that is calling this method.</param>
        /// <param name="variableGroupIdentity"> The identity of the variable group to process.</param>
        /// <param name="variableGroupId"> The variable group identifier of the variable group to process.</param>
        /// <param name="setAllSubjectsToUnknown"> Whether or not to set all subjects to Unknown.</param>
        /// <param name="variablesChangedToNotRequired"> The list of variable identifiers that have changed from required to not-required.</param>
        /// <param name="variablesChangedToRequired"> The list of variable identifiers that have changed from not-required to required.</param>
        /// <param name="variableGroupChangedFromActiveToInactive"> True if the variable group has changed from Active
        /// to Inactive, otherwise false.</param>
        /// <param name="variableGroupChangedFromInactiveToActive"> True if the variable group has changed from Inactive to Active,
        /// otherwise false</param>
        public static void SetCompletionStatusForSubjectVariableGroup(
                SqlConnection connection,
                SqlTransaction transaction,
                Identity variableGroupIdentity,
                int variableGroupId,
                bool setAllSubjectsToUnknown,
                IList<int> variablesChangedToNotRequired,
                IList<int> variablesChangedToRequired,
                bool variableGroupChangedFromActiveToInactive,
                bool variableGroupChangedFromInactiveToActive
        ) {
            // The two id lists become table-valued parameters, and variableGroupIdentity is sent
            // as its int value.
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.SubjectVariableGroupSetDataCompletionStatus");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", (int)variableGroupIdentity));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", variableGroupId));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("SetAllSubjectsToUnknown", setAllSubjectsToUnknown));
            cmd.Parameters.Add(SqlUtil.CreateDataTableParam("VariablesChangedToNotRequired", variablesChangedToNotRequired));
            cmd.Parameters.Add(SqlUtil.CreateDataTableParam("VariablesChangedToRequired", variablesChangedToRequired));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("VariableGroupChangedFromActiveToInactive", variableGroupChangedFromActiveToInactive));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("VariableGroupChangedFromInactiveToActive", variableGroupChangedFromInactiveToActive));
            // The command neither opens nor closes the connection, so the caller must pass an open
            // connection whose lifetime it owns. The transaction must belong to that same
            // connection.
            cmd.Connection = connection;
            cmd.Transaction = transaction;
            // SQL errors go to HandleSqlException. There is no finally block, because the caller
            // keeps the connection.
            try {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException ex) {
                SqlUtil.HandleSqlException(ex);
            }
        }

        /// <summary>
        /// Fills exactly one of the three commands, chosen by rowState, and leaves the other two
        /// untouched. Any state other than Added, Modified or Deleted sets nothing.
        /// </summary>
        private static void SetParameterValuesForUpdate(
                int userId,
                int projectId,
                int subjectId,
                VariableDataEntryDataSet.VariableValueRow valueRow,
                DataRowState rowState,
                SqlCommand insert,
                SqlCommand update,
                SqlCommand delete
        ) {
            if (rowState == DataRowState.Added) {
                SqlParameterCollection insertParams = insert.Parameters;
                insertParams["@ProjectId"].Value = projectId;
                insertParams["@SubjectId"].Value = subjectId;
                insertParams["@CategoryId"].Value = valueRow.CategoryId;
                insertParams["@VariableId"].Value = valueRow.VariableId;
                // String values are read from the row by column name through SqlUtil.
                SqlUtil.SetNullableStringParameterValue(insertParams, "@VariableValue", valueRow, "VariableValue");
                SqlUtil.SetNullableStringParameterValue(insertParams, "@Memo", valueRow, "Memo");
                SqlUtil.SetNullableStringParameterValue(insertParams, "@NewPickListValue", valueRow, "NewPickListValue");
                insertParams["@LastUpdateUserId"].Value = userId;
                // A new row has no prior date, so DBNull is sent. The date produced by the insert
                // is read back from this parameter afterwards.
                insertParams["@LastUpdateDate"].Value = DBNull.Value;
            }
            else if (rowState == DataRowState.Modified) {
                SqlParameterCollection updateParams = update.Parameters;
                updateParams["@ProjectId"].Value = projectId;
                updateParams["@SubjectId"].Value = subjectId;
                updateParams["@CategoryId"].Value = valueRow.CategoryId;
                updateParams["@VariableId"].Value = valueRow.VariableId;
                SqlUtil.SetNullableStringParameterValue(updateParams, "@VariableValue", valueRow, "VariableValue");
                // The same column is read twice, once without and once with the trailing true
                // flag, to fill the new and old parameters. The delete branch passes that flag for
                // every string it reads.
                SqlUtil.SetNullableStringParameterValue(updateParams, "@OldVariableValue", valueRow, "VariableValue", true);
                SqlUtil.SetNullableStringParameterValue(updateParams, "@Memo", valueRow, "Memo");
                SqlUtil.SetNullableStringParameterValue(updateParams, "@OldMemo", valueRow, "Memo", true);
                // Here ChangeReason and OldPickListValue are read without the flag, whereas the
                // delete branch reads both with it.
                SqlUtil.SetNullableStringParameterValue(updateParams, "@ChangeReason", valueRow, "ChangeReason");
                SqlUtil.SetNullableStringParameterValue(updateParams, "@OldPickListValue", valueRow, "OldPickListValue");
                SqlUtil.SetNullableStringParameterValue(updateParams, "@NewPickListValue", valueRow, "NewPickListValue");
                updateParams["@LastUpdateUserId"].Value = userId;
                // Sends the row's current LastUpdateDate. UpdateData replaces it with the output
                // value only after the whole save succeeds.
                updateParams["@LastUpdateDate"].Value = valueRow.LastUpdateDate;
            }
            else if (rowState == DataRowState.Deleted) {
                SqlParameterCollection deleteParams = delete.Parameters;
                deleteParams["@ProjectId"].Value = projectId;
                deleteParams["@SubjectId"].Value = subjectId;
                // A Deleted DataRow throws when its current values are read, so the key ids come
                // from the row's original version. Both key columns are expected to hold original
                // values.
                deleteParams["@CategoryId"].Value = DataSetUtils.GetOriginalIntValue(valueRow, "CategoryId").Value;
                deleteParams["@VariableId"].Value = DataSetUtils.GetOriginalIntValue(valueRow, "VariableId").Value;
                SqlUtil.SetNullableStringParameterValue(deleteParams, "@OldVariableValue", valueRow, "VariableValue", true);
                SqlUtil.SetNullableStringParameterValue(deleteParams, "@OldMemo", valueRow, "Memo", true);
                SqlUtil.SetNullableStringParameterValue(deleteParams, "@ChangeReason", valueRow, "ChangeReason", true);
                SqlUtil.SetNullableStringParameterValue(deleteParams, "@OldPickListValue", valueRow, "OldPickListValue", true);
                // The delete command has no LastUpdateDate, so none is set here.
                deleteParams["@LastUpdateUserId"].Value = userId;
            }
        }

        /// <summary>
        /// Writes the stored document of the variable value to the info's stream and returns the
        /// stored file name.
        /// </summary>
        public static string SelectDocument(SqlConnection connection, CymeVik.Data.Value.BinaryDocumentInfo info) {
            // The subject and variable id pair selects the document. ImageUtils writes its content
            // to info.Stream and returns the stored name.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectVariableValueDocumentSelect", connection);
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", info.SubjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", info.VariableId));
            return ImageUtils.SelectDocument(command, info.Stream);
        }

        /// <summary>
        /// Passes the same subject and variable id pair that SelectDocument uses, together with the
        /// procedure base name. ImageUtils builds and runs the write.
        /// </summary>
        public static void AddDocument(SqlConnection connection, CymeVik.Data.Value.BinaryDocumentInfo info) {
            ImageUtils.AddVariableValueDocument(connection, "dbo.SubjectVariableValueDocument", info,
                SqlUtil.CreateIntParam("SubjectId", info.SubjectId),
                SqlUtil.CreateIntParam("VariableId", info.VariableId));
        }
    }
}

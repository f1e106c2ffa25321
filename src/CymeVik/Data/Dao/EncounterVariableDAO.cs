/*
 * Loads and saves the encounter-level data of the data-entry screen through stored procedures,
 * using one VariableDataEntryDataSet for both directions. SelectData builds one command per table,
 * points each at the context's connection and fills the tables in a fixed order. Some fills are
 * skipped depending on what earlier fills returned, on the double-entry flag and on whether an
 * encounter id was given. UpdateData walks the VariableValue rows, loads one of three reusable
 * insert, update or delete commands from each changed row, runs it and accepts the row's changes.
 * The isForDoubleEntry flag switches value reads and writes to the Double procedures, and
 * documents attached to a value go through ImageUtils.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using CymeVik.Core;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    /// <summary>
    /// Holds no state; each method receives the context or connection it works on.
    /// </summary>
    public static class EncounterVariableDAO
    {
        /// <summary>
        /// Creates its own SqlContext, runs the main overload on it and disposes the context when
        /// the using block ends. The filled data set is disconnected, so it stays usable after the
        /// context is gone.
        /// </summary>
        public static VariableDataEntryDataSet SelectData(int? userId, int projectId, int subjectId, int intervalId, int? encounterId, bool isForDoubleEntry)
        {
            using (var context = new SqlContext())
            {
                return SelectData(context, userId, projectId, subjectId, intervalId, encounterId, isForDoubleEntry);
            }
        }

        /// <summary>
        /// Builds all commands first, then fills the tables one by one on context.Connection.
        /// encounterId may be null; then no subject view is recorded, and the value, status and
        /// hidden-variable tables are filled only if some group lies outside the Interval category.
        /// userId is only passed on to RecordSubjectView.
        /// </summary>
        public static VariableDataEntryDataSet SelectData(SqlContext context, int? userId, int projectId, int subjectId, int intervalId, int? encounterId, bool isForDoubleEntry)
        {
            // Tables that are skipped below stay empty, and the later Count and Any checks read
            // these tables as they are at that point.
            VariableDataEntryDataSet selectDataSet = new VariableDataEntryDataSet();

            // One adapter serves every fill; only its SelectCommand, and that command's
            // connection, change between fills.
            var adapter = new SqlDataAdapter();


            // The group, variable, pick-list and missing-value commands share the same three
            // filters: interval, optional encounter and the double-entry flag. EncounterId goes
            // through CreateNullableIntParam so a null encounter can be passed.
            var variableGroupCommand = SqlUtil.CreateSqlCommand("dbo.EncounterVariableGroupListSelect");
            variableGroupCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));
            variableGroupCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));
            variableGroupCommand.Parameters.Add(SqlUtil.CreateBitParam("IsForDoubleEntry", isForDoubleEntry, false));

            var variableCommand = SqlUtil.CreateSqlCommand("dbo.EncounterVariableListSelect");
            variableCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));
            variableCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));
            variableCommand.Parameters.Add(SqlUtil.CreateBitParam("IsForDoubleEntry", isForDoubleEntry, false));

            var pickListElementCommand = SqlUtil.CreateSqlCommand("dbo.EncounterVariablePickListElementListSelect");
            pickListElementCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));
            pickListElementCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));
            pickListElementCommand.Parameters.Add(SqlUtil.CreateBitParam("IsForDoubleEntry", isForDoubleEntry, false));

            var missingValueCommand = SqlUtil.CreateSqlCommand("dbo.EncounterVariableMissingValueListSelect");
            missingValueCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));
            missingValueCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));
            missingValueCommand.Parameters.Add(SqlUtil.CreateBitParam("IsForDoubleEntry", isForDoubleEntry, false));

            // The interval and screening expression commands and their two alias commands take
            // only the interval id, so their rows do not depend on the encounter.
            var encounterIntervalExecitableExpressionCommand = SqlUtil.CreateSqlCommand("dbo.EncounterIntervalExecutableExpressionSelect");
            encounterIntervalExecitableExpressionCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));

            var expressionAliasCommand = SqlUtil.CreateSqlCommand("dbo.EncounterIntervalExpressionAliasDataEntryListSelect");
            expressionAliasCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));



            var encounterScreeningExecitableExpressionCommand = SqlUtil.CreateSqlCommand("dbo.EncounterScreeningExecutableExpressionSelect");
            encounterScreeningExecitableExpressionCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));

            var screeningAliasCommand = SqlUtil.CreateSqlCommand("dbo.EncounterScreeningExpressionAliasDataEntryListSelect");
            screeningAliasCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));

            // The group and variable alias commands add the optional encounter but not the
            // double-entry flag.
            var variableGroupExpressionAliasCommand = SqlUtil.CreateSqlCommand("dbo.EncounterVariableGroupExpressionAliasListSelect");
            variableGroupExpressionAliasCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));
            variableGroupExpressionAliasCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));

            var variableExpressionAliasCommand = SqlUtil.CreateSqlCommand("dbo.EncounterVariableExpressionAliasListSelect");
            variableExpressionAliasCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));
            variableExpressionAliasCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));

            // Status, hidden-variable and value commands are the only ones filtered by project and
            // subject. They are built here but run only inside the conditional block near the end.
            var statusCommand = SqlUtil.CreateSqlCommand("dbo.EncounterVariableGroupVersionAndStatusSelect");
            statusCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            statusCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));
            statusCommand.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
            statusCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));

            var hiddenVariableCommand = SqlUtil.CreateSqlCommand("dbo.EncounterVariableGroupHiddenVariableListSelect");
            hiddenVariableCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            hiddenVariableCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));
            hiddenVariableCommand.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
            hiddenVariableCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));

            // Double entry reads values from the Double procedure; both procedures get the same
            // four parameters.
            string valueStoredProcedure = isForDoubleEntry
                ? "dbo.EncounterVariableValueDoubleSelect"
                : "dbo.EncounterVariableValueSelect";
            var valueCommand = SqlUtil.CreateSqlCommand(valueStoredProcedure);
            valueCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            valueCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId, false));
            valueCommand.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId, false));
            valueCommand.Parameters.Add(SqlUtil.CreateNullableIntParam("EncounterId", encounterId, false));

            // Commands were created without a connection, so each one is given context.Connection
            // just before its Fill.
            adapter.SelectCommand = variableCommand;
            adapter.SelectCommand.Connection = context.Connection;
            adapter.Fill(selectDataSet.Variable);

            adapter.SelectCommand = variableGroupCommand;
            adapter.SelectCommand.Connection = context.Connection;
            adapter.Fill(selectDataSet.VariableGroup);

            adapter.SelectCommand = pickListElementCommand;
            adapter.SelectCommand.Connection = context.Connection;
            adapter.Fill(selectDataSet.VariablePickListElement);

            adapter.SelectCommand = missingValueCommand;
            adapter.SelectCommand.Connection = context.Connection;
            adapter.Fill(selectDataSet.VariableMissingValue);

            adapter.SelectCommand = encounterIntervalExecitableExpressionCommand;
            adapter.SelectCommand.Connection = context.Connection;
            adapter.Fill(selectDataSet.VariableGroupSetExpression);

            // Alias rows are loaded only when exactly one expression row came back. With zero
            // rows, or two or more, VariableGroupSetExpressionAlias stays empty.
            if (selectDataSet.VariableGroupSetExpression.Count == 1)
            {
                adapter.SelectCommand = expressionAliasCommand;
                adapter.SelectCommand.Connection = context.Connection;
                adapter.Fill(selectDataSet.VariableGroupSetExpressionAlias);
            }

            // In double entry the screening expression is never loaded, so ScreeningExpression
            // keeps zero rows.
            if (!isForDoubleEntry)
            {
                adapter.SelectCommand = encounterScreeningExecitableExpressionCommand;
                adapter.SelectCommand.Connection = context.Connection;
                adapter.Fill(selectDataSet.ScreeningExpression);
            }

            // Same exactly-one rule as the interval expression. In double entry this test is
            // always false, because the table was left empty above.
            if (selectDataSet.ScreeningExpression.Count == 1)
            {
                adapter.SelectCommand = screeningAliasCommand;
                adapter.SelectCommand.Connection = context.Connection;
                adapter.Fill(selectDataSet.ScreeningExpressionAlias);
            }

            // Group and variable alias tables are filled in every case, with or without an
            // encounter.
            adapter.SelectCommand = variableGroupExpressionAliasCommand;
            adapter.SelectCommand.Connection = context.Connection;
            adapter.Fill(selectDataSet.VariableGroupExpressionAlias);

            adapter.SelectCommand = variableExpressionAliasCommand;
            adapter.SelectCommand.Connection = context.Connection;
            adapter.Fill(selectDataSet.VariableExpressionAlias);

            // A subject view is recorded only for an existing encounter, on the same context. The
            // view type follows the double-entry flag: the secondary type for double entry.
            if (encounterId.HasValue)
            {
                CymeVik.Business.Subjects.SubjectViewType viewType =
                    isForDoubleEntry
                    ? CymeVik.Business.Subjects.SubjectViewType.SecondaryEncounterVariableValues
                    : CymeVik.Business.Subjects.SubjectViewType.EncounterVariableValues;

                // record subject view
                CymeVik.Business.Data.Dao.Subjects.SubjectDAO.RecordSubjectView(context, userId, projectId, subjectId, viewType);
            }

            // Runs the three subject-specific fills when an encounter id is given, or, without
            // one, when at least one loaded VariableGroup row has a category other than Interval.
            // Example: with a null encounterId and every group in the Interval category, status,
            // value and hidden-variable tables stay empty. An empty VariableGroup table also makes
            // Any false.
            if (encounterId.HasValue || selectDataSet.VariableGroup.Any(vg => vg.CategoryId != (int)CymeVik.Common.Core.Enums.VariableGroupCategory.Interval))
            {
                // currently Screenings are left blank (i.e., no values or hidden variables) if not in an encounter
                adapter.SelectCommand = statusCommand;
                adapter.SelectCommand.Connection = context.Connection;
                adapter.Fill(selectDataSet.VariableGroupStatus);

                // valueCommand was built for either the single or the double value procedure, so
                // this fill follows the double-entry flag.
                adapter.SelectCommand = valueCommand;
                adapter.SelectCommand.Connection = context.Connection;
                adapter.Fill(selectDataSet.VariableValue);

                adapter.SelectCommand = hiddenVariableCommand;
                adapter.SelectCommand.Connection = context.Connection;
                adapter.Fill(selectDataSet.HiddenVariable);
            }

            return selectDataSet;
        }

        /// <summary>
        /// Writes changed VariableValue rows one at a time with explicit commands. Each returned
        /// LastUpdateDate is copied back into the row before its changes are accepted. Unlike
        /// SelectData, encounterId is required here.
        /// </summary>
        public static void UpdateData(SqlContext context, int userId, int projectId, int subjectId, int encounterId, VariableDataEntryDataSet updateDataSet,
            IList<int> variableGroupsToIgnore, bool isForDoubleEntry)
        {
            // The three commands are created once and reused for every row.
            // SetParameterValuesForUpdate sets every parameter of the chosen command before each
            // execution, so no value carries over from the previous row.
            SqlCommand insert = CreateInsertCommand(context, isForDoubleEntry);
            SqlCommand update = CreateUpdateCommand(context, isForDoubleEntry);
            SqlCommand delete = CreateDeleteCommand(context, isForDoubleEntry);

            // Rows come from GetRowsForNonIgnoredVariableGroups with variableGroupsToIgnore, not
            // straight from the VariableValue table.
            foreach (VariableDataEntryDataSet.VariableValueRow valueRow in VariableDataEntryDataSetUtils.GetRowsForNonIgnoredVariableGroups(updateDataSet, variableGroupsToIgnore))
            {
                // The state is captured before any write, because assigning LastUpdateDate and
                // calling AcceptChanges change it.
                DataRowState rowState = valueRow.RowState;

                // Unchanged and detached rows are skipped and keep their state.
                if (valueRow.RowState == DataRowState.Added || valueRow.RowState == DataRowState.Modified || valueRow.RowState == DataRowState.Deleted)
                {
                    SetParameterValuesForUpdate(userId, projectId, subjectId, encounterId, valueRow, rowState, insert, update, delete);

                    if (rowState == DataRowState.Added)
                    {
                        insert.ExecuteNonQuery();

                        // The insert sent DBNull for LastUpdateDate; the row now takes the date
                        // read back from the command.
                        valueRow.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(insert, "LastUpdateDate");
                    }
                    else if (rowState == DataRowState.Modified)
                    {
                        update.ExecuteNonQuery();

                        // The update sent the row's previous LastUpdateDate, and the value read
                        // back replaces it.
                        valueRow.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(update, "LastUpdateDate");
                    }
                    else if (rowState == DataRowState.Deleted)
                    {
                        // A deleted row gets no date back; its fields can only be read in their
                        // original version.
                        delete.ExecuteNonQuery();
                    }

                    // AcceptChanges turns added and modified rows into Unchanged, with the new
                    // LastUpdateDate as their original value, and removes deleted rows from their
                    // table. If a command throws, the rows already written stay accepted, while
                    // this row and later rows keep their pending state.
                    valueRow.AcceptChanges();
                }
            }
        }

        /// <summary>
        /// Insert command for a new value. LastUpdateDate is its only parameter created with true,
        /// and its value is read back after execution.
        /// </summary>
        private static SqlCommand CreateInsertCommand(SqlContext context, bool isForDoubleEntry)
        {
            string storedProcedureName = isForDoubleEntry
                ? "dbo.EncounterVariableValueDoubleInsert"
                : "dbo.EncounterVariableValueInsert";

            SqlCommand command = SqlUtil.CreateSqlCommand(storedProcedureName);
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", false));
            // VariableValue and NewPickListValue are sized 256; Memo uses the max variant.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256, false));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("NewPickListValue", 256, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            context.InitializeCommand(command);
            return command;
        }

        /// <summary>
        /// Update command. It sends both the current and the original VariableValue and Memo, plus
        /// a change reason and both pick-list values.
        /// </summary>
        private static SqlCommand CreateUpdateCommand(SqlContext context, bool isForDoubleEntry)
        {
            string storedProcedureName = isForDoubleEntry
                ? "dbo.EncounterVariableValueDoubleUpdate"
                : "dbo.EncounterVariableValueUpdate";

            SqlCommand command = SqlUtil.CreateSqlCommand(storedProcedureName);
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableValue", 256, false));
            // OldVariableValue is built from the VariableValue column through the Original helper,
            // as OldMemo is from Memo below.
            command.Parameters.Add(SqlUtil.CreateVarcharOriginalParam("VariableValue", "OldVariableValue", 256));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("Memo", false));
            command.Parameters.Add(SqlUtil.CreateVarcharMaxOriginalParam("Memo", "OldMemo"));
            // ChangeReason allows up to 3000 characters.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, true));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("OldPickListValue", 256, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("NewPickListValue", 256, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            context.InitializeCommand(command);
            return command;
        }

        /// <summary>
        /// Delete command. It carries no new value, only original values, the change reason, the
        /// old pick-list value and the user.
        /// </summary>
        private static SqlCommand CreateDeleteCommand(SqlContext context, bool isForDoubleEntry)
        {
            string storedProcedureName = isForDoubleEntry
                ? "dbo.EncounterVariableValueDoubleDelete"
                : "dbo.EncounterVariableValueDelete";

            SqlCommand command = SqlUtil.CreateSqlCommand(storedProcedureName);
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", false));
            command.Parameters.Add(SqlUtil.CreateVarcharOriginalParam("VariableValue", "OldVariableValue", 256));
            command.Parameters.Add(SqlUtil.CreateVarcharMaxOriginalParam("Memo", "OldMemo"));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("OldPickListValue", 256, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));

            context.InitializeCommand(command);
            return command;
        }

        /// <summary>
        /// Fills only the command that matches rowState and leaves the other two untouched. Added
        /// and Modified rows supply their current values. For a Deleted row only the original
        /// version can be read, so every field comes from it.
        /// </summary>
        private static void SetParameterValuesForUpdate(int userId, int projectId, int subjectId, int encounterId,
            VariableDataEntryDataSet.VariableValueRow valueRow, DataRowState rowState, 
            SqlCommand insert, SqlCommand update, SqlCommand delete)
        {
            if (rowState == DataRowState.Added)
            {
                var p = insert.Parameters;
                p["@ProjectId"].Value = projectId;
                p["@SubjectId"].Value = subjectId;
                p["@EncounterId"].Value = encounterId;
                p["@VariableId"].Value = valueRow.VariableId;
                p["@CategoryId"].Value = valueRow.CategoryId;
                SqlUtil.SetNullableStringParameterValue(p, "@VariableValue", valueRow, "VariableValue", false);
                SqlUtil.SetNullableStringParameterValue(p, "@Memo", valueRow, "Memo", false);
                SqlUtil.SetNullableStringParameterValue(p, "@NewPickListValue", valueRow, "NewPickListValue", false);
                p["@LastUpdateUserId"].Value = userId;
                // LastUpdateDate goes in as DBNull; the insert returns the stored date, which
                // UpdateData copies to the row.
                p["@LastUpdateDate"].Value = DBNull.Value;
            }
            else if (rowState == DataRowState.Modified)
            {
                var p = update.Parameters;
                p["@ProjectId"].Value = projectId;
                p["@SubjectId"].Value = subjectId;
                p["@EncounterId"].Value = encounterId;
                p["@VariableId"].Value = valueRow.VariableId;
                p["@CategoryId"].Value = valueRow.CategoryId;
                SqlUtil.SetNullableStringParameterValue(p, "@VariableValue", valueRow, "VariableValue", false);
                // OldVariableValue and OldMemo read the same columns as VariableValue and Memo,
                // differing only in the trailing flag, which is true here.
                SqlUtil.SetNullableStringParameterValue(p, "@OldVariableValue", valueRow, "VariableValue", true);
                SqlUtil.SetNullableStringParameterValue(p, "@Memo", valueRow, "Memo", false);
                SqlUtil.SetNullableStringParameterValue(p, "@OldMemo", valueRow, "Memo", true);
                SqlUtil.SetNullableStringParameterValue(p, "@ChangeReason", valueRow, "ChangeReason", false);
                // OldPickListValue and NewPickListValue each come from their own row column.
                SqlUtil.SetNullableStringParameterValue(p, "@OldPickListValue", valueRow, "OldPickListValue", false);
                SqlUtil.SetNullableStringParameterValue(p, "@NewPickListValue", valueRow, "NewPickListValue", false);
                p["@LastUpdateUserId"].Value = userId;
                // The update sends the LastUpdateDate the row currently holds, which is the one
                // from its last load or save.
                p["@LastUpdateDate"].Value = valueRow.LastUpdateDate;
            }
            else if (rowState == DataRowState.Deleted)
            {
                var p = delete.Parameters;
                p["@ProjectId"].Value = projectId;
                p["@SubjectId"].Value = subjectId;
                p["@EncounterId"].Value = encounterId;
                // VariableId and CategoryId come from the original version; .Value throws
                // InvalidOperationException if that original value is null.
                p["@VariableId"].Value = DataSetUtils.GetOriginalIntValue(valueRow, "VariableId").Value;
                p["@CategoryId"].Value = DataSetUtils.GetOriginalIntValue(valueRow, "CategoryId").Value;
                SqlUtil.SetNullableStringParameterValue(p, "@OldVariableValue", valueRow, "VariableValue", true);
                SqlUtil.SetNullableStringParameterValue(p, "@OldMemo", valueRow, "Memo", true);
                // Unlike in the update, ChangeReason is read here with the trailing flag set to
                // true.
                SqlUtil.SetNullableStringParameterValue(p, "@ChangeReason", valueRow, "ChangeReason", true);
                SqlUtil.SetNullableStringParameterValue(p, "@OldPickListValue", valueRow, "OldPickListValue", true);
                // No LastUpdateDate is sent or returned for a delete.
                p["@LastUpdateUserId"].Value = userId;
            }
        }

        /// <summary>
        /// Writes the stored document of the variable value to the info's stream and returns the
        /// stored file name.
        /// </summary>
        public static string SelectDocument(SqlConnection connection, CymeVik.Data.Value.BinaryDocumentInfo info)
        {
            // Uses the caller's connection rather than a SqlContext; the document is looked up by
            // encounter and variable.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.EncounterVariableValueDocumentSelect", connection);
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", info.EncounterId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", info.VariableId));
            // The returned name comes straight from ImageUtils.SelectDocument.
            return ImageUtils.SelectDocument(command, info.Stream);
        }

        /// <summary>
        /// Stores a document for one value. The base procedure name and the encounter and variable
        /// key parameters are handed to ImageUtils.AddVariableValueDocument, which performs the
        /// write with info.
        /// </summary>
        public static void AddDocument(SqlConnection connection, CymeVik.Data.Value.BinaryDocumentInfo info)
        {
            ImageUtils.AddVariableValueDocument(connection, "dbo.EncounterVariableValueDocument", info,
                SqlUtil.CreateIntParam("EncounterId", info.EncounterId),
                SqlUtil.CreateIntParam("VariableId", info.VariableId));
        }
    }
}

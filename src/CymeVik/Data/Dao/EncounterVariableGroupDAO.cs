/*
 * Saves the VariableGroupStatus table of a VariableDataEntryDataSet through a SqlDataAdapter whose
 * insert, update and delete commands each call their own stored procedure. UpdateData first stamps
 * the given user on every added or modified row. It then lets the adapter choose the command by
 * row state and accept each row after it is written.
 */
using System.Data;
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    public static class EncounterVariableGroupDAO
    {
        /// <summary>
        /// Only VariableGroupStatus is written; rows in the Unchanged state are not sent.
        /// </summary>
        public static void UpdateData(SqlContext context, int lastUpdateUserId, VariableDataEntryDataSet updateDataSet)
        {
            SqlDataAdapter adapter = new SqlDataAdapter();

            // All three commands are initialised on the context before the adapter runs, since the
            // adapter needs the command that matches each row state it meets.
            adapter.DeleteCommand = CreateDeleteCommand(context);
            adapter.InsertCommand = CreateInsertCommand(context);
            adapter.UpdateCommand = CreateUpdateCommand(context);

            // apply the user
            foreach (VariableDataEntryDataSet.VariableGroupStatusRow row in updateDataSet.VariableGroupStatus)
            {
                // Deleted rows are skipped, because their current values cannot be set, and the
                // delete command takes no user id.
                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                {
                    row.LastUpdateUserId = lastUpdateUserId;
                }
            }

            // Row order in the table decides the order of the calls. The adapter accepts each row
            // after it succeeds, so a failure leaves that row and later rows pending.
            adapter.Update(updateDataSet.VariableGroupStatus);
        }

        private static SqlCommand CreateDeleteCommand(SqlContext context)
        {
            // Deletion is keyed by encounter, group and category only.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.EncounterVariableGroupDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", false));

            context.InitializeCommand(command);
            return command;
        }

        private static SqlCommand CreateInsertCommand(SqlContext context)
        {
            // Insert carries VariableGroupIdentity and DataCompletionStatusId; LastUpdateDate is
            // the only parameter created with true.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.EncounterVariableGroupInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            context.InitializeCommand(command);
            return command;
        }

        private static SqlCommand CreateUpdateCommand(SqlContext context)
        {
            // Update additionally takes project, interval and subject, which the insert and delete
            // commands do not.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.EncounterVariableGroupUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));

            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            context.InitializeCommand(command);
            return command;
        }
    }
}

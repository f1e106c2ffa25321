/*
 * Saves the HiddenVariable table of a VariableDataEntryDataSet with a SqlDataAdapter that has only
 * an insert and a delete command. Both commands are keyed by project, subject, encounter,
 * category, group and variable. Added rows are inserted, deleted rows are removed, and no update
 * command is set.
 */
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    public static class EncounterVariableGroupHiddenVariableDAO
    {
        /// <summary>
        /// Unchanged rows are not sent. The adapter runs the command that matches each row's state
        /// and accepts the row once that command succeeds.
        /// </summary>
        public static void UpdateData(SqlContext context, VariableDataEntryDataSet updateDataSet)
        {
            // update hidden variables using adapter
            SqlDataAdapter statusAdapter = new SqlDataAdapter();
            statusAdapter.InsertCommand = CreateInsertCommand(context);
            statusAdapter.DeleteCommand = CreateDeleteCommand(context);

            statusAdapter.Update(updateDataSet.HiddenVariable);
        }

        /// <summary>
        /// The insert and delete commands take the same six integer key parameters, in the same
        /// order, none of them created with true.
        /// </summary>
        private static SqlCommand CreateInsertCommand(SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.EncounterVariableGroupHiddenVariableInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));

            context.InitializeCommand(command);
            return command;
        }

        private static SqlCommand CreateDeleteCommand(SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.EncounterVariableGroupHiddenVariableDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("EncounterId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("CategoryId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));

            context.InitializeCommand(command);
            return command;
        }
    }
}

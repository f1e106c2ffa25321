/*
 * Handles the pick-list elements of variables. It reads them for one variable or for a whole
 * group, and it saves a table's pending changes through insert, update and delete stored
 * procedures. Reads go through SqlDataAdapter.Fill, either into a caller's table or into one
 * created here. UpdateData lets one adapter send every changed row within the caller's
 * transaction. The insert procedure receives the full element, including Revision and the owning
 * variable, while the update procedure receives only the display fields, keyed by
 * VariablePickListElementIdentity.
 */
using System.Data.SqlClient;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    public static class VariablePickListElementDAO
    {
        /// <summary>
        /// Fill adds to what dataTable already holds, so the caller decides whether to clear it
        /// before reading another variable.
        /// </summary>
        public static void SelectData (SqlConnection connection, Identity variableIdentity, VariablePickListElementDataSet.VariablePickListElementDataTable dataTable)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariablePickListElementSelect");
            
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableIdentity", (int) variableIdentity));

            SqlDataAdapter dataAdapter = new SqlDataAdapter ();

            dataAdapter.SelectCommand = command;
            dataAdapter.SelectCommand.Connection = connection;

            dataAdapter.Fill (dataTable);
        }



        /// <summary>
        /// Same pattern as SelectData, but keyed by group identity and returning a table created
        /// here, so an empty result is an empty table rather than null.
        /// </summary>
        public static VariablePickListElementDataSet.VariablePickListElementDataTable SelectVariableGroupData (SqlConnection connection, int variableGroupIdentity)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariablePickListElementVariableGroupSelect");
            
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableGroupIdentity", variableGroupIdentity));

            SqlDataAdapter dataAdapter = new SqlDataAdapter ();

            dataAdapter.SelectCommand = command;
            dataAdapter.SelectCommand.Connection = connection;

            VariablePickListElementDataSet.VariablePickListElementDataTable dataTable = new VariablePickListElementDataSet.VariablePickListElementDataTable();
            dataAdapter.Fill (dataTable);
            return dataTable;
        }



        /// <summary>
        /// Row state picks the command: Added runs the insert, Modified the update and Deleted the
        /// delete, and each successful row has its changes accepted. The transaction goes on all
        /// three commands because the factories set only the connection.
        /// </summary>
        public static void UpdateData (SqlConnection connection, SqlTransaction transaction, VariablePickListElementDataSet.VariablePickListElementDataTable updateTable)
        {
            SqlDataAdapter dataAdapter = new SqlDataAdapter ();

            dataAdapter.InsertCommand = CreateInsertCommand (connection);
            dataAdapter.UpdateCommand = CreateUpdateCommand (connection);
            dataAdapter.DeleteCommand = CreateDeleteCommand (connection);
            dataAdapter.InsertCommand.Transaction = transaction;
            dataAdapter.UpdateCommand.Transaction = transaction;
            dataAdapter.DeleteCommand.Transaction = transaction;

            try
            {
                dataAdapter.Update (updateTable);
            }
            catch (SqlException ex)
            {
                SqlUtil.HandleSqlException (ex);
            }
        }



        private static SqlCommand CreateInsertCommand (SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariablePickListElementInsert");

            // Two id parameters, VariablePickListElementIdentity and VariablePickListElementId,
            // are built with a true flag, unlike the update command, where the identity has no
            // flag.
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariablePickListElementIdentity", true));
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariablePickListElementId", true));
            command.Parameters.Add (SqlUtil.CreateIntParam ("Revision"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableIdentity"));
            command.Parameters.Add (SqlUtil.CreateDecimalParam ("VariablePickListElementValue"));
            command.Parameters.Add (SqlUtil.CreateVarcharParam ("DisplayName", 256));
            command.Parameters.Add (SqlUtil.CreateVarcharParam ("DataEntryOverride", 3000));
            command.Parameters.Add (SqlUtil.CreateIntParam ("DisplayOrder"));
            command.Parameters.Add (SqlUtil.CreateBitParam ("IsMissingValue"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("LastUpdateUserId"));
            command.Parameters.Add (SqlUtil.CreateDateTimeParam ("LastUpdateDate", true));
            command.Connection = connection;

            return command;
        }



        /// <summary>
        /// Revision, VariableIdentity and VariablePickListElementId are not parameters here, so
        /// edits to those columns on a modified row are not sent by the update.
        /// </summary>
        private static SqlCommand CreateUpdateCommand (SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariablePickListElementUpdate");

            command.Parameters.Add (SqlUtil.CreateIntParam ("VariablePickListElementIdentity"));
            command.Parameters.Add (SqlUtil.CreateDecimalParam ("VariablePickListElementValue"));
            command.Parameters.Add (SqlUtil.CreateVarcharParam ("DisplayName", 256));
            command.Parameters.Add (SqlUtil.CreateVarcharParam ("DataEntryOverride", 3000));
            command.Parameters.Add (SqlUtil.CreateIntParam ("DisplayOrder"));
            command.Parameters.Add (SqlUtil.CreateBitParam ("IsMissingValue"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("LastUpdateUserId"));
            command.Parameters.Add (SqlUtil.CreateDateTimeParam ("LastUpdateDate", true));
            command.Connection = connection;

            return command;
        }



        /// <summary>
        /// The delete needs only the identity key; the other columns of the deleted row are not
        /// passed.
        /// </summary>
        private static SqlCommand CreateDeleteCommand (SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariablePickListElementDelete");

            command.Parameters.Add (SqlUtil.CreateIntParam ("VariablePickListElementIdentity"));
            command.Connection = connection;

            return command;
        }
    }
}

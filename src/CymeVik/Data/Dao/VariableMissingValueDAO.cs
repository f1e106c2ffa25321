/*
 * Moves the missing-value ranges of variables between stored procedures and the typed
 * VariableMissingValueDataTable. There are two readers. SelectData fills a caller-supplied table
 * for one variable, and SelectVariableGroupData builds and returns a new table covering a whole
 * variable group. UpdateData then pushes every pending insert, update and delete in a table
 * through one SqlDataAdapter inside the caller's transaction. Insert and update rows carry a begin
 * and end decimal, a display name and order, and last-update audit values, while delete needs only
 * the row id.
 */
using System.Data.SqlClient;
using CymeVik.Common.Core.DataTypes;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    public static class VariableMissingValueDAO
    {
        /// <summary>
        /// The Identity value is converted to int with an explicit cast before it becomes the
        /// procedure parameter. Rows are added to dataTable, which the caller owns, so the caller
        /// decides whether to clear it first.
        /// </summary>
        public static void SelectData (SqlConnection connection, Identity variableIdentity, VariableMissingValueDataSet.VariableMissingValueDataTable dataTable)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariableMissingValueSelect");
            
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableIdentity", (int) variableIdentity));

            SqlDataAdapter dataAdapter = new SqlDataAdapter ();

            dataAdapter.SelectCommand = command;
            dataAdapter.SelectCommand.Connection = connection;

            dataAdapter.Fill (dataTable);
        }



        /// <summary>
        /// Returns a new table on each call, so rows from earlier reads are never mixed in. A query
        /// with no matches gives an empty table, not null.
        /// </summary>
        public static VariableMissingValueDataSet.VariableMissingValueDataTable SelectVariableGroupData (SqlConnection connection, int variableGroupIdentity)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariableMissingValueVariableGroupSelect");
            
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableGroupIdentity", variableGroupIdentity));

            SqlDataAdapter dataAdapter = new SqlDataAdapter ();

            dataAdapter.SelectCommand = command;
            dataAdapter.SelectCommand.Connection = connection;

            VariableMissingValueDataSet.VariableMissingValueDataTable dataTable = new VariableMissingValueDataSet.VariableMissingValueDataTable();
            dataAdapter.Fill (dataTable);
            return dataTable;
        }



        /// <summary>
        /// The adapter picks InsertCommand, UpdateCommand or DeleteCommand from each row's state
        /// and skips unchanged rows. The transaction is set here because the factories attach only
        /// the connection.
        /// </summary>
        public static void UpdateData (SqlConnection connection, SqlTransaction transaction, VariableMissingValueDataSet.VariableMissingValueDataTable dataTable)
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
                dataAdapter.Update (dataTable);
            }
            catch (SqlException ex)
            {
                SqlUtil.HandleSqlException (ex);
            }
        }



        private static SqlCommand CreateInsertCommand (SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariableMissingValueInsert");

            // VariableMissingValueId is created with a true flag here, but without one in the
            // update and delete commands.
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableMissingValueId", true));
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableIdentity"));
            command.Parameters.Add (SqlUtil.CreateDecimalParam ("MissingValueBegin"));
            command.Parameters.Add (SqlUtil.CreateDecimalParam ("MissingValueEnd"));
            command.Parameters.Add (SqlUtil.CreateVarcharParam ("DisplayName", 120));
            command.Parameters.Add (SqlUtil.CreateIntParam ("DisplayOrder"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("LastUpdateUserId"));
            command.Parameters.Add (SqlUtil.CreateDateTimeParam ("LastUpdateDate", true));
            command.Connection = connection;

            return command;
        }



        private static SqlCommand CreateUpdateCommand (SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariableMissingValueUpdate");

            // The update passes the same columns as the insert, with the row id as a plain
            // parameter.
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableMissingValueId"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableIdentity"));
            command.Parameters.Add (SqlUtil.CreateDecimalParam ("MissingValueBegin"));
            command.Parameters.Add (SqlUtil.CreateDecimalParam ("MissingValueEnd"));
            command.Parameters.Add (SqlUtil.CreateVarcharParam ("DisplayName", 120));
            command.Parameters.Add (SqlUtil.CreateIntParam ("DisplayOrder"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("LastUpdateUserId"));
            command.Parameters.Add (SqlUtil.CreateDateTimeParam ("LastUpdateDate", true));
            command.Connection = connection;

            return command;
        }



        /// <summary>
        /// Rows are deleted by VariableMissingValueId alone.
        /// </summary>
        private static SqlCommand CreateDeleteCommand (SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariableMissingValueDelete");

            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableMissingValueId"));
            command.Connection = connection;

            return command;
        }
    }
}

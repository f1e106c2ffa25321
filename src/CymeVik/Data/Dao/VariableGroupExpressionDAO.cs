/*
 * Reads and writes the expression record of a variable group in the VariableGroupExpression table
 * of a VariableGroupLinkDataSet, using stored procedures for select, insert, update and delete.
 * SelectData fills the table for one group identity. UpdateData gives all three change commands to
 * one SqlDataAdapter, so every added, modified or deleted row is sent in a single Update call
 * under the caller's transaction. Each command is keyed by VariableGroupIdentity alone, with no
 * separate row id.
 */
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    public static class VariableGroupExpressionDAO
    {
        public static void SelectData (SqlConnection connection, int variableGroupIdentity,
                                       VariableGroupLinkDataSet dataSet)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariableGroupExpressionSelect");
            
            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableGroupIdentity", variableGroupIdentity));

            SqlDataAdapter dataAdapter = new SqlDataAdapter ();

            dataAdapter.SelectCommand = command;
            dataAdapter.SelectCommand.Connection = connection;

            dataAdapter.Fill (dataSet.VariableGroupExpression);
        }



        /// <summary>
        /// The whole table is passed here, unlike the alias save, so the adapter sends each row to
        /// the command matching its state and accepts its changes on success. The transaction is
        /// attached to the three commands after they are built, because the factories set only the
        /// connection.
        /// </summary>
        public static void UpdateData (SqlConnection connection, SqlTransaction transaction,
                VariableGroupLinkDataSet updateDataSet)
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
                dataAdapter.Update (updateDataSet.VariableGroupExpression);
            }
            catch (SqlException ex)
            {
                SqlUtil.HandleSqlException (ex);
            }
        }



        private static SqlCommand CreateInsertCommand (SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariableGroupExpressionInsert");

            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableGroupIdentity"));
            // Expression is limited to 500 characters, while the function and executable texts use
            // varchar(max) parameters.
            command.Parameters.Add (SqlUtil.CreateVarcharParam ("Expression", 500));
            command.Parameters.Add (SqlUtil.CreateVarCharMaxParam ("UserDefinedFunctions"));
            command.Parameters.Add (SqlUtil.CreateVarCharMaxParam ("ExecutableExpression"));
            command.Parameters.Add (SqlUtil.CreateVarCharMaxParam ("ExecutableUserDefinedFunctions"));
            command.Parameters.Add (SqlUtil.CreateBitParam ("HasAssignments"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("LastUpdateUserId"));
            command.Parameters.Add (SqlUtil.CreateDateTimeParam ("LastUpdateDate", true));
			
            command.Connection = connection;

            return command;
        }



        /// <summary>
        /// Takes the same eight parameters as the insert command and differs only in the procedure
        /// it calls.
        /// </summary>
        private static SqlCommand CreateUpdateCommand (SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariableGroupExpressionUpdate");

            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableGroupIdentity"));
            command.Parameters.Add (SqlUtil.CreateVarcharParam ("Expression", 500));
            command.Parameters.Add (SqlUtil.CreateVarCharMaxParam ("UserDefinedFunctions"));
            command.Parameters.Add (SqlUtil.CreateVarCharMaxParam ("ExecutableExpression"));
            command.Parameters.Add (SqlUtil.CreateVarCharMaxParam ("ExecutableUserDefinedFunctions"));
            command.Parameters.Add (SqlUtil.CreateBitParam ("HasAssignments"));
            command.Parameters.Add (SqlUtil.CreateIntParam ("LastUpdateUserId"));
            command.Parameters.Add (SqlUtil.CreateDateTimeParam ("LastUpdateDate", true));

            command.Connection = connection;

            return command;
        }



        /// <summary>
        /// Deletion is addressed by VariableGroupIdentity only, the same value that selects the
        /// expression.
        /// </summary>
        private static SqlCommand CreateDeleteCommand (SqlConnection connection)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand ("dbo.VariableGroupExpressionDelete");

            command.Parameters.Add (SqlUtil.CreateIntParam ("VariableGroupIdentity"));
            command.Connection = connection;

            return command;
        }
    }
}

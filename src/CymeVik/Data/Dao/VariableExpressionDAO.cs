/*
 * Reads and writes the expression rows of a VariableDataSet through stored procedures. SelectData
 * fills the VariableExpression table for a single variable, and SelectListData fills it for a
 * variable group. UpdateData then sends every pending change of that table in one adapter call.
 * Each row's state picks the command: added rows go to the insert procedure, modified rows to
 * update and deleted rows to delete, all bound to the caller's transaction.
 */
namespace CymeVik.Data.Dao
{
 using System.Data.SqlClient;

 using CymeVik.Common.Core.DataTypes;
 using CymeVik.Data.Core;
 using CymeVik.Data.Xsd;

    public static class VariableExpressionDAO
    {
        public static void SelectData(SqlConnection connection, Identity variableIdentity, VariableDataSet dataSet)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.VariableExpressionSelect");
            // The explicit cast turns the Identity into the int that the procedure parameter
            // expects.
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableIdentity", (int)variableIdentity, false));

            var dataAdapter = new SqlDataAdapter();
            dataAdapter.SelectCommand = cmd;
            dataAdapter.SelectCommand.Connection = connection;

            dataAdapter.Fill(dataSet.VariableExpression);

        }

        public static void SelectListData(SqlConnection connection, int variableGroupIdentity, VariableDataSet dataSet)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.VariableExpressionListSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", variableGroupIdentity, false));

            var dataAdapter = new SqlDataAdapter();
            dataAdapter.SelectCommand = cmd;
            dataAdapter.SelectCommand.Connection = connection;

            dataAdapter.Fill(dataSet.VariableExpression);

        }

        public static void UpdateData(SqlConnection connection, SqlTransaction transaction, VariableDataSet updateDataSet)
        {
            var dataAdapter = new SqlDataAdapter();
            dataAdapter.InsertCommand = CreateInsertCommand(connection);
            dataAdapter.UpdateCommand = CreateUpdateCommand(connection);
            dataAdapter.DeleteCommand = CreateDeleteCommand(connection);
            // All three commands take the transaction, because SqlClient will not run a command
            // without it while the connection has a pending local transaction.
            dataAdapter.InsertCommand.Transaction = transaction;
            dataAdapter.UpdateCommand.Transaction = transaction;
            dataAdapter.DeleteCommand.Transaction = transaction;
            try
            {
                // Rows are sent one at a time, and by default the first failing row stops the
                // call. Rows written before the failure have already been accepted in the DataSet,
                // so if the caller then rolls back, those rows no longer match the database.
                dataAdapter.Update(updateDataSet.VariableExpression);
            }
            catch (SqlException ex)
            {
                // Only SqlException is routed to the helper; any other exception propagates
                // unchanged.
                SqlUtil.HandleSqlException(ex);
            }
        }

        private static SqlCommand CreateInsertCommand(SqlConnection connection)
        {
            // The insert and update commands send the same nine parameters in the same order and
            // differ only in the procedure they call, so keep both lists in step when a column
            // changes.
            var com = SqlUtil.CreateSqlCommand("dbo.VariableExpressionInsert");

            com.Parameters.Add(SqlUtil.CreateIntParam("VariableIdentity", false));
            // Expression is declared with a size of 500, unlike the other text values here, which
            // use the max-length type.
            com.Parameters.Add(SqlUtil.CreateVarcharParam("Expression", 500, false));
            com.Parameters.Add(SqlUtil.CreateVarCharMaxParam("UserDefinedFunctions", false));
            com.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ConsolidatedExpression", false));
            com.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ConsolidatedUserDefinedFunctions", false));
            com.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ExecutableExpression", false));
            com.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ExecutableUserDefinedFunctions", false));

            com.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            com.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            com.Connection = connection;

            return com;
        }

        private static SqlCommand CreateUpdateCommand(SqlConnection connection)
        {
            var com = SqlUtil.CreateSqlCommand("dbo.VariableExpressionUpdate");

            com.Parameters.Add(SqlUtil.CreateIntParam("VariableIdentity", false));
            com.Parameters.Add(SqlUtil.CreateVarcharParam("Expression", 500, false));
            com.Parameters.Add(SqlUtil.CreateVarCharMaxParam("UserDefinedFunctions", false));
            com.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ConsolidatedExpression", false));
            com.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ConsolidatedUserDefinedFunctions", false));
            com.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ExecutableExpression", false));
            com.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ExecutableUserDefinedFunctions", false));
            com.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            com.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            com.Connection = connection;

            return com;
        }


        private static SqlCommand CreateDeleteCommand(SqlConnection connection)
        {
            var com = SqlUtil.CreateSqlCommand("dbo.VariableExpressionDelete");

            // Deletion is keyed by VariableIdentity alone, the same value that the insert and
            // update commands send first.
            com.Parameters.Add(SqlUtil.CreateIntParam("VariableIdentity", false));

            com.Connection = connection;

            return com;
        }

    }
}

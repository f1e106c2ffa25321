/*
 * Loads and writes the alias rows of a VariableDataSet through stored procedures. SelectListData
 * fills the VariableExpressionAlias table for one variable group. DeleteData and InsertData then
 * send only the rows removed from or added to that table. Each builds its own adapter and command
 * on the given connection and transaction. Rows edited in place are written by neither method, and
 * the caller decides whether deletes run before inserts.
 */
namespace CymeVik.Data.Dao
{
 using System.Data;
 using System.Data.SqlClient;

 using CymeVik.Data.Core;
 using CymeVik.Data.Xsd;

    public static class VariableExpressionAliasDAO
    {
        /// <summary>
        /// Fill opens the connection itself when it is closed and returns it to that state
        /// afterwards, so the caller may pass an open or a closed connection.
        /// </summary>
        public static void SelectListData(SqlConnection connection, int variableGroupIdentity, VariableDataSet dataSet)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.VariableExpressionAliasListSelect");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", variableGroupIdentity, false));

            var dataAdapter = new SqlDataAdapter();
            dataAdapter.SelectCommand = cmd;
            dataAdapter.SelectCommand.Connection = connection;

            dataAdapter.Fill(dataSet.VariableExpressionAlias);

        }


        public static void DeleteData(SqlConnection connection, SqlTransaction transaction, VariableDataSet updateDataSet)
        {
            var dataAdapter = new SqlDataAdapter();
            dataAdapter.DeleteCommand = CreateDeleteCommand(connection);
            // While the connection has a pending local transaction, SqlClient refuses to run a
            // command that does not carry that transaction.
            dataAdapter.DeleteCommand.Transaction = transaction;
            // Only rows in the Deleted state reach the adapter. Passing the whole table would also
            // hand it added rows, and this adapter has no insert command for them.
            DataRow[] changedRows = updateDataSet.VariableExpressionAlias.Select("", "", DataViewRowState.Deleted);

            try
            {
                dataAdapter.Update(changedRows);
            }
            catch (SqlException ex)
            {
                // Only SqlException is routed to the helper; any other exception thrown by Update
                // propagates unchanged.
                SqlUtil.HandleSqlException(ex);
            }
        }

        public static void InsertData(SqlConnection connection, SqlTransaction transaction, VariableDataSet updateDataSet)
        {
            var dataAdapter = new SqlDataAdapter();
            dataAdapter.InsertCommand = CreateInsertCommand(connection);
            dataAdapter.InsertCommand.Transaction = transaction;

            // Likewise only Added rows are sent, so this adapter never needs update or delete
            // commands.
            DataRow[] changedRows = updateDataSet.VariableExpressionAlias.Select("", "", DataViewRowState.Added);

            try
            {
                dataAdapter.Update(changedRows);

            }
            catch (SqlException ex)
            {
                SqlUtil.HandleSqlException(ex);
            }
            
        }

        private static SqlCommand CreateInsertCommand(SqlConnection connection)
        {
            var com = SqlUtil.CreateSqlCommand("dbo.VariableExpressionAliasInsert");

            com.Parameters.Add(SqlUtil.CreateIntParam("VariableExpressionAliasId", true));
            com.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupIdentity", false));
            com.Parameters.Add(SqlUtil.CreateIntParam("VariableIdentity", false));
            com.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
            com.Parameters.Add(SqlUtil.CreateIntParam("SystemVariableId", false));
            com.Parameters.Add(SqlUtil.CreateBitParam("IsExternalToVariableGroup", false));
            com.Parameters.Add(SqlUtil.CreateBitParam("IsIntermediateVariable", false));
            com.Parameters.Add(SqlUtil.CreateVarcharParam("VariableAlias", 80, false));

            com.Connection = connection;

            return com;
        }



        private static SqlCommand CreateDeleteCommand(SqlConnection connection)
        {
            var com = SqlUtil.CreateSqlCommand("dbo.VariableExpressionAliasDelete");

            com.Parameters.Add(SqlUtil.CreateIntParam("VariableExpressionAliasId", false));

            com.Connection = connection;

            return com;
        }
    }
}

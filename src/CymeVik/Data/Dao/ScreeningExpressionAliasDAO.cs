/*
 * Loads and saves the ScreeningExpressionAlias table of an IntervalDataSet through stored
 * procedures, using SqlDataAdapter in both directions. SelectListData fills the table for one
 * interval on a connection supplied by the caller. UpdateData builds insert, update and delete
 * commands on that same connection, enlists all three in the caller's transaction and lets the
 * adapter pick one command per changed row. Connection lifetime and commit or rollback stay with
 * the caller.
 */
using System.Data.SqlClient;

using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    public static class ScreeningExpressionAliasDAO
    {
        #region SelectListData

        /// <summary>
        /// Fill opens the connection itself if it is closed and closes it again afterwards; an
        /// already open connection is left open. New rows are added to whatever the table already
        /// holds, merged by primary key if the table defines one.
        /// </summary>
        public static void SelectListData(SqlConnection connection, int intervalId, IntervalDataSet dataSet)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.ScreeningExpressionAliasListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", intervalId));

            var adapter = new SqlDataAdapter();
            adapter.SelectCommand = command;
            adapter.SelectCommand.Connection = connection;
            adapter.Fill(dataSet.ScreeningExpressionAlias);
        }

        #endregion

        #region UpdateData

        /// <summary>
        /// All three commands must carry the same transaction as the connection's open transaction,
        /// or SqlClient refuses to execute them.
        /// </summary>
        public static void UpdateData(SqlConnection connection, SqlTransaction transaction, IntervalDataSet updateDataSet)
        {
            var adapter = new SqlDataAdapter();
            adapter.InsertCommand = CreateInsertCommand(connection);
            adapter.UpdateCommand = CreateUpdateCommand(connection);
            adapter.DeleteCommand = CreateDeleteCommand(connection);
            adapter.InsertCommand.Transaction = transaction;
            adapter.UpdateCommand.Transaction = transaction;
            adapter.DeleteCommand.Transaction = transaction;

            try
            {
                // Update sends each Added row to the insert command, each Modified row to the
                // update command and each Deleted row to the delete command. Unchanged rows are
                // skipped, and the adapter accepts changes on the rows it saves.
                adapter.Update(updateDataSet.ScreeningExpressionAlias);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                SqlUtil.HandleSqlException(ex);
            }
        }

        #endregion

        #region Methods - Private

        /// <summary>
        /// Insert and update send the same seven values. Only the insert's id parameter is created
        /// with the extra true argument.
        /// </summary>
        private static SqlCommand CreateInsertCommand(SqlConnection connection)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.ScreeningExpressionAliasInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("ScreeningExpressionAliasId", true));
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("SystemVariableId"));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsExternalToInterval"));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsIntermediateVariable"));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableAlias", 80));
            command.Connection = connection;

            return command;
        }

        private static SqlCommand CreateUpdateCommand(SqlConnection connection)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.ScreeningExpressionAliasUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("ScreeningExpressionAliasId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("IntervalId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("SystemVariableId"));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsExternalToInterval"));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsIntermediateVariable"));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("VariableAlias", 80));
            command.Connection = connection;

            return command;
        }

        /// <summary>
        /// Deleting a row needs only its ScreeningExpressionAliasId.
        /// </summary>
        private static SqlCommand CreateDeleteCommand(SqlConnection connection)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.ScreeningExpressionAliasDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("ScreeningExpressionAliasId"));
            command.Connection = connection;

            return command;
        }

        #endregion
    }
}

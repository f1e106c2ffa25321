/*
 * Loads a project's prognostic factors into a RandomizationDataSet and writes the changed rows
 * back through stored procedures. SelectData fills the PrognosticFactor table on a connection the
 * caller supplies. UpdateData applies inserts and deletes on that connection inside the caller's
 * transaction, so the caller decides whether to commit or roll back.
 */
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    public static class PrognosticFactorDAO
    {
        public static RandomizationDataSet SelectData(SqlConnection connection, int projectId, RandomizationDataSet dataSet)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.PrognosticFactorListSelect", null, null);
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

            cmd.Connection = connection;

            var da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.Fill(dataSet, dataSet.PrognosticFactor.TableName);

            // Returns the same dataSet that was passed in, now filled.
            return dataSet;
        }
        public static void UpdateData(SqlConnection connection, SqlTransaction transaction, RandomizationDataSet updateDataSet)
        {
            var da = new SqlDataAdapter();
            da.InsertCommand = CreateInsertCommand(connection);
            // Each command must carry the transaction, because a command run on a connection with
            // a pending local transaction throws without it.
            da.InsertCommand.Transaction = transaction;
            // There is no UpdateCommand, so rows may be added or deleted but not modified; Update
            // throws on Modified rows.
            da.DeleteCommand = CreateDeleteCommand(connection);
            da.DeleteCommand.Transaction = transaction;

            try
            {
                da.Update(updateDataSet, updateDataSet.PrognosticFactor.TableName);
            }
            catch (SqlException se)
            {
                SqlUtil.HandleSqlException(se);
            }
        }
        private static SqlCommand CreateInsertCommand(SqlConnection connection)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.PrognosticFactorInsert", null, null);
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CategoryId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
   
            cmd.Connection = connection;
            return cmd;
        }
        private static SqlCommand CreateDeleteCommand(SqlConnection connection)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.PrognosticFactorDelete", null, null);
            // A factor is deleted by ProjectId and VariableId alone; CategoryId plays no part in
            // the delete.
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId"));
            cmd.Connection = connection;
            return cmd;
        }
    }
}

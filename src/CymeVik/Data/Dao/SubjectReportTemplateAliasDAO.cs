/*
 * Static data access for the alias rows of a subject report template, stored in the
 * SubjectReportTemplateAlias table of a SubjectReportTemplateDataSet. SelectListData fills that
 * table from a stored procedure for one template id. UpdateData hands the table's pending row
 * changes to a SqlDataAdapter. The adapter uses insert and delete stored procedures from the
 * private factories, enlisted in the caller's transaction. The caller owns the connection, the
 * transaction and the dataset throughout.
 */
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    /// <summary>
    /// Access layer to a SubjectReportTemplateAlias.
    /// </summary>
    public static class SubjectReportTemplateAliasDAO
    {
        /// <summary>
        ///  Selects a List of SubjectReportTemplateAlias
        /// </summary>
        /// <param name="connection">Sql Connection</param>
        /// <param name="dataSet">SubjectReportTemplateDataSet</param>
        /// <returns><code>SubjectReportTemplateDataSet</code></returns>
        public static SubjectReportTemplateDataSet SelectListData(SqlConnection connection, int subjectReportTemplateId, SubjectReportTemplateDataSet dataSet)
        {
            SqlCommand selectCommand = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateAliasListSelect", null, null);
            selectCommand.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", subjectReportTemplateId, false));

            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = selectCommand;

            // Fill opens a closed connection and closes it again afterwards, but leaves an already
            // open one open. It adds rows to whatever the table already holds.
            adapter.SelectCommand.Connection = connection;

            // Retrieve raw data from database
            adapter.Fill(dataSet.SubjectReportTemplateAlias);

            // Returns the same dataset that was passed in, so several tables can be filled into
            // one set by successive calls.
            return dataSet;
        }

        /// <summary>
        /// Updates a 1-n relationship for SubjectReportTemplateAlias
        /// </summary>
        /// <param name="connection">Sql Connection</param>
        /// <param name="transaction">Sql Transaction</param>
        /// <param name="updateDataSet">A list of SubjectReportTemplateAliasDataSets in a SubjectReportTemplateDataSet to update</param>
        public static void UpdateData(SqlConnection connection, SqlTransaction transaction, SubjectReportTemplateDataSet updateDataSet)
        {
            SqlDataAdapter adapter = new SqlDataAdapter();

            // Each command is built against the caller's connection, so the adapter works on the
            // same connection as the transaction.
            adapter.InsertCommand = CreateInsertCommand(connection);
            adapter.DeleteCommand = CreateDeleteCommand(connection);

            // Both commands need the caller's transaction, since a command run on a connection
            // with a pending local transaction but no Transaction set fails.
            adapter.InsertCommand.Transaction = transaction;
            adapter.DeleteCommand.Transaction = transaction;

            try
            {
                // The adapter runs InsertCommand for each Added row and DeleteCommand for each
                // Deleted row. Rows it writes successfully are accepted, which clears their
                // pending state.
                adapter.Update(updateDataSet.SubjectReportTemplateAlias);
            }
            catch (SqlException ex)
            {
                // Only SqlException is caught and passed to SqlUtil.HandleSqlException. Other
                // exceptions propagate to the caller unchanged.
                SqlUtil.HandleSqlException(ex);
            }
        }

        private static SqlCommand CreateInsertCommand(SqlConnection connection)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateAliasInsert", null, null);

            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateAliasId", true));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SystemVariableId", false));
            cmd.Parameters.Add(SqlUtil.CreateTinyIntParam("IsIntermediateVariable", false));
            // VariableAlias is limited to 80 characters. The two flags are sent as tinyint
            // parameters.
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("VariableAlias", 80, false));
            cmd.Parameters.Add(SqlUtil.CreateTinyIntParam("IsPartOfEncounterCollection", false));

            cmd.Connection = connection;

            return cmd;
        }

        private static SqlCommand CreateDeleteCommand(SqlConnection connection)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.SubjectReportTemplateAliasDelete", null, null);

            // A row is removed by the pair of template id and alias id.
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectReportTemplateAliasId", false));

            cmd.Connection = connection;

            return cmd;
        }
    }
}

/*
 * Maintains the links between projects and medications through stored procedures and a typed
 * MedicationDataTable. The single-row Delete and SelectListData get their connection from
 * SqlConnectionFactory. SelectListWithHasDataFlag and the three-argument UpdateData work on a
 * connection the caller supplies, and UpdateData can also join a caller's transaction. Saving goes
 * through a SqlDataAdapter whose insert, update and delete commands are built here. All three
 * share one connection and transaction, so each changed row of the table goes to its matching
 * procedure.
 */
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    public static class ProjectMedicationDAO
    {
        /// <summary>
        /// Removes one link by its two ids. SQL errors go to SqlUtil.HandleSqlException, and the
        /// connection is closed in finally either way.
        /// </summary>
        public static void Delete(int projectId, int medicationId)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.ProjectMedicationDelete");
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", medicationId));

            var conn = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = conn;

            // Open a connection 
            conn.Open();
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch (SqlException sqlEx)
            {
                SqlUtil.HandleSqlException(sqlEx);
            }
            finally
            {
                conn.Close();
            }
        }

        public static MedicationDataSet.MedicationDataTable SelectListData(int projectId)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.ProjectMedicationListSelect");

            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

            // Use a data adapter directly.  Because this is meant to be a read only method we
            // don't want to have the overhead of using a transaction.
            var adapter = new SqlDataAdapter();
            adapter.SelectCommand = cmd;
            // The connection is never opened here, because SqlDataAdapter.Fill opens a closed
            // connection itself and closes it again when done.
            adapter.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;

            var data = new MedicationDataSet.MedicationDataTable();
            adapter.Fill(data);
            return data;
        }
        
        /// <summary>
        /// The caller's connection is used as given. If it is already open, Fill leaves it open, so
        /// the caller keeps ownership of it.
        /// </summary>
        public static MedicationDataSet.MedicationDataTable SelectListWithHasDataFlag(
            SqlConnection connection,
            int projectId)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.ProjectMedicationListWithHasDataSelect");

            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

            // Use a data adapter directly with the passed in connection.
            // Because this is meant to be a read only method we don't
            // want to have the overhead of creating a transaction.
            var adapter = new SqlDataAdapter();
            adapter.SelectCommand = cmd;
            adapter.SelectCommand.Connection = connection;

            var data = new MedicationDataSet.MedicationDataTable();
            adapter.Fill(data);
            return data;
        }

        /// <summary>
        /// Saves on a factory connection with no transaction. Each row's command therefore commits
        /// on its own, and rows sent before a failure stay saved.
        /// </summary>
        public static void UpdateData(MedicationDataSet.MedicationDataTable dataTable)
        {
            var conn = SqlConnectionFactory.Instance.Connection;
            try
            {
                UpdateData(conn, null, dataTable);
            }
            catch (SqlException sqlEx)
            {
                SqlUtil.HandleSqlException(sqlEx);
            }
        }

        /// <summary>
        /// The adapter chooses a command from each row's state. Added rows use InsertCommand,
        /// Modified rows use UpdateCommand and Deleted rows use DeleteCommand, while unchanged rows
        /// are skipped. Passing a transaction makes all these commands part of it.
        /// </summary>
        public static void UpdateData(SqlConnection connection, SqlTransaction transaction, MedicationDataSet.MedicationDataTable dataTable)
        {
            // Use a data adapter directly so we can specify the connection and transaction objects to use
            var adapter = new SqlDataAdapter();

            // The SqlCommands will have their Connection and Transaction
            // properties initialized in they methods below
            adapter.InsertCommand = CreateInsertCommand(connection, transaction);
            adapter.UpdateCommand = CreateUpdateCommand(connection, transaction);
            adapter.DeleteCommand = CreateDeleteCommand(connection, transaction);

            try
            {
                adapter.Update(dataTable);
            }
            catch (SqlException sqlEx)
            {
                SqlUtil.HandleSqlException(sqlEx);
            }
        }

        /// <summary>
        /// Parameters are created without values, because the adapter fills them from each row it
        /// sends. LastUpdateDate is the only parameter created with the true flag.
        /// </summary>
        private static SqlCommand CreateInsertCommand(SqlConnection connection, SqlTransaction transaction)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.ProjectMedicationInsert");

            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            cmd.Connection = connection;
            cmd.Transaction = transaction;

            return cmd;
        }

        /// <summary>
        /// This has the same parameter set as the insert command; only the procedure differs, and
        /// it is chosen for Modified rows.
        /// </summary>
        private static SqlCommand CreateUpdateCommand(SqlConnection connection, SqlTransaction transaction)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.ProjectMedicationUpdate");

            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            cmd.Connection = connection;
            cmd.Transaction = transaction;

            return cmd;
        }

        private static SqlCommand CreateDeleteCommand(SqlConnection connection, SqlTransaction transaction)
        {
            var cmd = SqlUtil.CreateSqlCommand("dbo.ProjectMedicationDelete");

            // Only the two key ids are sent, and this uses the same procedure as the standalone
            // Delete method.
            cmd.Parameters.Add(SqlUtil.CreateIntParam("MedicationId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));

            cmd.Connection = connection;
            cmd.Transaction = transaction;

            return cmd;
        }
    }
}

namespace CymeVik.Data.Dao
{
    using System.Data.SqlClient;
    using CymeVik.Data.Core;
    using CymeVik.Data.Xsd;

    /// <summary>
    /// Contains methods to retrieve the variables used for a particular subject in a project
    /// </summary>
    public static class SubjectVariableInProjectDAO
    {
        /// <summary>
        /// Retrieves the SubjectVariableInProject information for a subject in a project, this information 
        /// is used to build the dynamic subject variables for the project in the site administration page 
        /// </summary>
        /// <param name="projectId">The id of the project to get the subject variables for</param>
        /// <returns>An EntityDataTable containing the formatted data for the project</returns>
        public static SubjectVariableInProjectDataSet.SubjectVariableInProjectDataTable SelectListData(int projectId)
        {
            var connection = SqlConnectionFactory.Instance.Connection;

            // The connection is opened here and closed in the finally block, so the overload below
            // can run on a connection that is already open.
            connection.Open();
            try
            {
                // The overload works on any open connection, so callers that already hold one can
                // reuse it without this method closing it.
                return SelectListData(connection, projectId);
            }
            finally
            {
                connection.Close();
            }
        }

        /// <summary>
        /// Retrieves the SubjectVariableInProject information for a subject in a project, this information 
        /// is used to build the dynamic subject variables for the project in the site administration page 
        /// </summary>
        /// <param name="connection">The SQL connection to use to look up the data</param>
        /// <param name="projectId">The id of the project to get the subject variables for</param>
        /// <returns>An EntityDataTable containing the formatted data for the project</returns>
        public static SubjectVariableInProjectDataSet.SubjectVariableInProjectDataTable SelectListData(
            SqlConnection connection, int projectId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SubjectVariableInProjectListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));

            var dataAdapter = new SqlDataAdapter();
            dataAdapter.SelectCommand = command;
            // The adapter uses this connection as given; it must be open or openable by the
            // adapter, and the caller keeps ownership of it.
            dataAdapter.SelectCommand.Connection = connection;

            var entityDataTable = new SubjectVariableInProjectDataSet.SubjectVariableInProjectDataTable();
            // Fill only adds the rows returned, so a project with no subject variables gives an
            // empty table rather than null.
            dataAdapter.Fill(entityDataTable);

            return entityDataTable;
        }

        /// <summary>
        /// Updates the SubjectVariableInProject table
        /// </summary>
        /// <param name="connection">The connection to use to access the Sovi table</param>
        /// <param name="transaction">The transaction for this database update</param>
        /// <param name="table">The Sovi table to update</param>
        public static void UpdateData(
            SqlConnection connection,
            SqlTransaction transaction,
            SubjectVariableInProjectDataSet.SubjectVariableInProjectDataTable table)
        {
            var dataAdapter = new SqlDataAdapter();
            // Only insert and delete commands are set, so a modified row in the table makes Update
            // fail; rows may be added or removed but not edited.
            dataAdapter.InsertCommand = CreateInsertCommand(connection, transaction);
            dataAdapter.DeleteCommand = CreateDeleteCommand(connection, transaction);
            
            try
            {
                // Insert and delete both run on the caller's transaction, so the caller decides
                // whether the whole set is committed or rolled back.
                dataAdapter.Update(table);
            }
            catch (SqlException sqlException)
            {
                // SQL errors go to the shared handler instead of leaving this method as they are.
                SqlUtil.HandleSqlException(sqlException);
            }
        }

        private static SqlCommand CreateInsertCommand(
            SqlConnection connection, SqlTransaction transaction)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SubjectVariableInProjectInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            // LastUpdateDate is the one parameter created with true, unlike the key columns before
            // it.
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            command.Connection = connection;
            command.Transaction = transaction;

            return command;
        }

        private static SqlCommand CreateDeleteCommand(SqlConnection connection, SqlTransaction transaction)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SubjectVariableInProjectDelete");
            // ProjectId and VariableId together pick the row to delete.
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableId", false));

            command.Connection = connection;
            command.Transaction = transaction;

            return command;
        }
    }
}

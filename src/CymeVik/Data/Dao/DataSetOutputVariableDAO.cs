/*
 * Reads and saves the output variable rows of a data set through stored procedures and a
 * SqlDataAdapter. SelectListData fills the DataSetOutputVariable table of a DataSetDataSet for one
 * DataSetId. UpdateData sends that same table's pending changes back, letting the adapter pick the
 * insert, update or delete command for each row's state. The three private builders create those
 * commands on the caller's connection, and the insert and update commands declare the same
 * parameter list.
 */
using System.Data.SqlClient;
using System.Data.SqlTypes;

using CymeVik.Data.Core;
using CymeVik.Data.Xsd;


namespace CymeVik.Data.Dao
{
	/// <summary>
	///		A data access class for the output variables of a Data Set.
	/// </summary>
	public sealed class DataSetOutputVariableDAO
	{
        /// <summary>
        /// Private; every member of the class is static.
        /// </summary>
        private DataSetOutputVariableDAO()
        {
        }


        /// <summary>
        /// Rows are added to the given dataSet rather than returned in a new one; Fill opens and
        /// closes the connection itself when it is closed, and leaves an open one open.
        /// </summary>
        public static void SelectListData(SqlConnection connection, int dataSetId, DataSetDataSet dataSet)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.DataSetOutputVariableListSelect");

            cmd.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.SelectCommand.Connection = connection;
            // Filling by table name puts the rows into the typed DataSetOutputVariable table
            // rather than a new generic table.
            da.Fill(dataSet, dataSet.DataSetOutputVariable.TableName);
        }


        /// <summary>
        /// Only rows added, changed or deleted since their changes were last accepted are sent;
        /// unchanged rows run no command.
        /// </summary>
        public static void UpdateData(SqlConnection connection, DataSetDataSet updateDataSet)
        {
            SqlDataAdapter da = new SqlDataAdapter();
            da.InsertCommand = CreateInsertCommand(connection);
            da.UpdateCommand = CreateUpdateCommand(connection);
            da.DeleteCommand = CreateDeleteCommand(connection);

            try
            {
                // The adapter accepts each row's changes as it succeeds, so calling this again
                // sends nothing for those rows.
                da.Update(updateDataSet, updateDataSet.DataSetOutputVariable.TableName);
            }
            catch (SqlException e)
            {
                // Only SqlException goes to the shared handler; other exceptions, such as a
                // concurrency error raised by the adapter, pass straight to the caller.
                SqlUtil.HandleSqlException(e);
            }
        }


        private static SqlCommand CreateInsertCommand(SqlConnection connection)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.DataSetOutputVariableInsert");

            // Here the id gets true, unlike the update command where it gets false; LastUpdateDate
            // gets true in both commands.
            cmd.Parameters.Add(SqlUtil.CreateIntParam("DataSetOutputVariableId", true));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("OutputVariableTypeId", false));
            cmd.Parameters.Add(SqlUtil.CreateTinyIntParam("IncludeMissingValues", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ApplyIntervalsMethodId", false));
            cmd.Parameters.Add(SqlUtil.CreateSmallIntParam("DisplayOrder", false));
            // The sizes 120, 80 and 500 are repeated in the update command, so a change to one
            // should be made in both.
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("DisplayName", 120, false));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("DataExportName", 80, false));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ScriptLanguageId", false));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Expression", 500, false));
            cmd.Parameters.Add(SqlUtil.CreateTextParam("UserDefinedFunctions"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            cmd.Connection = connection;

            return cmd;
        }


        private static SqlCommand CreateUpdateCommand(SqlConnection connection)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.DataSetOutputVariableUpdate");

            cmd.Parameters.Add(SqlUtil.CreateIntParam("DataSetOutputVariableId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("OutputVariableTypeId", false));
            cmd.Parameters.Add(SqlUtil.CreateTinyIntParam("IncludeMissingValues", false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ApplyIntervalsMethodId", false));
            cmd.Parameters.Add(SqlUtil.CreateSmallIntParam("DisplayOrder", false));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("DisplayName", 120, false));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("DataExportName", 80, false));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, false));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ScriptLanguageId", false));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Expression", 500, false));
            cmd.Parameters.Add(SqlUtil.CreateTextParam("UserDefinedFunctions"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            cmd.Connection = connection;

            return cmd;
        }


        private static SqlCommand CreateDeleteCommand(SqlConnection connection)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.DataSetOutputVariableDelete");

            // A delete needs only the row's id.
            cmd.Parameters.Add(SqlUtil.CreateIntParam("DataSetOutputVariableId", false));

            cmd.Connection = connection;

            return cmd;
        }
    }
}

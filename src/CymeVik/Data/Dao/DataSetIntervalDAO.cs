/*
 * Loads and saves the DataSetInterval table of a caller's DataSetDataSet through stored
 * procedures. SelectListData fills the table with the intervals of one data set id, and UpdateData
 * writes the table's pending row changes back through the insert, update and delete commands that
 * the private factories build. Every command is bound to the connection the caller passes in, and
 * the code never opens or closes that connection itself. The class has only static members.
 */
using System.Data.SqlClient;
using System.Data.SqlTypes;

using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

/// CymeVik.NET
///
/// The DataSetInterval table represents time spans at which data is stored for a participant.
/// Typically these are study days, but the type is user-configurable.
///

namespace CymeVik.Data.Dao
{
    public sealed class DataSetIntervalDAO
    {
        #region public

        #region static

        public static void SelectListData(SqlConnection connection, SqlInt32 dataSetId, DataSetDataSet dataSet)
        {
            // The result rows are limited to the given DataSetId, which is passed as the
            // procedure's only parameter.
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.DataSetIntervalListSelect");
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", dataSetId, false));

            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = sqlCommand;
            adapter.SelectCommand.Connection = connection;
            // Filling by the typed table's name loads the rows into the caller's DataSetInterval
            // table rather than into a new table named after the result set.
            adapter.Fill(dataSet, dataSet.DataSetInterval.TableName);
        }

        public static void UpdateData(SqlConnection connection, DataSetDataSet updateDataSet)
        {
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.InsertCommand = CreateInsertCommand(connection);
            adapter.UpdateCommand = CreateUpdateCommand(connection);
            adapter.DeleteCommand = CreateDeleteCommand(connection);

            try
            {
                // Update runs the matching command for each added, modified or deleted row in this
                // one table only. Unchanged rows and the data set's other tables are not sent.
                adapter.Update(updateDataSet, updateDataSet.DataSetInterval.TableName);
            }

            catch (SqlException ex)
            {
                // Only SqlException is routed to SqlUtil.HandleSqlException, and any other
                // exception type reaches the caller as thrown.
                SqlUtil.HandleSqlException(ex);
            }
        }

        #endregion

        #endregion 

        #region private

        #region static methods
        
        private static SqlCommand CreateInsertCommand(SqlConnection connection)
        {
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.DataSetIntervalInsert");
            // Insert and update take the same parameter names. The only difference is the flag for
            // DataSetIntervalId, which is true here and false in the update command.
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetIntervalId", true));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetOutputVariableId", false));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", false));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", false));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("OutputIntervalId", false));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            sqlCommand.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            sqlCommand.Connection = connection;

            return sqlCommand;
        }

        private static SqlCommand CreateUpdateCommand(SqlConnection connection)
        {
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.DataSetIntervalUpdate");
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetIntervalId", false));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetOutputVariableId", false));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetId", false));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("IntervalId", false));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("OutputIntervalId", false));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
            sqlCommand.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            sqlCommand.Connection = connection;

            return sqlCommand;
        }

        private static SqlCommand CreateDeleteCommand(SqlConnection connection)
        {
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.DataSetIntervalDelete");
            // A delete needs nothing but the row's DataSetIntervalId.
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("DataSetIntervalId", false));

            sqlCommand.Connection = connection;

            return sqlCommand;
        }

        #endregion

        #region Constructor
        
        /// <summary>
        /// Hide the constructor for this class.  It should have all static methdos.
        /// </summary>
        private DataSetIntervalDAO()
        {
        }

        #endregion
        #endregion
    }
}

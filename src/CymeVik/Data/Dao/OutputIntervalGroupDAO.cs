/*
 * Reads and writes output interval groups through stored procedures, with every command built by
 * SqlUtil. The select methods fill typed OutputIntervalDataSet tables through a SqlDataAdapter.
 * Delete and Copy each run one procedure on the factory connection, opening and closing it
 * themselves. UpdateData sends added and modified OutputIntervalGroup rows through insert and
 * update commands on a connection the caller supplies. Delete, Copy and UpdateData pass a
 * SqlException to SqlUtil.HandleSqlException.
 */
using System.Data.SqlClient;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
    public static class OutputIntervalGroupDAO
    {
        public static OutputIntervalDataSet.OutputIntervalGroupDataTable SelectListData(int projectId)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.OutputIntervalGroupListSelect", null, null);
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            // Fill opens the connection if it is closed and closes it again afterwards, so no
            // explicit Open is needed here.
            da.SelectCommand.Connection = SqlConnectionFactory.Instance.Connection;

            // Each call returns a fresh table; nothing is merged into data the caller already
            // holds.
            OutputIntervalDataSet.OutputIntervalGroupDataTable table = new OutputIntervalDataSet.OutputIntervalGroupDataTable();

            da.Fill(table);

            return table;
        }

        public static void SelectData(SqlConnection connection, OutputIntervalDataSet dataSet, int outputIntervalGroupId)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.OutputIntervalGroupSelect", null, null);
            
            cmd.Parameters.Add(SqlUtil.CreateIntParam("OutputIntervalGroupId", outputIntervalGroupId));
            
            var da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            da.SelectCommand.Connection = connection;

            // Rows land in the dataSet's OutputIntervalGroup table; if that table has a primary
            // key, Fill refreshes rows already present instead of adding duplicates.
            da.Fill(dataSet, dataSet.OutputIntervalGroup.TableName);
        }
        public static void Delete(int outputIntervalGroupId)
        {
            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            SqlCommand cmd = CreateDeleteCommand(connection, outputIntervalGroupId);
            try
            {
                connection.Open();
                // The finally block closes the connection whether the procedure succeeds, fails,
                // or HandleSqlException rethrows.
                cmd.ExecuteNonQuery();
            }
            catch (SqlException se)
            {
                SqlUtil.HandleSqlException(se);
            }
            finally
            {
                connection.Close();
            }

        }
        public static void Copy(int outputIntervalGroupIdToCopy, int lastUpdateUserId)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.OutputIntervalGroupCopy", null, null);
            cmd.Parameters.Add(SqlUtil.CreateIntParam("OutputIntervalGroupIdToCopy", outputIntervalGroupIdToCopy));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", lastUpdateUserId));

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            cmd.Connection = connection;

            try
            {
                connection.Open();
                cmd.ExecuteNonQuery();
            }
            catch (SqlException se)
            {
                SqlUtil.HandleSqlException(se);
            }
            finally
            {
                connection.Close();
            }
        }
        public static void UpdateData(SqlConnection connection, OutputIntervalDataSet updateDataSet)
        {
            var da = new SqlDataAdapter();
            da.InsertCommand = CreateInsertCommand(connection);
            // No DeleteCommand is set, so the table must hold no Deleted rows when Update runs;
            // otherwise the adapter throws InvalidOperationException.
            da.UpdateCommand = CreateUpdateCommand(connection);

            try
            {
                // Update runs InsertCommand for Added rows and UpdateCommand for Modified rows,
                // and it opens and closes the connection itself if that connection is closed.
                da.Update(updateDataSet, updateDataSet.OutputIntervalGroup.TableName);
            }
            catch (SqlException se)
            {
                SqlUtil.HandleSqlException(se);
            }
        }
        private static SqlCommand CreateInsertCommand(SqlConnection connection)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.OutputIntervalGroupInsert", null, null);
            cmd.Parameters.Add(SqlUtil.CreateIntParam("OutputIntervalGroupId", true));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
            // IntervalGroupName is sized at 80 characters, the same in the insert and the update
            // command.
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("IntervalGroupName", 80));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            cmd.Connection = connection;
            return cmd;
        }
        private static SqlCommand CreateUpdateCommand(SqlConnection connection)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.OutputIntervalGroupUpdate", null, null);
            cmd.Parameters.Add(SqlUtil.CreateIntParam("OutputIntervalGroupId"));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("IntervalGroupName", 80));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
            cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

            cmd.Connection = connection;
            return cmd;
        }
        private static SqlCommand CreateDeleteCommand(SqlConnection connection, int outputIntervalGroupId)
        {
            SqlCommand cmd = SqlUtil.CreateSqlCommand("dbo.OutputIntervalGroupDelete", null, null);
            cmd.Parameters.Add(SqlUtil.CreateIntParam("OutputIntervalGroupId", outputIntervalGroupId));

            cmd.Connection = connection;
            return cmd;
        }

    }
}

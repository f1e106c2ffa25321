using System;
using System.Data;
using System.Data.SqlClient;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
  /// <summary>
  /// Class for organization user project role data access
  /// </summary>
  public static class UserRoleProjectDAO
  {
    /// <summary>
    /// Populates datatables in the data set with database values
    /// </summary>
    /// <param name="connection">Database connection</param>
    /// <param name="dataSet">Data set to fill</param>
    /// <param name="projectId">project id to match</param>
    /// <param name="userId">user to match</param>
    public static void SelectListData(SqlConnection connection, UserSetupDataSet dataSet,
      int projectId, int userId)
    {
      // The list is filtered by project and user, and the rows are added to UserRoleProject.
      var cmd = Core.SqlUtil.CreateSqlCommand("dbo.UserRoleProjectListSelect");
      cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));

      var adapter = new SqlDataAdapter();
      adapter.SelectCommand = cmd;
      adapter.SelectCommand.Connection = connection;

      adapter.Fill(dataSet.UserRoleProject);
    }

    /// <summary>
    /// Updates the database with the dataset
    /// </summary>
    /// <param name="connection">database connection</param>
    /// <param name="transaction">database transaction</param>
    /// <param name="updateDataSet">typed data set containing data changes</param>
    public static void UpdateData(SqlConnection connection, SqlTransaction transaction, UserSetupDataSet updateDataSet)
    {
      // primary customer id as the customer id
      var customerId = updateDataSet.Users[0].PrimaryCustomerId;

      // The arrays are taken before the writes, because AcceptChanges detaches deleted rows and
      // changes the state of added ones.
      var deletedRows = (UserSetupDataSet.UserRoleProjectRow[])
       updateDataSet.UserRoleProject.Select(null, null, DataViewRowState.Deleted);

      var addedRows = (UserSetupDataSet.UserRoleProjectRow[])
        updateDataSet.UserRoleProject.Select(null, null, DataViewRowState.Added);

      try
      {
        // Unlike UserRoleDAO, the delete does not get a customer id, and the procedure has no such
        // parameter.
        DeleteUserRoles(connection, transaction, deletedRows);
        // Deletes run first, so re-adding a role for the same project in one save does not hit an
        // existing row.
        AddUserRoles(connection, transaction, customerId, addedRows);

        // Rows are accepted only once every delete and insert has succeeded, so a failure leaves
        // all of them pending for a retry.
        foreach (var deletedRow in deletedRows)
          deletedRow.AcceptChanges();
        foreach (var addedRow in addedRows)
          addedRow.AcceptChanges();
      }
      catch (SqlException ex)
      {
        // A failure in either step is passed on through HandleSqlException; commit and rollback
        // are the caller's.
        Core.SqlUtil.HandleSqlException(ex);
      }
    }

    /// <summary>
    /// Persists any new user role instance to the database
    /// </summary>
    /// <param name="connection">database connection</param>
    /// <param name="transaction">transaction</param>
    /// <param name="customerId">the customer the user belongs to</param>
    /// <param name="addedRows">added rows</param>
    private static void AddUserRoles(SqlConnection connection, SqlTransaction transaction, int customerId,
      UserSetupDataSet.UserRoleProjectRow[] addedRows)
    {
      var cmd = CreateInsertCommand(connection);
      // The transaction is set here, not in CreateInsertCommand, so the command must not execute
      // before this line.
      cmd.Transaction = transaction;

      foreach (var addedRow in addedRows)
      {
        cmd.Parameters["@UserId"].Value = (int)addedRow["UserId"];
        cmd.Parameters["@CustomerId"].Value = customerId;
        cmd.Parameters["@RoleId"].Value = (int)addedRow["RoleId"];
        cmd.Parameters["@ProjectId"].Value = (int)addedRow["ProjectId"];
        cmd.Parameters["@LastUpdateUserId"].Value = (int)addedRow["LastUpdateUserId"];
        // LastUpdateDate is input and output; today's date goes in and the stored value is read
        // back after the call.
        cmd.Parameters["@LastUpdateDate"].Value = DateTime.Today;

        cmd.ExecuteNonQuery();

        // update row version after executing our command
        addedRow.LastUpdateDate = (DateTime) cmd.Parameters["@LastUpdateDate"].Value;

        // The row is accepted by UpdateData once all writes have succeeded.
      }
    }

    /// <summary>
    /// deletes instances of "UserRole" relationships 
    /// </summary>
    /// <param name="connection">database connection</param>
    /// <param name="transaction">database transaction</param>
    /// <param name="deletedRows">deleted rows</param>
    private static void DeleteUserRoles(SqlConnection connection, SqlTransaction transaction, UserSetupDataSet.UserRoleProjectRow[] deletedRows)
    {
      var cmd = CreateDeleteCommand(connection);
      // The transaction must be attached before executing, as the connection is shared with the
      // caller's transaction.
      cmd.Transaction = transaction;

      foreach (var userRole in deletedRows)
      {
        // Deleted rows expose only Original values; reading Current would throw.
        var userId = (int) userRole["UserId", DataRowVersion.Original];
        var updateUserId = (int) userRole["LastUpdateUserId", DataRowVersion.Original];
        var roleId = (int) userRole["RoleId", DataRowVersion.Original];
        var projectId = (int) userRole["ProjectId", DataRowVersion.Original];

        cmd.Parameters["@UserId"].Value = userId;
        cmd.Parameters["@LastUpdateUserId"].Value = updateUserId;
        cmd.Parameters["@RoleId"].Value = roleId;
        cmd.Parameters["@ProjectId"].Value = projectId;

        // possible error (violation of foreign key constraint or other
        // error) when delete not successful passed to exception handler
        cmd.ExecuteNonQuery();

        // The row is accepted by UpdateData once all writes have succeeded; accepting a deleted
        // row takes it out of the table.
      }
    }

    /// <summary>
    /// Generates insert statement with parameters and default Null values to perform inserts.
    /// </summary>
    /// <param name="connection">the sql connection for the query</param>
    /// <returns>insert sql command set up to perform adding capabilites</returns>
    private static SqlCommand CreateInsertCommand(SqlConnection connection)
    {
      var cmd = Core.SqlUtil.CreateSqlCommand("dbo.UserRoleProjectInsert");
      cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
      // Only LastUpdateDate is marked true, which makes it an output parameter.
      cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

      cmd.Connection = connection;

      return cmd;
    }

    /// <summary>
    /// Generates delete statement with parameters to perform deletes.
    /// </summary>
    /// <param name="connection">the sql connection for the query</param>
    /// <returns>delete sql command setup to perform deletes</returns>
    private static SqlCommand CreateDeleteCommand(SqlConnection connection)
    {
      var cmd = Core.SqlUtil.CreateSqlCommand("dbo.UserRoleProjectDelete");
      cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));

      cmd.Connection = connection;

      return cmd;
    }
  }
}

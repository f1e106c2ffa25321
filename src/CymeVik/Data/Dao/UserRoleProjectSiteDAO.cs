using System;
using System.Data;
using System.Data.SqlClient;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
  /// <summary>
  /// Class for organization user project site role data access
  /// </summary>
  public static class UserRoleProjectSiteDAO
  {
    /// <summary>
    /// Populates datatables in the data set with database values
    /// </summary>
    /// <param name="connection">Database connection</param>
    /// <param name="dataSet">Data set to fill</param>
    /// <param name="projectId">project to match</param>
    /// <param name="userId">user to match</param>
    public static void SelectListData(SqlConnection connection, UserSetupDataSet dataSet,
      int projectId, int userId)
    {
      var cmd = Core.SqlUtil.CreateSqlCommand("dbo.UserRoleProjectSiteListSelect");
      cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));

      var adapter = new SqlDataAdapter();
      adapter.SelectCommand = cmd;
      adapter.SelectCommand.Connection = connection;

      // The rows are appended to UserRoleProjectSite, filtered by project and user.
      adapter.Fill(dataSet.UserRoleProjectSite);
    }

    /// <summary>
    /// Updates the database with the dataset
    /// </summary>
    /// <param name="connection">database connection</param>
    /// <param name="transaction">transaction</param>
    /// <param name="updateDataSet">typed data set containing data changes</param>
    public static void UpdateData(SqlConnection connection, SqlTransaction transaction, UserSetupDataSet updateDataSet)
    {
      // primary customer id as the customer id
      var customerId = updateDataSet.Users[0].PrimaryCustomerId;

      // The deleted and added rows are gathered before any write, because AcceptChanges changes
      // their state.
      var deletedRows = (UserSetupDataSet.UserRoleProjectSiteRow[])
        updateDataSet.UserRoleProjectSite.Select(null, null, DataViewRowState.Deleted);

      var addedRows =
        (UserSetupDataSet.UserRoleProjectSiteRow[])
        updateDataSet.UserRoleProjectSite.Select(null, null, DataViewRowState.Added);

      // Deletes come before inserts so a site role removed and re-added in one save does not
      // collide.
      try
      {
        DeleteUserRoles(connection, transaction, deletedRows);
        // Inserts use the customer id from the first Users row, while deletes take no customer id.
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
        // SQL errors are routed to HandleSqlException; rolling back the transaction rests with the
        // caller.
        Core.SqlUtil.HandleSqlException(ex);
      }
    }

    /// <summary>
    /// Persists any new user role instance to the database
    /// </summary>
    /// <param name="connection">database connection</param>
    /// <param name="transaction">transaction</param>
    /// <param name="customerId">the customer the users belongs to</param>
    /// <param name="addedRows">added rows</param>
    private static void AddUserRoles(SqlConnection connection, SqlTransaction transaction, int customerId,
      UserSetupDataSet.UserRoleProjectSiteRow[] addedRows)
    {
      var cmd = CreateInsertCommand(connection, transaction);

      foreach (var addedRow in addedRows)
      {
        cmd.Parameters["@UserId"].Value = (int)addedRow["UserId"];
        cmd.Parameters["@CustomerId"].Value = customerId;
        cmd.Parameters["@RoleId"].Value = (int)addedRow["RoleId"];
        cmd.Parameters["@ProjectId"].Value = (int)addedRow["ProjectId"];
        // Every added row needs a non-null SiteId, because the int cast fails on DBNull.
        cmd.Parameters["@SiteId"].Value = (int)addedRow["SiteId"];
        cmd.Parameters["@LastUpdateUserId"].Value = (int)addedRow["LastUpdateUserId"];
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
    /// <param name="transaction">transaction</param>
    /// <param name="deletedRows">deleted rows</param>
    private static void DeleteUserRoles(SqlConnection connection, SqlTransaction transaction, UserSetupDataSet.UserRoleProjectSiteRow[] deletedRows)
    {
      var cmd = CreateDeleteCommand(connection, transaction);
      
      foreach (var userRole in deletedRows)
      {
        // Original values are required, because a deleted row has no Current version.
        var userId = (int) userRole["UserId", DataRowVersion.Original];
        var updateUserId = (int) userRole["LastUpdateUserId", DataRowVersion.Original];
        var roleId = (int) userRole["RoleId", DataRowVersion.Original];
        var projectId = (int) userRole["ProjectId", DataRowVersion.Original];
        var siteId = (int) userRole["SiteId", DataRowVersion.Original];

        cmd.Parameters["@UserId"].Value = userId;
        cmd.Parameters["@LastUpdateUserId"].Value = updateUserId;
        cmd.Parameters["@RoleId"].Value = roleId;
        cmd.Parameters["@ProjectId"].Value = projectId;
        cmd.Parameters["@SiteId"].Value = siteId;

        // possible error (violation of foreign key constraint or other
        // error) when delete not successful passed to exception handler
        cmd.ExecuteNonQuery();

        // The row is accepted by UpdateData once all writes have succeeded; AcceptChanges on a
        // deleted row removes it from the table, which is why the array was taken first.
      }
    }

    /// <summary>
    /// Generates insert statement with parameters and default Null values to perform inserts.
    /// </summary>
    /// <param name="connection">the sql connection for the query</param>
    /// <param name="transaction">Performs any updates in the specified transaction.</param>
    /// <returns>insert sql command set up to perform adding capabilites</returns>
    private static SqlCommand CreateInsertCommand(SqlConnection connection, SqlTransaction transaction)
    {
      var cmd = Core.SqlUtil.CreateSqlCommand("dbo.UserRoleProjectSiteInsert");
      cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("SiteId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
      // LastUpdateDate is the only output parameter here, marked by the true flag.
      cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

      cmd.Connection = connection;
      cmd.Transaction = transaction;

      return cmd;
    }

    /// <summary>
    /// Generates delete statement with parameters to perform deletes.
    /// </summary>
    /// <param name="connection">the sql connection for the query</param>
    /// <param name="transaction">transaction</param>
    /// <returns>delete sql command setup to perform deletes</returns>
    private static SqlCommand CreateDeleteCommand(SqlConnection connection, SqlTransaction transaction)
    {
      var cmd = Core.SqlUtil.CreateSqlCommand("dbo.UserRoleProjectSiteDelete");
      cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("SiteId", false));

      cmd.Connection = connection;
      cmd.Transaction = transaction;

      return cmd;
    }
  }
}

using System;
using System.Data;
using System.Data.SqlClient;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

namespace CymeVik.Data.Dao
{
  /// <summary>
  /// Class for user role data access
  /// </summary>
  public static class UserRoleDAO
  {
    /// <summary>
    /// Populates datatables in the data set with database values
    /// </summary>
    /// <param name="connection">Database connection</param>
    /// <param name="dataSet">Data set to fill</param>
    /// <param name="userId">user id to match</param>
    /// <param name="customerId">user primary customer id</param>
    public static void SelectData(SqlConnection connection, UserSetupDataSet dataSet, int userId, int customerId)
    {
      // The command is given the caller's connection but no transaction.
      var cmd = Core.SqlUtil.CreateSqlCommand("dbo.UserRoleSelect");
      cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId, false));

      var adapter = new SqlDataAdapter();
      adapter.SelectCommand = cmd;
      adapter.SelectCommand.Connection = connection;

      // The rows are appended to whatever the UserRole table already holds.
      adapter.Fill(dataSet.UserRole);
    }

    /// <summary>
    /// Populates datatables in the data set with database values
    /// </summary>
    /// <param name="connection">database connection</param>
    /// <param name="dataSet">data set to fill</param>
    public static void SelectAllRoles(SqlConnection connection, UserSetupDataSet dataSet)
    {
      // The list of roles is loaded into AllRoles with no filter.
      var cmd = Core.SqlUtil.CreateSqlCommand("dbo.RoleListSelect");

      var adapter = new SqlDataAdapter();
      adapter.SelectCommand = cmd;
      adapter.SelectCommand.Connection = connection;

      adapter.Fill(dataSet.AllRoles);
    }

    /// <summary>
    /// Updates the database with the dataset
    /// </summary>
    /// <param name="connection">database connection</param>
    /// <param name="transaction">Performs any updates in the specified transaction.</param>
    /// <param name="updateDataSet">typed data set containing data changes</param>
    public static void UpdateData(SqlConnection connection, SqlTransaction transaction, UserSetupDataSet updateDataSet)
    {

      // primary customer id as the customer id
      var customerId = updateDataSet.Users[0].PrimaryCustomerId;

      // Both arrays are taken before any write, because AcceptChanges removes deleted rows and
      // resets added ones.
      var deletedRows = (UserSetupDataSet.UserRoleRow[]) updateDataSet.UserRole.Select(null, null, DataViewRowState.Deleted);
      var addedRows = (UserSetupDataSet.UserRoleRow[]) updateDataSet.UserRole.Select(null, null, DataViewRowState.Added);

      // Deletes run before inserts so a role removed and added again is not a duplicate when the
      // insert runs.
      try
      {
        // The customer id comes from the first Users row, so Users must hold at least one row
        // here.
        DeleteUserRoles(connection, transaction, customerId, deletedRows);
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
        // Any SQL error in either step goes to HandleSqlException; whether the transaction rolls
        // back is left to the caller.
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
      UserSetupDataSet.UserRoleRow[] addedRows)
    {
      var cmd = CreateInsertCommand(connection, transaction);

      foreach (var userRole in addedRows)
      {
        // The Current values are read, which added rows hold, and casting to int throws if a
        // column is DBNull.
        cmd.Parameters["@UserId"].Value = (int)userRole["UserId"];
        cmd.Parameters["@CustomerId"].Value = customerId;
        cmd.Parameters["@RoleId"].Value = (int)userRole["RoleId"];
        cmd.Parameters["@LastUpdateUserId"].Value = (int)userRole["LastUpdateUserId"];
        // LastUpdateDate is an output parameter, seeded with today's date before the call.
        cmd.Parameters["@LastUpdateDate"].Value = DateTime.Today;

        cmd.ExecuteNonQuery();

        // update row version after executing our command
        userRole.LastUpdateDate = (DateTime) cmd.Parameters["@LastUpdateDate"].Value;

        // The row is accepted by UpdateData once all writes have succeeded.
      }
    }

    /// <summary>
    /// deletes instances of "UserRole" relationships 
    /// </summary>
    /// <param name="connection">database connection</param>
    /// <param name="transaction">transaction</param>
    /// <param name="customerId">the customer the user belongs to</param>
    /// <param name="deletedRows">deleted row</param>
    private static void DeleteUserRoles(SqlConnection connection, SqlTransaction transaction, int customerId, UserSetupDataSet.UserRoleRow[] deletedRows)
    {
      var cmd = CreateDeleteCommand(connection, transaction);

      foreach (var userRole in deletedRows)
      {
        // A deleted row has no Current version, so Original values must be read; the default
        // version would throw.
        var userId = (int) userRole["UserId", DataRowVersion.Original];
        var updateUserId = (int) userRole["LastUpdateUserId", DataRowVersion.Original];
        var roleId = (int) userRole["RoleId", DataRowVersion.Original];

        cmd.Parameters["@UserId"].Value = userId;
        cmd.Parameters["@LastUpdateUserId"].Value = updateUserId;
        cmd.Parameters["@CustomerId"].Value = customerId;
        cmd.Parameters["@RoleId"].Value = roleId;
        // Both administration role ids are passed on every delete, for the procedure's own use.
        cmd.Parameters["@SystemAdministrationRoleId"].Value = UserRole.SystemAdministration.RoleId;
        cmd.Parameters["@UserAdministrationRoleId"].Value = UserRole.UserAdministration.RoleId;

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
      var cmd = Core.SqlUtil.CreateSqlCommand("dbo.UserRoleInsert");
      cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
      // The true flag makes LastUpdateDate an output parameter so the saved date can be read back.
      cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));

      cmd.Connection = connection;
      cmd.Transaction = transaction;

      return cmd;
    }

    /// <summary>
    /// Generates delete statement with parameters to perform deletes.
    /// </summary>
    /// <param name="connection">the sql connection for the query</param>
    /// <param name="transaction">Performs any updates in the specified transaction.</param>
    /// <returns>delete sql command setup to perform deletes</returns>
    private static SqlCommand CreateDeleteCommand(SqlConnection connection, SqlTransaction transaction)
    {
      var cmd = Core.SqlUtil.CreateSqlCommand("dbo.UserRoleDelete");
      cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("SystemAdministrationRoleId", false));
      cmd.Parameters.Add(SqlUtil.CreateIntParam("UserAdministrationRoleId", false));

      cmd.Connection = connection;
      cmd.Transaction = transaction;

      return cmd;
    }
  }
}

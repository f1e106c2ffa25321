/*
 * Reads and writes the link between a project and its sites through stored procedures. The
 * single-value lookups (maximum enrollment and enrolled count) run a scalar command inside a
 * SqlContext built from the caller's context. The summary and list reads fill either a list of
 * ProjectSiteSummary objects or typed data tables. UpdateData writes the pending changes of a
 * SiteTableDataTable back on a connection and transaction supplied by the caller. It uses commands
 * built once by the private Create*Command helpers and reused for every row. Insert and update
 * share one parameter layout from AddParametersToCommand, and both read LastUpdateDate back into
 * the row.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

#endregion Using Directives

namespace CymeVik.Data.Dao
{
    /// <summary>
    /// This class contains project site data access methods.
    /// </summary>
    public static class ProjectSiteDAO
    {
        //---------------------------------------------------------------------
        //--  GetMaxEnrollment
        //---------------------------------------------------------------------
        /// <summary>
        /// This method selects a maximum enrollment of a specified project and site.
        /// </summary>
        /// <param name="projectId">Project ID</param>
        /// <param name="siteId">Site ID</param>
        /// <param name="context">SQL context.  An instance of the SqlContext</param>
        /// <returns>Maximum enrollment for the specified project and site</returns>
        public static int? GetMaxEnrollment(int projectId, int siteId, SqlContext context)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSiteMaxEnrollmentSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SiteId", siteId));

            // The command is initialized through this wrapper before ExecuteScalar runs. The
            // wrapper is disposed on return, and also when the query throws.
            using (SqlContext _context = new SqlContext(context))
            {
                _context.InitializeCommand(command);
                object value = command.ExecuteScalar();

                // A database NULL means no maximum enrollment is stored, so it becomes null. If no
                // row comes back, ExecuteScalar yields null, and unboxing that to int? also gives
                // null. Any other value must be a boxed int, or the cast throws.
                return value == DBNull.Value ? null : (int?)value;
            }
        }

        /// <summary>
        /// This method gets the number of subjects that are enrolled, including dis contined (INITIAL entry).
        /// </summary>
        /// <param name="projectId">Project ID</param>
        /// <param name="siteId">Site ID</param>
        /// <param name="sqlContext">SQL context to be used.</param>
        /// <returns>Returns the number of subjects enrolled.</returns>
        public static int GetNumberOfSubjectsEnrolled(int projectId, int siteId, SqlContext sqlContext)
        {
            SqlCommand sqlCommand = SqlUtil.CreateSqlCommand("dbo.ProjectSiteNumberOfSubjectsEnrolledSelect");
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            sqlCommand.Parameters.Add(SqlUtil.CreateIntParam("SiteId", siteId));

            using (SqlContext context = new SqlContext(sqlContext))
            {
                context.InitializeCommand(sqlCommand);
                // The direct cast assumes the procedure returns one non-null integer. A DBNull or
                // an empty result makes the cast throw instead of returning 0.
                return (int)sqlCommand.ExecuteScalar();
            }
        }

        //---------------------------------------------------------------------
        //--  GetProjectSiteSummary
        //---------------------------------------------------------------------
        /// <summary>
        /// This method selects Project site summary information.
        /// </summary>
        /// <param name="userId">User ID</param>
        /// <param name="projectId">Project ID</param>
        /// <returns>Project site summary information list</returns>
        public static List<ProjectSiteSummary> GetProjectSiteSummary(int userId, int projectId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSiteSummarySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            // Role ids and data-completion status ids are sent as parameters, so the procedure
            // receives the values currently defined by UserRole and DataCompletionStatus in code.
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectManagementRoleId", UserRole.ProjectManagement.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectManagementRoleId", UserRole.SubjectManagement.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectManagementReaderRoleId", UserRole.SubjectManagementReader.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("InCompleteDataCompletionStatusId", (int)DataCompletionStatus.Incomplete));
            command.Parameters.Add(SqlUtil.CreateIntParam("UnknownDataCompletionStatusId", (int)DataCompletionStatus.Unknown));

            List<ProjectSiteSummary> list = new List<ProjectSiteSummary>();

            // This query opens its own connection from the factory instead of using a SqlContext,
            // so it does not take part in a caller's transaction. The using block closes the
            // connection after the reader is finished.
            using (SqlConnection connection = SqlConnectionFactory.Instance.Connection)
            {
                command.Connection = connection;
                connection.Open();

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // Each returned row produces one summary object. An empty result yields an
                    // empty list, never null.
                    while (reader.Read())
                    {
                        ProjectSiteSummary siteSummary = new ProjectSiteSummary();
                        // ProjectId is copied from the argument rather than read from the reader,
                        // so every summary carries the requested project id.
                        siteSummary.ProjectId = projectId;
                        siteSummary.SiteId = SqlUtil.ReadIntValue(reader, "SiteId");
                        siteSummary.SiteName = SqlUtil.ReadStringValue(reader, "SiteName", true);
                        siteSummary.ForAnonymousDataEntry = SqlUtil.ReadBit(reader, "ForAnonymousDataEntry");
                        // MaxEnrollment is read as nullable, like the result of GetMaxEnrollment,
                        // so a site with no stored maximum keeps null instead of 0.
                        siteSummary.MaxEnrollment = SqlUtil.ReadNullableIntValue(reader, "MaxEnrollment");
                        siteSummary.Screened = SqlUtil.ReadIntValue(reader, "Screened");
                        siteSummary.Enrolled = SqlUtil.ReadIntValue(reader, "Enrolled");
                        siteSummary.Unknown = SqlUtil.ReadIntValue(reader, "Unknown");
                        siteSummary.Incomplete = SqlUtil.ReadIntValue(reader, "Incomplete");
                        siteSummary.Complete = SqlUtil.ReadIntValue(reader, "Complete");
                        list.Add(siteSummary);
                    }
                }
            }

            return list;
        }

        //---------------------------------------------------------------------
        //--  SelectProjectSites
        //---------------------------------------------------------------------
        /// <summary>
        /// This method selects a list of project sites.
        /// </summary>
        /// <param name="projectId">Project ID</param>
        /// <returns>Project site data table</returns>
        public static ProjectSiteDataSet.ProjectSiteDataTable SelectProjectSites(int projectId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSiteListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

            // The adapter is used only for Fill. No insert, update or delete commands are set on
            // it.
            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = command;

            ProjectSiteDataSet.ProjectSiteDataTable data = new ProjectSiteDataSet.ProjectSiteDataTable();

            using (SqlContext context = new SqlContext())
            {
                context.InitializeCommand(adapter.SelectCommand);
                // Fill adds one row per result row to the typed table, matching result columns to
                // table columns by name.
                adapter.Fill(data);
            }

            return data;
        }

        //---------------------------------------------------------------------
        //--  SelectSiteList
        //---------------------------------------------------------------------
        /// <summary>
        /// This method selects site list.
        /// </summary>
        /// <param name="connection">SQL connection</param>
        /// <param name="projectId">Project ID</param>
        /// <returns>Site list, as a site table data table</returns>
        public static SiteDataSet.SiteTableDataTable SelectSiteList(SqlConnection connection, int projectId)
        {
            // Runs the same procedure as SelectProjectSites but fills a SiteTableDataTable, which
            // is the table type UpdateData later writes back.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSiteListSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));

            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = command;
            // The caller owns the connection. Fill opens it if it is closed and closes it again
            // afterwards, and leaves an already open connection open.
            adapter.SelectCommand.Connection = connection;

            SiteDataSet.SiteTableDataTable data = new SiteDataSet.SiteTableDataTable();

            adapter.Fill(data);

            return data;
        }

        //---------------------------------------------------------------------
        //--  UpdateData
        //---------------------------------------------------------------------
        /// <summary>
        /// This method edits project site table.
        /// </summary>
        /// <param name="connection">SQL connection</param>
        /// <param name="transaction">SQL transaction</param>
        /// <param name="projectId">Project ID</param>
        /// <param name="data">Site table data table with data to edit the table</param>
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "Attribute exist in runtime")]
        public static void UpdateData(SqlConnection connection, SqlTransaction transaction, int projectId, SiteDataSet.SiteTableDataTable data)
        {
            // All three commands are built once before the loops and reused for every row; only
            // parameter values change per row. They are bound to the caller's connection and
            // transaction, so this method never opens, commits or rolls back anything itself.
            SqlCommand insertCommand = CreateInsertCommand(connection, transaction);
            SqlCommand updateCommand = CreateUpdateCommand(connection, transaction);
            SqlCommand deleteCommand = CreateDeleteCommand(connection, transaction);

            try
            {
                // Deletes run first, then inserts, then modifications. Select with an empty filter
                // and sort returns every row in the given state as an array. The loop walks that
                // array, which matters because AcceptChanges on a deleted row removes it from the
                // table while the loop is still running.
                foreach (DataRow row in data.Select("", "", DataViewRowState.Deleted))
                {
                    SiteDataSet.SiteTableRow sitetableRow = (SiteDataSet.SiteTableRow)row;
                    // The current values of a deleted row cannot be read, so the key is taken from
                    // the Original version.
                    object siteId = sitetableRow["SiteId", DataRowVersion.Original];

                    deleteCommand.Parameters["@ProjectId"].Value = projectId;
                    deleteCommand.Parameters["@SiteId"].Value = siteId;
                    deleteCommand.ExecuteNonQuery();
                    // Accepting a deleted row detaches it from the table, so calling UpdateData
                    // again on the same table does not resend this delete.
                    sitetableRow.AcceptChanges();
                }

                foreach (SiteDataSet.SiteTableRow sitetableRow in data.Select("", "", DataViewRowState.Added))
                {
                    // Debug.Assert is compiled only into debug builds. Release builds send
                    // whatever ForAnonymousDataEntry holds.
                    Debug.Assert(sitetableRow.ForAnonymousDataEntry == false, "Should be false only for entry.");

                    insertCommand.Parameters["@ProjectId"].Value = projectId;
                    insertCommand.Parameters["@SiteId"].Value = sitetableRow.SiteId;
                    insertCommand.Parameters["@ForAnonymousDataEntry"].Value = sitetableRow.ForAnonymousDataEntry;
                    // A null MaxEnrollment column is sent as DBNull, so an unset limit stays NULL
                    // in the database rather than becoming 0.
                    insertCommand.Parameters["@MaxEnrollment"].Value = (sitetableRow.IsMaxEnrollmentNull()) ? DBNull.Value : (object)sitetableRow.MaxEnrollment;
                    insertCommand.Parameters["@LastUpdateUserId"].Value = sitetableRow.LastUpdateUserId;
                    // LastUpdateDate is sent as NULL on insert. The value the procedure sets is
                    // read back from the output parameter into the row.
                    insertCommand.Parameters["@LastUpdateDate"].Value = DBNull.Value;
                    insertCommand.ExecuteNonQuery();
                    sitetableRow.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(insertCommand, "LastUpdateDate");
                    // AcceptChanges marks the row unchanged, with the returned LastUpdateDate as
                    // its baseline, so the table no longer reports it as pending.
                    sitetableRow.AcceptChanges();
                }

                // ModifiedCurrent picks rows with edited values in their current version. Rows
                // inserted above are already unchanged and are not picked again.
                foreach (SiteDataSet.SiteTableRow sitetableRow in data.Select("", "", DataViewRowState.ModifiedCurrent))
                {
                    Debug.Assert(sitetableRow.ForAnonymousDataEntry == false, "Should be false only for entry.");

                    updateCommand.Parameters["@ProjectId"].Value = projectId;
                    updateCommand.Parameters["@SiteId"].Value = sitetableRow.SiteId;
                    updateCommand.Parameters["@ForAnonymousDataEntry"].Value = sitetableRow.ForAnonymousDataEntry;
                    updateCommand.Parameters["@MaxEnrollment"].Value = (sitetableRow.IsMaxEnrollmentNull()) ? DBNull.Value : (object)sitetableRow.MaxEnrollment;
                    updateCommand.Parameters["@LastUpdateUserId"].Value = sitetableRow.LastUpdateUserId;
                    // Unlike the insert, the row's existing LastUpdateDate is sent here. The row's
                    // value is then replaced with the one the procedure returns.
                    updateCommand.Parameters["@LastUpdateDate"].Value = sitetableRow.LastUpdateDate;
                    updateCommand.ExecuteNonQuery();
                    sitetableRow.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(updateCommand, "LastUpdateDate");
                    sitetableRow.AcceptChanges();
                }
            }
            catch (SqlException e)
            {
                // Only SqlException is passed to HandleSqlException; other exceptions propagate
                // unchanged. Rows processed before the failure stay accepted in the table.
                SqlUtil.HandleSqlException(e);
            }
        }

        //---------------------------------------------------------------------
        //--  CreateInsertCommand
        //---------------------------------------------------------------------
        /// <summary>
        /// This method creates an instance of SQL command for inserting data.
        /// </summary>
        /// <param name="connection">SQL connection</param>
        /// <param name="transaction">SQL transaction</param>
        /// <returns>An instance of SQL command for inserting data</returns>
        private static SqlCommand CreateInsertCommand(SqlConnection connection, SqlTransaction transaction)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSiteInsert");
            // Insert and update share the parameter layout from AddParametersToCommand, so both
            // procedures are given the same six parameters.
            AddParametersToCommand(command);
            command.Connection = connection;
            command.Transaction = transaction;
            return command;
        }

        //---------------------------------------------------------------------
        //--  CreateUpdateCommand
        //---------------------------------------------------------------------
        /// <summary>
        /// This method creates an instance of SQL command for updating data.
        /// </summary>
        /// <param name="connection">SQL connection</param>
        /// <param name="transaction">SQL transaction</param>
        /// <returns>An instance of SQL command for updating data</returns>
        private static SqlCommand CreateUpdateCommand(SqlConnection connection, SqlTransaction transaction)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSiteUpdate");
            AddParametersToCommand(command);
            command.Connection = connection;
            command.Transaction = transaction;
            return command;
        }

        //---------------------------------------------------------------------
        //--  AddParametersToCommand
        //---------------------------------------------------------------------
        /// <summary>
        /// This method adds parameters to SQL command.
        /// </summary>
        /// <param name="command">SQL command to add parameters to</param>
        private static void AddParametersToCommand(SqlCommand command)
        {
            // UpdateData looks these parameters up by names with an @ prefix, so the names created
            // here must stay in step with those lookups. No values are set here; they are assigned
            // per row.
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("SiteId"));
            command.Parameters.Add(SqlUtil.CreateBitParam("ForAnonymousDataEntry"));
            command.Parameters.Add(SqlUtil.CreateIntParam("MaxEnrollment"));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
            // UpdateData reads LastUpdateDate back after every insert and update through
            // GetDateTimeFromOutputParameter, so this parameter must return a value from both
            // procedures.
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
        }

        //---------------------------------------------------------------------
        //--  CreateDeleteCommand
        //---------------------------------------------------------------------
        /// <summary>
        /// This method creates an instance of SQL command for deleting data.
        /// </summary>
        /// <param name="connection">SQL connection</param>
        /// <param name="transaction">SQL transaction</param>
        /// <returns>An instance of SQL command for deleting data</returns>
        private static SqlCommand CreateDeleteCommand(SqlConnection connection, SqlTransaction transaction)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSiteDelete");
            // Deletion needs only the ProjectId and SiteId pair, so this command does not use
            // AddParametersToCommand.
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("SiteId"));
            command.Connection = connection;
            command.Transaction = transaction;
            return command;
        }
    }
}

#region Using Directives

using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics.CodeAnalysis;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;

#endregion Using Directives

namespace CymeVik.Data.Dao
{
    /// <summary>
    /// This class contains project subject data access methods.
    /// </summary>
    public static class ProjectSubjectDAO
    {
        //---------------------------------------------------------------------
        //--  SelectData
        //---------------------------------------------------------------------
        /// <summary>
        /// This method selects project subject data
        /// </summary>
        /// <param name="context">SQL context</param>
        /// <param name="projectId">Project ID</param>
        /// <param name="subjectId">Subject ID</param>
        /// <param name="includeAggregateCompletionStatus">If true, aggregate completion status is included, otherwise not</param>
        /// <returns>Selected data in a project subject DataSet</returns>
        public static ProjectSubjectDataSet SelectData(SqlContext context, int projectId, int subjectId, bool includeAggregateCompletionStatus)
        {
            // The caller's context must already exist and is not disposed here, so the caller
            // decides the connection and transaction lifetime.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            command.Parameters.Add(SqlUtil.CreateBitParam("IncludeAggregateCompletionStatus", includeAggregateCompletionStatus));
            context.InitializeCommand(command);

            SqlDataAdapter adapter = new SqlDataAdapter();
            adapter.SelectCommand = command;

            ProjectSubjectDataSet data = new ProjectSubjectDataSet();
            // Only the ProjectSubject table is filled; an unknown project and subject pair gives
            // an empty table, not null.
            adapter.Fill(data.ProjectSubject);
            return data;
        }

        /// <summary>
        /// Returns the ReferenceId of the subject associated with the ProjectSpecificId and ProjectId
        /// </summary>
        /// <param name="projectId">project Id</param>
        /// <param name="projectSpecificId">projectSpecificId</param>
        /// <returns>the ReferenceId of the requested subject</returns>
        public static string GetReferenceIdFromProjectSpecificId(int projectId, string projectSpecificId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectGetReferenceIdFromProjectSpecificId");

            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            // The 80-character length matches the ProjectSpecificId parameter used by the insert
            // and update commands.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ProjectSpecificId", 80, projectSpecificId));

            using (SqlContext context = new SqlContext())
            {
                context.InitializeCommand(command);
                // Casting null gives a null string when no subject matches, but a DBNull result
                // would make the cast throw.
                return (string)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// This method selects a site id of a specified project and subject.
        /// </summary>
        /// <param name="projectId">Project ID</param>
        /// <param name="subjectId">Subject ID</param>
        /// <param name="sqlContext">SQL context (OPTIONAL)</param>
        /// <returns>Site id of the specified project and subject</returns>
        public static int? GetSiteIdFromProjectSubject(int projectId, int subjectId, SqlContext sqlContext = null)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectSiteIdSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));

            using (SqlContext context = new SqlContext(sqlContext))
            {
                context.InitializeCommand(command);
                // A missing row gives null; the cast to nullable int throws if the procedure
                // returns a DBNull value.
                return (int?)command.ExecuteScalar();
            }
        }

        //---------------------------------------------------------------------
        //--  DoesProjectSpecificIdExist
        //---------------------------------------------------------------------
        /// <summary>
        /// This method tries to locate a specified project specific ID to see if it already exists for a project.
        /// </summary>
        /// <param name="context">SQL context</param>
        /// <param name="projectId">Project ID</param>
        /// <param name="projectSpecificId">Project specific ID</param>
        /// <returns>True if project specific ID exists, otherwise false</returns>
        public static bool DoesProjectSpecificIdExist(SqlContext context, int projectId, string projectSpecificId)
        {
            // The procedure name says it locks, so running it inside the caller's transaction is
            // what lets the lock last until the new ID is saved.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectDoesProjectSpecificIdExistWithLocking");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ProjectSpecificId", 80, projectSpecificId));
            context.InitializeCommand(command);

            // Only a result of exactly 1 counts as existing; a null result throws on the cast.
            return ((int)command.ExecuteScalar() == 1);
        }

        //---------------------------------------------------------------------
        //--  SelectDiscontinuationDate
        //---------------------------------------------------------------------
        /// <summary>
        /// This method selects discontinuation date.
        /// </summary>
        /// <param name="context">SQL context</param>
        /// <param name="customerId">Customer ID</param>
        /// <param name="projectId">Project ID</param>
        /// <param name="subjectId">Subject ID</param>
        /// <returns>Discontinuation date</returns>
        public static DateTime? SelectDiscontinuationDate(SqlContext context, int customerId, int projectId, int subjectId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectDiscontinuationDateSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            // The date is returned through an output parameter, so ExecuteNonQuery is enough and
            // null means no discontinuation is recorded.
            command.Parameters.Add(SqlUtil.CreateNullableDateTime2Param("DiscontinuationDate", null, true));
            context.InitializeCommand(command);

            command.ExecuteNonQuery();
            return SqlUtil.GetNullableDateTimeFromOutputParameter(command, "DiscontinuationDate");
        }

        //---------------------------------------------------------------------
        //--  RemoveAllFromTestModeProject
        //---------------------------------------------------------------------
        /// <summary>
        /// This method removes all subjects from a project in Test mode (stored procedure controlled operation).
        /// </summary>
        /// <param name="userId">User ID</param>
        /// <param name="projectId">Project ID</param>
        /// <param name="resetSubjectSequence">If true, sequence of subject ID is reset to 1 for each site before deleting subjects.</param>
        /// <param name="deleteSubjectsNotInOtherProjects">If true, subjects that are not in other projects are deleted</param>
        public static void RemoveAllFromTestModeProject(int userId, int projectId, bool resetSubjectSequence, bool deleteSubjectsNotInOtherProjects)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectDeleteTestSubjects");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateBitParam("ResetSubjectSequence", resetSubjectSequence));
            command.Parameters.Add(SqlUtil.CreateBitParam("DeleteSubjectsNotInOtherProjects", deleteSubjectsNotInOtherProjects));

            // This uses its own connection with no transaction, so the delete is committed, or
            // rolled back, by the procedure alone.
            using (SqlConnection connection = SqlConnectionFactory.Instance.Connection)
            {
                command.Connection = connection;
                // Clearing a whole project can take far longer than the default 30-second command
                // timeout, so the limit is raised to 15 minutes.
                command.CommandTimeout = 15 * 60;    // 15 minutes

                try
                {
                    connection.Open();
                    command.ExecuteNonQuery();
                }
                catch (SqlException sqlException)
                {
                    SqlUtil.HandleSqlException(sqlException);
                }
                finally
                {
                    // The using block also disposes the connection; this Close runs first in the
                    // finally block, and closing twice is harmless.
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// This method removes a subject from a project.
        /// </summary>
        /// <param name="context">SQL context</param>
        /// <param name="userId">User ID</param>
        /// <param name="projectId">Project ID</param>
        /// <param name="subjectId">Subject ID</param>
        /// <param name="changeReason">Reason for change</param>
        /// <param name="importStartTime">Import start time</param>
        /// <param name="rollback">If true, rollback will be performed. Otherwise, changes are committed.</param>
        public static void RemoveFromProject(SqlContext context, int userId, int projectId, int subjectId, string changeReason,
                                             DateTime? importStartTime = null, bool rollback = false)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
            // ChangeReason is capped at 3000 characters, the same size as the reason parameters on
            // update.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ImportStartTime", importStartTime));
            // With Rollback true the procedure undoes its own changes, which lets a caller test
            // whether a removal would succeed.
            command.Parameters.Add(SqlUtil.CreateBitParam("Rollback", rollback));
            context.InitializeCommand(command);
            command.ExecuteNonQuery();
        }

        //---------------------------------------------------------------------
        //--  UpdateData
        //---------------------------------------------------------------------
        /// <summary>
        /// This method edits a project subject record.
        /// </summary>
        /// <param name="projectSubjectRow">Project subject data row to edit</param>
        /// <param name="sqlContext">SQL context to be used (Optional)</param>
        [SuppressMessage("Microsoft.Security", "CA2100:Review SQL queries for security vulnerabilities", Justification = "Attribute exist in runtime")]
        public static void UpdateData(ProjectSubjectDataSet.ProjectSubjectRow projectSubjectRow, SqlContext sqlContext = null)
        {
            // The array holds a single row, so the adapter only writes this row, and only if it is
            // Added or Modified; other states are skipped.
            DataRow[] dataRows = new DataRow[] { projectSubjectRow };
            SqlDataAdapter adapter = new SqlDataAdapter();

            using (SqlContext context = new SqlContext(sqlContext))
            {
                // No DeleteCommand is set, so a row marked Deleted makes Update throw, and that
                // exception is then handled by the context.
                adapter.InsertCommand = CreateInsertCommand(context.Connection, context.Transaction);
                adapter.UpdateCommand = CreateUpdateCommand(context.Connection, context.Transaction);

                try
                {
                    adapter.Update(dataRows);
                }
                catch (Exception exception)
                {
                    // Any exception, not only SqlException, goes to the context, which decides how
                    // to handle it for the shared transaction.
                    context.HandleException(exception);
                }
            }
        }

        /// <summary>
        /// This method created an instance of SQL command for inserting a project subject record.
        /// </summary>
        /// <param name="connection">SQL connection</param>
        /// <param name="transaction">SQL transaction</param>
        /// <returns>An instance of SQL command for inserting a project subject record</returns>
        private static SqlCommand CreateInsertCommand(SqlConnection connection, SqlTransaction transaction)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectInsert");
            // No SourceColumn is set here, so the adapter can only fill these parameters if the
            // helper maps each parameter name to the column of the same name.
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("SiteId"));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("NewSitePickListValue", 256));
            // DataCompletionStatusId is created with the flag set to true on insert only, because
            // the procedure may assign it, unlike on update.
            command.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", true));
            command.Parameters.Add(SqlUtil.CreateBitParam("AllowDoubleDataEntry"));
            command.Parameters.Add(SqlUtil.CreateIntParam("EnrollmentStatusId"));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ProjectSpecificId", 80));
            command.Parameters.Add(SqlUtil.CreateIntParam("TreatmentGroupId"));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("RandomizationId", 80));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubGroupBlockSizeHistoryId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("SequenceNumber"));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("ScreeningDate", true));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("EnrollmentDate", true));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
            command.Connection = connection;
            command.Transaction = transaction;
            return command;
        }

        /// <summary>
        /// This method created an instance of SQL command for updating a project subject record.
        /// </summary>
        /// <param name="connection">SQL connection</param>
        /// <param name="transaction">SQL transaction</param>
        /// <returns>An instance of SQL command for updating a project subject record</returns>
        private static SqlCommand CreateUpdateCommand(SqlConnection connection, SqlTransaction transaction)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectUpdate");
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("SiteId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId"));
            command.Parameters.Add(SqlUtil.CreateBitParam("AllowDoubleDataEntry"));
            command.Parameters.Add(SqlUtil.CreateIntParam("EnrollmentStatusId"));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ProjectSpecificId", 80));
            command.Parameters.Add(SqlUtil.CreateIntParam("TreatmentGroupId"));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("RandomizationId", 80));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubGroupBlockSizeHistoryId"));
            command.Parameters.Add(SqlUtil.CreateIntParam("SequenceNumber"));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ProjectSpecificIdChangeReason", 3000));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("SiteIdChangeReason", 3000));
            // Old and new site pick-list values and the change reasons appear on update only, so
            // the procedure can record why a value changed.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("OldSitePickListValue", 256));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("NewSitePickListValue", 256));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("AllowDoubleDataEntryChangeReason", 3000));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("ScreeningDate"));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ScreeningDateChangeReason", 3000));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("EnrollmentDate", true));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("EnrollmentDateChangeReason", 3000));
            command.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId"));
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", true));
            command.Connection = connection;
            command.Transaction = transaction;
            return command;
        }
    }
}

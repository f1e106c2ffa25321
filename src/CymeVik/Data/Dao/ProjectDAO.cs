/*
 * Reads and writes project data through SQL Server stored procedures. Table and list reads fill
 * typed ProjectDataSet tables or map reader rows to objects, and scalar reads come back through
 * output parameters read after ExecuteNonQuery. Some methods open and dispose their own
 * SqlContext, while others run on a caller's context, connection or transaction so that their work
 * shares the caller's transaction. The two change-date pairs work together: each update writes the
 * application server's time through UpdateChangeDate and then clears the matching change tracker's
 * cached value for that project, and GetChangeDate reads the stored date back.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using CymeVik.Business.ProjectsNS;
using CymeVik.Common.Core.Enums;
using CymeVik.Core.ChangeTrackers;
using CymeVik.Data.Core;
using CymeVik.Data.Xsd;
using ProjectValue = CymeVik.Core.Value.ProjectValue;
using ProjectValue2 = CymeVik.Core.Value.ProjectValue2;

namespace CymeVik.Data.Dao
{
    /// <summary>
    /// Data set access for projects, their subject counts and the change dates of the project
    /// subject expression and variables, through the Project stored procedures.
    /// </summary>
    public static class ProjectDAO
    {
        /// <summary>
        /// Runs on the caller's open connection with no transaction. Each call returns a new table,
        /// which is empty when the procedure yields no row.
        /// </summary>
        public static ProjectDataSet.ProjectDataTable SelectData(SqlConnection connection, int projectId, bool includeProjectStatusProperties)
        {
            // The typed Project table of a new data set supplies the schema that Fill loads rows
            // into.
            var table = new ProjectDataSet().Project;
            DataTableCommands.Fill(connection, null, "dbo.ProjectSelect", new[]
            {
                SqlUtil.CreateIntParam("ProjectId", projectId),
                SqlUtil.CreateBitParam("IncludeProjectStatusProperties", includeProjectStatusProperties, false)
            }, table);
            return table;
        }

        /// <summary>
        /// The customer's projects the user is assigned to.
        /// </summary>
        public static ProjectDataSet.ProjectDataTable SelectListData(int userId, int customerId)
        {
            var table = new ProjectDataSet().Project;
            // The context is disposed once Fill returns, but the filled table stays usable because
            // a DataTable holds its rows apart from the connection.
            using (var context = new SqlContext())
            {
                DataTableCommands.Fill(context.Connection, null, "dbo.ProjectListSelect", new[]
                {
                    SqlUtil.CreateIntParam("UserId", userId),
                    SqlUtil.CreateIntParam("CustomerId", customerId)
                }, table);
            }
            return table;
        }

        /// <summary>
        /// Parameters are ordered customer then user, the reverse of SelectListData, so positional
        /// callers must not swap them.
        /// </summary>
        public static ProjectDataSet.ProjectDataTable SelectProjectsWithCopyableVariableGroups(int customerId, int userId)
        {
            var table = new ProjectDataSet().Project;
            using (var context = new SqlContext())
            {
                DataTableCommands.Fill(context.Connection, null, "dbo.ProjectWithCopyableVariableGroupsListSelect", new[]
                {
                    SqlUtil.CreateIntParam("CustomerId", customerId),
                    SqlUtil.CreateIntParam("UserId", userId)
                }, table);
            }
            return table;
        }

        /// <summary>
        /// The project's role and site combinations that no user holds yet.
        /// </summary>
        public static UserRoleProjectSiteDataSet.UserRoleProjectSiteDataTable SelectRoleSitesWithoutUser(int projectId)
        {
            var table = new UserRoleProjectSiteDataSet().UserRoleProjectSite;
            using (var context = new SqlContext())
            {
                DataTableCommands.Fill(context.Connection, null, "dbo.UserRoleProjectSiteWithoutUserListSelect", new[] { SqlUtil.CreateIntParam("ProjectId", projectId) }, table);
            }
            return table;
        }

        /// <summary>
        /// Stamps the changed rows with the updating user, then writes them.
        /// </summary>
        public static void UpdateData(int userId, SqlConnection connection, SqlTransaction transaction, ProjectDataSet.ProjectDataTable table)
        {
            // Only added and modified rows are stamped, because a deleted row's fields cannot be
            // written. The stamp must be set before Update so that the written rows carry it.
            foreach (ProjectDataSet.ProjectRow row in table)
            {
                if (row.RowState == System.Data.DataRowState.Added || row.RowState == System.Data.DataRowState.Modified)
                {
                    row.LastUpdateUserId = userId;
                }
            }
            // Update runs inside the caller's transaction, so committing or rolling back stays
            // with the caller.
            DataTableCommands.Update(connection, transaction, table);
        }

        /// <summary>
        /// Deletes the project in a transaction of its own. The bit parameter tells the procedure
        /// whether to also remove subjects that belong to no other project.
        /// </summary>
        public static void Delete(int projectId, bool deleteSubjectsNotInOtherProjects)
        {
            SqlContext.ExecuteTransaction(context =>
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectDelete", context);
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                command.Parameters.Add(SqlUtil.CreateBitParam("DeleteSubjectsNotInOtherProjects", deleteSubjectsNotInOtherProjects, false));
                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Only the first result row is mapped through the ProjectValue constructor. The method
        /// returns null when the project yields no row.
        /// </summary>
        public static ProjectValue GetProjectValue(int projectId)
        {
            using (var context = new SqlContext())
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectValueSelect", context);
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    return reader.Read() ? DataTableCommands.CreateFromConstructor<ProjectValue>(reader) : null;
                }
            }
        }

        /// <summary>
        /// The cached snapshot of the project's settings, read from the same procedure as
        /// GetProjectValue; subjects may log in when the project is subject accessible.
        /// </summary>
        public static ProjectValue2 GetProjectValue2(int projectId)
        {
            using (var context = new SqlContext())
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectValueSelect", context);
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    // The dictionary pairs the constructor parameter allowSubjectsToLogin with the
                    // SubjectAccessible column, whose name differs. Without it, that argument
                    // would have no column to match.
                    return reader.Read()
                        ? DataTableCommands.CreateFromConstructor<ProjectValue2>(reader, new Dictionary<string, string> { { "allowSubjectsToLogin", "SubjectAccessible" } })
                        : null;
                }
            }
        }

        /// <summary>
        /// The caller's context is wrapped in a new SqlContext that the using block disposes.
        /// Passing enrolledOnly false counts every subject of the project.
        /// </summary>
        public static int GetNumberOfSubjects(int projectId, bool enrolledOnly, SqlContext context)
        {
            using (var sqlContext = new SqlContext(context))
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectNumberOfSubjectsSelect", sqlContext);
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                command.Parameters.Add(SqlUtil.CreateBitParam("EnrolledOnly", enrolledOnly, false));
                // This output parameter carries no input value. The count is read from it only
                // after ExecuteNonQuery has run the procedure.
                command.Parameters.Add(SqlUtil.CreateIntParam("NumberOfSubjects", true));
                command.ExecuteNonQuery();
                return SqlUtil.GetIntFromOutputParameter(command, "NumberOfSubjects");
            }
        }

        public static bool GetHasAnySubjects(int projectId, SqlContext context)
        {
            // All subjects are counted, not just enrolled ones. A count of 0 gives false and a
            // count of 3 gives true.
            return GetNumberOfSubjects(projectId, false, context) > 0;
        }

        public static bool GetHasAnyRandomizedSubjects(SqlContext context, int projectId)
        {
            // Unlike GetNumberOfSubjects, the command runs directly on the given context without
            // wrapping it, and the context comes first in the parameter list.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectHasRandomizedSubjectsSelect", context);
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateBitParam("HasRandomizedSubjects", true));
            command.ExecuteNonQuery();
            return SqlUtil.GetBoolFromOutputParameter(command, "HasRandomizedSubjects");
        }

        /// <summary>
        /// Takes the next subject sequence number of the project, or of the site when sequences
        /// are kept per site, and advances it in the same call.
        /// </summary>
        public static int GetNextSubjectSequence(SqlContext context, int projectId, int siteId, bool isBySite)
        {
            // The site id is sent even when isBySite is false; the procedure decides whether to
            // use it. Because each call advances the sequence, a caller must not call again just
            // to read the same number.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectNextSubjectSequenceUpdate", context);
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("SiteId", siteId));
            command.Parameters.Add(SqlUtil.CreateBitParam("IsBySite", isBySite, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectSequence", true));
            command.ExecuteNonQuery();
            return SqlUtil.GetIntFromOutputParameter(command, "SubjectSequence");
        }

        /// <summary>
        /// Screened and enrolled counts per project (and site limits) of the customer's projects
        /// the user is assigned to.
        /// </summary>
        public static List<ProjectEnrollmentSummary> GetProjectEnrollmentSummary(int customerId, int userId)
        {
            // The list is empty when the user has no matching projects. Each reader row fills a
            // fresh ProjectEnrollmentSummary through SetProperties.
            var result = new List<ProjectEnrollmentSummary>();
            using (var context = new SqlContext())
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectEnrollmentSummarySelect", context);
                command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
                command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        result.Add(DataTableCommands.SetProperties(reader, new ProjectEnrollmentSummary()));
                    }
                }
            }
            return result;
        }

        public static DateTime GetProjectSubjectExpressionChangeDate(int projectId)
        {
            // The procedure name is the only thing that differs from
            // GetProjectSubjectAndEncounterVariableChangeDate; both delegate to GetChangeDate.
            return GetChangeDate("dbo.ProjectSubjectExpressionChangeDateSelect", projectId);
        }

        public static DateTime GetProjectSubjectAndEncounterVariableChangeDate(int projectId)
        {
            return GetChangeDate("dbo.ProjectSubjectAndEncounterVariableChangeDateSelect", projectId);
        }

        public static void UpdateProjectSubjectExpressionChangeTrackerDate(SqlContext context, int projectId)
        {
            // Forwards the context's connection and transaction, so the date update joins whatever
            // transaction the context holds.
            UpdateProjectSubjectExpressionChangeTrackerDate(context.Connection, context.Transaction, projectId);
        }

        /// <summary>
        /// Records the change with the application server's clock and drops the cached date.
        /// </summary>
        public static void UpdateProjectSubjectExpressionChangeTrackerDate(SqlConnection connection, SqlTransaction transaction, int projectId)
        {
            // The cached value is cleared only after the procedure returns without throwing. A
            // failed write leaves the cache as it was.
            UpdateChangeDate("dbo.ProjectSubjectExpressionChangeDateUpdate", connection, transaction, projectId);
            ProjectSubjectExpressionChangeTracker.Instance.ClearValue(projectId);
        }

        public static void UpdateProjectSubjectAndEncounterVariableChangeTrackerDate(SqlContext context, int projectId)
        {
            // Same forwarding as the subject expression overload, so the update shares the
            // caller's transaction.
            UpdateProjectSubjectAndEncounterVariableChangeTrackerDate(context.Connection, context.Transaction, projectId);
        }

        public static void UpdateProjectSubjectAndEncounterVariableChangeTrackerDate(SqlConnection connection, SqlTransaction transaction, int projectId)
        {
            UpdateChangeDate("dbo.ProjectSubjectAndEncounterVariableChangeDateUpdate", connection, transaction, projectId);
            // As with the subject expression tracker, the cache is cleared after the write, and
            // only for this project id.
            ProjectSubjectAndEncounterVariableChangeTracker.Instance.ClearValue(projectId);
        }

        /// <summary>
        /// True when the stored executable form of the project subject expression is stale.
        /// </summary>
        public static bool ProjectSubjectExpressionNeedsToBeRecreated(int projectId, SqlContext context)
        {
            // Wraps the caller's context the same way as GetNumberOfSubjects. The answer comes
            // from the NeedToRecreate output parameter.
            using (var sqlContext = new SqlContext(context))
            {
                SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectExpressionNeedToRecreateSelect", sqlContext);
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                command.Parameters.Add(SqlUtil.CreateBitParam("NeedToRecreate", true));
                command.ExecuteNonQuery();
                return SqlUtil.GetBoolFromOutputParameter(command, "NeedToRecreate");
            }
        }

        /// <summary>
        /// The executable user-defined functions of the project subject expression; empty when the
        /// project has none.
        /// </summary>
        public static string ProjectSubjectUserDefinedFunctions(int projectId)
        {
            // The expression rows come from ProjectSubjectExpressionDAO, which is called without a
            // context or connection.
            VariableGroupSetExpressionDataSet dataSet = ProjectSubjectExpressionDAO.SelectData(projectId);
            if (dataSet.VariableGroupSetExpression.Count == 0)
            {
                return string.Empty;
            }
            // Only the first expression row is read. Its executable user-defined functions column
            // is read through the never-null helper.
            return CymeVik.Core.DataSetUtils.GetStringValueNeverNull(dataSet.VariableGroupSetExpression[0], dataSet.VariableGroupSetExpression.ExecutableUserDefinedFunctionsColumn);
        }

        /// <summary>
        /// Marks the completion status of the variable group's data in the project for
        /// recalculation after its requiredness changed.
        /// </summary>
        public static void SetCompletionStatusFlags(SqlConnection connection, SqlTransaction transaction, int? projectId, int variableGroupId, VariableGroupCategory category, VariableGroupRequirednessChanges requirednessChange)
        {
            // Runs on the caller's connection and transaction. The project id may be null, and it
            // is passed through the nullable parameter helper.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectCompletionStatusFlagsUpdate", connection, transaction);
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupId", variableGroupId));
            // Both enums are sent as their underlying integer values, so changing their numbering
            // changes what the procedure receives.
            command.Parameters.Add(SqlUtil.CreateIntParam("VariableGroupCategoryId", (int)category));
            command.Parameters.Add(SqlUtil.CreateIntParam("RequirednessChange", (int)requirednessChange));
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Shared reader for both change dates. It opens its own context, so it runs apart from any
        /// caller transaction and reads only committed state.
        /// </summary>
        private static DateTime GetChangeDate(string storedProcedureName, int projectId)
        {
            using (var context = new SqlContext())
            {
                SqlCommand command = SqlUtil.CreateSqlCommand(storedProcedureName, context);
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                // The date parameter is output only. Its value is read after ExecuteNonQuery has
                // run the procedure.
                command.Parameters.Add(SqlUtil.CreateDateTimeParam("ChangeDate", true));
                command.ExecuteNonQuery();
                return SqlUtil.GetDateTimeFromOutputParameter(command, "ChangeDate");
            }
        }

        /// <summary>
        /// Writes the date but leaves the change trackers alone; the public wrappers clear the
        /// cache after this call returns.
        /// </summary>
        private static void UpdateChangeDate(string storedProcedureName, SqlConnection connection, SqlTransaction transaction, int projectId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand(storedProcedureName, connection, transaction);
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
            // DateTime.Now is the application server's local clock, not the database server's
            // clock, so the two can disagree.
            command.Parameters.Add(SqlUtil.CreateDateTimeParam("ApplicationServerDateTime", DateTime.Now));
            command.ExecuteNonQuery();
        }
    }
}

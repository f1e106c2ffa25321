/*
 * Reads projects and project enrollment figures from the database in two styles. Lookups by id or
 * code, and the Tango alert query, run LINQ expressions from the nested LinqQuery class through
 * CompiledQueryExecutor on a SecurityDataContext with object tracking turned off. List and report
 * methods instead call stored procedures through SqlUtil and a SqlContext, reading rows by column
 * name into new objects. Methods that take an optional SqlContext build their own context from it,
 * while GetProjectIds and GetEnrollmentSummaryReport always open a fresh one. Every method reads
 * the full result before returning, so nothing returned depends on a connection that is still
 * open.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data.SqlClient;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Customers;
using CymeVik.Business.Projects;
using CymeVik.Business.Services.Locator;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Exceptions;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Projects
{
    public static class ProjectDAO
    {
        /// <summary>
        /// Returns null when no project has the id; because the query uses SingleOrDefault, more
        /// than one match throws instead of returning a project.
        /// </summary>
        public static Project GetById(int projectId)
        {
            using (SecurityDataContext db = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetByIdQuery, projectId); 
            }
        }

        /// <summary>
        /// Null when no project has the code.
        /// </summary>
        public static int? GetIdByCode(string projectCode)
        {
            // The query casts ProjectId to int? before FirstOrDefault, so a missing code yields
            // null rather than 0, and when several projects share a code the first row the
            // database returns is used.
            using (SecurityDataContext db = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetIdByCodeQuery, projectCode);
            }
        }

        /// <summary>
        /// True when another project of the customer already has the code.
        /// </summary>
        public static bool IsCodeUsed(int customerId, string projectCode)
        {
            // The query is true as soon as any project row matches both the customer id and the
            // code; no project id is passed in to leave out.
            using (SecurityDataContext db = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(db, LinqQuery.IsCodeUsedQuery, customerId, projectCode);
            }
        }

        /// <summary>
        /// The projects that use rewards and have a Tango balance alert set up.
        /// </summary>
        public static IList<Project> GetActiveWithTangoAlert(SqlContext sqlContext)
        {
            // The data context reuses the caller's connection and transaction, so sqlContext must
            // not be null and the read sees uncommitted changes made earlier in that transaction.
            using (SecurityDataContext db = new SecurityDataContext(sqlContext.Connection) { Transaction = sqlContext.Transaction, ObjectTrackingEnabled = false })
            {
                // ToList runs the deferred query while the context is still open; returning the
                // IQueryable unmaterialized would fail once the using block disposes the context.
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetActiveWithTangoAlertQuery).ToList();
            }
        }

        /// <summary>
        /// Always opens its own SqlContext, so it cannot join a caller's transaction; a customer
        /// with no projects gives an empty list.
        /// </summary>
        public static IEnumerable<int> GetProjectIds(int customerId)
        {
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectIdByCustomerSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            List<int> ids = new List<int>();

            using(SqlContext context = new SqlContext())
            {
                context.InitializeCommand(command);

                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while(reader.Read())
                    {
                        int customerIdFromReader = SqlUtil.ReadIntValue(reader, "ProjectId");
                        ids.Add(customerIdFromReader);
                    }
                    // Returning inside both using blocks still disposes the reader and the
                    // context, which is fine because the ids are already copied into the list.
                    return ids; 
                }
            }
        }

        /// <summary>
        /// Return the projects associated with the request customer Id.
        /// </summary>
        /// <param name="customerId"></param>
        /// <returns></returns>
        public static IEnumerable<Project> GetCustomerList(int customerId, SqlContext sqlContext = null)
        {
            // The optional sqlContext defaults to null and is handed straight to the SqlContext
            // constructor, so callers may run this on their own context or leave it out.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectListByCustomerSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            List<Project> projects = new List<Project>(); 

            using (SqlContext context = new SqlContext(sqlContext))
            {
                context.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Project project = ReadProjectFromReader(reader);
                        projects.Add(project);
                    }
                    return projects;
                }
            }
        }

        /// <summary>
        /// Return the specified projects 
        /// </summary>
        /// <param name="projectIds"></param>
        /// <returns></returns>
        public static IEnumerable<Project> GetProjectsByIds(IEnumerable<int> projectIds, SqlContext sqlContext = null)
        {
            // A null or empty id list returns an empty array at once, with no database call and no
            // empty string sent to the procedure.
            if (projectIds == null || !projectIds.Any())
            {
                return new Project[] { };
            }

            // Ids are sent as one comma-separated string, for example 3, 7 and 12 become "3,7,12",
            // and the procedure is responsible for splitting it back into ids.
            string projectIdList = String.Join(",", projectIds);
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectListByProjectIdsSelect");
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("ProjectIdList", projectIdList));
            List<Project> projects = new List<Project>();

            using (SqlContext context = new SqlContext(sqlContext))
            {
                context.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        Project project = ReadProjectFromReader(reader);
                        projects.Add(project);
                    }
                    return projects;
                }
            }
        }

        /// <summary>
        /// Builds one row per result record for the report; beginDate and endDate may be null, and
        /// statusList may be null or empty to leave the status filter unset.
        /// </summary>
        public static IEnumerable<ProjectSummaryReportDetails> GetEnrollmentSummaryReport(int userId, int customerId, bool includeDetails, DateTime? beginDate, DateTime? endDate, IEnumerable<CymeVik.Common.Core.Enums.ProjectStatus> statusList)
        {
            List<ProjectSummaryReportDetails> details = new List<ProjectSummaryReportDetails>();
            
            // Stays null when no statuses are given, so the procedure receives a null list rather
            // than an empty string.
            string statusListAsString = null; 
            if (statusList != null && statusList.Any())
            {
                // Statuses are joined by their integer values; two statuses whose values are 1 and
                // 4 become "1,4".
                statusListAsString = String.Join(",", from s in statusList select ((int)s));
            }

            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectEnrollmentSummarySelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            // Passes the project management role id so the procedure can check the user's access
            // by role; the same value is sent in GetEnrollmentDetails.
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectManagementRoleId", CymeVik.Common.Core.Enums.UserRole.ProjectManagement.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            command.Parameters.Add(SqlUtil.CreateBitParam("IncludeDetails", includeDetails));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("BeginDateFilter", beginDate));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EndDateFilter", endDate));
            command.Parameters.Add(SqlUtil.CreateVarCharMaxParam("StatusList", statusListAsString));
            
            //Execute query
            using (SqlContext context = new SqlContext())
            {
                context.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ProjectSummaryReportDetails detail = new ProjectSummaryReportDetails();
                        detail.ProjectId = SqlUtil.ReadIntValue(reader, "ProjectId");
                        detail.ProjectName = SqlUtil.ReadStringValue(reader, "ProjectName", true);
                        detail.SiteId = SqlUtil.ReadIntValue(reader, "SiteId");
                        detail.SiteName = SqlUtil.ReadStringValue(reader, "SiteName", true);
                        // StatusId is cast straight to ProjectStatus, so any id the enum does not
                        // define becomes an unnamed enum value and no exception is raised.
                        detail.Status = (CymeVik.Common.Core.Enums.ProjectStatus)SqlUtil.ReadIntValue(reader, "StatusId");
                        detail.StartDate = SqlUtil.ReadNullableDateTimeValue(reader, "StartDate");
                        detail.EndDate = SqlUtil.ReadNullableDateTimeValue(reader, "EndDate");
                        detail.Screened = SqlUtil.ReadIntValue(reader, "Screened");
                        detail.Enrolled = SqlUtil.ReadIntValue(reader, "Enrolled");
                        detail.Discontinued = SqlUtil.ReadIntValue(reader, "Discontinued");
                        details.Add(detail);
                    }
                    return details; 
                }
            }
        }

        /// <summary>
        /// Fetches the enrollment counts for each project
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="customerId"></param>
        /// <param name="sqlContext"></param>
        /// <returns></returns>
        public static IEnumerable<ProjectEnrollmentDetails> GetEnrollmentDetails(int userId, int customerId, SqlContext sqlContext)
        {
            // Same access parameters as the summary report, but it returns only the counts per
            // project and runs on the caller's context instead of a fresh one.
            List<ProjectEnrollmentDetails> details = new List<ProjectEnrollmentDetails>();

            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.ProjectEnrollmentByProjectCountSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectManagementRoleId", CymeVik.Common.Core.Enums.UserRole.ProjectManagement.RoleId));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));

            //Execute query
            using (SqlContext context = new SqlContext(sqlContext))
            {
                context.InitializeCommand(command);
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        ProjectEnrollmentDetails detail = new ProjectEnrollmentDetails();
                        detail.ProjectId = SqlUtil.ReadIntValue(reader, "ProjectId");
                        detail.Screened = SqlUtil.ReadIntValue(reader, "Screened");
                        detail.Enrolled = SqlUtil.ReadIntValue(reader, "Enrolled");
                        detail.Discontinued = SqlUtil.ReadIntValue(reader, "Discontinued");
                        details.Add(detail);
                    }
                    return details;
                }
            }
        }

        #region Inner Class

        /// <summary>
        /// Maps the current reader row to a new Project by column name, so both procedures that use
        /// it must return every column read here. MaxEnrollment, StartDate and EndDate are read as
        /// nullable, and the other numeric and bit columns are read as required values.
        /// </summary>
        static private Project ReadProjectFromReader(SqlDataReader reader)
        {
            Project project = new Project();
            project.ProjectId = SqlUtil.ReadIntValue(reader, "ProjectId");
            project.CustomerId = SqlUtil.ReadIntValue(reader, "CustomerId"); 
            project.ProjectName = SqlUtil.ReadStringValue(reader, "ProjectName", true);
            project.NameForSubjectDataEntry = SqlUtil.ReadStringValue(reader, "NameForSubjectDataEntry", true);
            project.AreSubjectsScreened = SqlUtil.ReadBit(reader, "AreSubjectsScreened");
            project.AllowDoubleDataEntry = SqlUtil.ReadBit(reader, "AllowDoubleDataEntry");
            project.DoubleDataEnterAllSubjects = SqlUtil.ReadBit(reader, "DoubleDataEnterAllSubjects");
            project.IsMedicationInfoShown = SqlUtil.ReadBit(reader, "IsMedicationInfoShown");
            project.IsAdverseEventInfoShown = SqlUtil.ReadBit(reader, "IsAdverseEventInfoShown");
            project.IsSubjectNameShown = SqlUtil.ReadBit(reader, "IsSubjectNameShown");
            project.IsSubjectNameExportAllowed = SqlUtil.ReadBit(reader, "IsSubjectNameExportAllowed");
            project.IsReferenceIdExportAllowed = SqlUtil.ReadBit(reader, "IsReferenceIdExportAllowed");
            project.UseProjectSpecificId = SqlUtil.ReadBit(reader, "UseProjectSpecificId");
            project.IsProjectSpecificIdEditAllowed = SqlUtil.ReadBit(reader, "IsProjectSpecificIdEditAllowed");
            project.IsProjectSpecificIdExportAllowed = SqlUtil.ReadBit(reader, "IsProjectSpecificIdExportAllowed");
            project.IsSubjectSequenceBySite = SqlUtil.ReadBit(reader, "IsSubjectSequenceBySite");
            project.ShowScreeningAndEnrollmentDate = SqlUtil.ReadBit(reader, "ShowScreeningAndEnrollmentDate");
            project.UseChangeReason = SqlUtil.ReadBit(reader, "UseChangeReason");
            project.UseElectronicSignatures = SqlUtil.ReadBit(reader, "UseElectronicSignatures");
            project.UseRandomization = SqlUtil.ReadBit(reader, "UseRandomization");
            project.UseVersioning = SqlUtil.ReadBit(reader, "UseVersioning");
            project.SubjectSequence = SqlUtil.ReadIntValue(reader, "SubjectSequence");
            project.MaxEnrollment = SqlUtil.ReadNullableIntValue(reader, "MaxEnrollment");
            project.StartDate = SqlUtil.ReadNullableDateTimeValue(reader, "StartDate");
            project.EndDate = SqlUtil.ReadNullableDateTimeValue(reader, "EndDate"); 
            project.StatusId = SqlUtil.ReadIntValue(reader, "StatusId");
            project.LicenseKey = SqlUtil.ReadStringValue(reader, "LicenseKey", true);
            project.ProjectSpecificIdTemplate = SqlUtil.ReadStringValue(reader, "ProjectSpecificIdTemplate", true);
            project.TemplatePrefixList = SqlUtil.ReadStringValue(reader, "TemplatePrefixList", true);
            project.DataEntryCss = SqlUtil.ReadStringValue(reader, "DataEntryCss", true);
            project.DataEntryScript = SqlUtil.ReadStringValue(reader, "DataEntryScript", true);
            project.AbVersion = SqlUtil.ReadStringValue(reader, "AbVersion", true);
            // GlobalId is read as a Guid, and LastUpdateDate as a required date rather than a
            // nullable one.
            project.GlobalId = SqlUtil.ReadGuidValue(reader, "GlobalId");
            project.LastUpdateUserId = SqlUtil.ReadIntValue(reader, "LastUpdateUserId");
            project.LastUpdateDate = SqlUtil.ReadDateTimeValue(reader, "LastUpdateDate");
            return project;
        }

        #endregion

        #region Data Context Helper Methods

        /// <summary>
        /// Ensure indepedent connection to the DB
        /// </summary>
        /// <returns></returns>
        static private SecurityDataContext GetDataContextForSelect()
        {
            // Uses the data context's default constructor, so the lookup gets a connection of its
            // own rather than the caller's and sees only committed data.
            SecurityDataContext db = new SecurityDataContext();
            // Turning tracking off keeps the context read-only and avoids caching entities, which
            // suits these short select-only lookups; the callers dispose the context.
            db.ObjectTrackingEnabled = false;
            return db; 
        }


        /// <summary>
        /// LINQ Complied Queries
        /// </summary>
        private static class LinqQuery
        {
            /// <summary>
            /// Each query is stored as an expression tree rather than a delegate so LINQ to SQL can
            /// translate it to SQL, and CompiledQueryExecutor takes it together with the
            /// parameters.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func<SecurityDataContext, int, Project>> GetByIdQuery = (db, projectId) =>
                db.Project.SingleOrDefault(p => p.ProjectId == projectId);

            internal static readonly System.Linq.Expressions.Expression<Func<SecurityDataContext, string, int?>> GetIdByCodeQuery = (db, projectCode) =>
                db.Project.Where(p => p.Code == projectCode).Select(p => (int?)p.ProjectId).FirstOrDefault();

            internal static readonly System.Linq.Expressions.Expression<Func<SecurityDataContext, int, string, bool>> IsCodeUsedQuery = (db, customerId, projectCode) =>
                db.Project.Any(p => p.CustomerId == customerId && p.Code == projectCode);

            /// <summary>
            /// Selects projects that use rewards, have a non-null Tango balance alert threshold and
            /// are in the DataCollection status, which is compared by its integer value.
            /// </summary>
            internal static readonly System.Linq.Expressions.Expression<Func<SecurityDataContext, IQueryable<Project>>> GetActiveWithTangoAlertQuery = db =>
                db.Project.Where(p => p.UseRewards && p.TangoBalanceAlertThreshold != null && p.StatusId == (int)CymeVik.Common.Core.Enums.ProjectStatus.DataCollection);
        }

        #endregion
    }
}

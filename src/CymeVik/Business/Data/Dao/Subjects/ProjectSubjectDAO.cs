/*
 * Reads and writes the records that link a subject to a project, through two paths. Inserts,
 * updates, searches and full reads go through stored procedures: each builds a SqlCommand with
 * SqlUtil, binds it to a SqlContext and, where the procedure returns values, copies them back onto
 * the caller's entity or return value. Simpler reads run compiled LINQ expressions from the nested
 * LinqQuery class against a SubjectDataContext made by GetDataContextForSelect. That data context
 * reuses the caller's connection and transaction when a SqlContext is given. Save is the public
 * entry point for updates and hands modified, non-insert entities to the private Update.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Projects;
using CymeVik.Business.Subjects;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Subjects
{
    /// <summary>
    /// Stateless static class; the only static data is the set of read-only query expressions in
    /// LinqQuery, so calls can run in any order and share nothing except what the caller's
    /// SqlContext carries.
    /// </summary>
    public static class ProjectSubjectDAO
    {
        /// <summary>
        /// Inserts the link row through dbo.ProjectSubjectInsert and then copies server-set values
        /// back onto projectSubject. The caller's object is both input and output: after a
        /// successful call its DataCompletionStatusId, ScreeningDate, EnrollmentDate and
        /// LastUpdateDate hold what the procedure returned.
        /// </summary>
        public static void AddSubjectToProject(int userId, ProjectSubject projectSubject, SqlContext context = null)
        {
            using (var cmd = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectInsert"))
            {
                cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectSubject.ProjectId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", projectSubject.SubjectId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("SiteId", projectSubject.SiteId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("EnrollmentStatusId", projectSubject.EnrollmentStatusId));
                cmd.Parameters.Add(SqlUtil.CreateVarcharParam("ProjectSpecificId", 80, projectSubject.ProjectSpecificId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
                // DataCompletionStatusId is sent with the entity's current value but also flagged
                // (the trailing true), and it is read back after execution, so the procedure's
                // value replaces the caller's.
                cmd.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", projectSubject.DataCompletionStatusId, true));
                // These three dates are sent as null only to give the procedure output slots;
                // whatever the entity held is ignored here and overwritten by the reads after
                // execution.
                cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ScreeningDate", null, true));
                cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EnrollmentDate", null, true));
                cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("LastUpdateDate", null, true));

                using (var sqlContext = new SqlContext(context))
                {
                    sqlContext.InitializeCommand(cmd);
                    try
                    {
                        cmd.ExecuteNonQuery();

                        // Output parameters are only read after ExecuteNonQuery succeeds; if it
                        // throws, these assignments are skipped, the entity keeps its old values,
                        // and the exception goes to HandleException.
                        projectSubject.DataCompletionStatusId = SqlUtil.GetIntFromOutputParameter(cmd, "DataCompletionStatusId");
                        projectSubject.ScreeningDate = SqlUtil.GetNullableDateTimeFromOutputParameter(cmd, "ScreeningDate");
                        projectSubject.EnrollmentDate = SqlUtil.GetNullableDateTimeFromOutputParameter(cmd, "EnrollmentDate");
                        projectSubject.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(cmd, "LastUpdateDate");
                    }
                    catch (Exception e)
                    {
                        sqlContext.HandleException(e);
                    }
                }
            }
        }

        /// <summary>
        /// Runs one page of a subject search and returns it with the total match count, so callers
        /// can page with skip and take. An empty result gives a PartialList with total 0 and no
        /// rows.
        /// </summary>
        public static PartialList<ProjectSubjectIdentity> FindSubjects(int userId, int customerId, int? projectId, string query, string sortBy, bool sortReversed, int skip, int take, int? requiredRoleId, IList<UserRole> projectSiteRoles, SqlContext context)
        {
            var cmd = CreateFindSubjectsCommand(userId, customerId, projectId, query, sortBy, sortReversed, skip, take, requiredRoleId, projectSiteRoles);

            var total = 0;

            var list = new List<ProjectSubjectIdentity>();

            using (var sqlContext = new SqlContext(context))
            {
                sqlContext.InitializeCommand(cmd);

                using (var rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        var row = new ProjectSubjectIdentity();   

                        // The total is taken from the first row's Total column and reused for
                        // later rows, so the procedure is expected to repeat the full count on
                        // each row. Example: skip 20, take 10 with 57 matches gives 10 rows and
                        // total 57.
                        total = total == 0 ? SqlUtil.ReadIntValue(rdr, "Total") : total;

                        // When a projectId is given, it is stamped on every row instead of reading
                        // the column. When it is null, the search spans projects and each row's
                        // ProjectId comes from the reader and may itself be null.
                        row.ProjectId = projectId ?? SqlUtil.ReadNullableIntValue(rdr, "ProjectId");
                        row.SubjectId = SqlUtil.ReadIntValue(rdr, "SubjectId");
                        row.ReferenceId = SqlUtil.ReadStringValue(rdr, "ReferenceId");
                        row.FirstName = SqlUtil.ReadStringValue(rdr, "FirstName");
                        row.LastName = SqlUtil.ReadStringValue(rdr, "LastName");
                        row.ProjectSpecificId = SqlUtil.ReadStringValue(rdr, "ProjectSpecificId");
                        row.RandomizationId = SqlUtil.ReadStringValue(rdr, "RandomizationId");
                        row.Username = SqlUtil.ReadStringValue(rdr, "Username");

                        list.Add(row);
                    }
                }
            }

            return new PartialList<ProjectSubjectIdentity>(total, list);                                            
        }

        /// <summary>
        /// Returns the stored row only, without the CanUnenroll, CanUnscreen and HasData values
        /// that Get computes. SingleOrDefault yields null when no row matches and throws if more
        /// than one does.
        /// </summary>
        public static ProjectSubject GetWithoutDerivedProperties(int projectId, int subjectId, SqlContext sqlContext)
        {
            using (var dataContext = GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetQuery, projectId, subjectId);
            }
        }

        /// <summary>
        /// Returns every link row of a project, each carrying the subject's ReferenceId from the
        /// joined Subject table.
        /// </summary>
        public static IList<ProjectSubject> GetList(int projectId, SqlContext sqlContext)
        {
            using (var dataContext = GetDataContextForSelect(sqlContext))
            {
                // ToList forces the query to run while the data context is still open; returning
                // the deferred sequence would run it after the using block disposed the context.
                return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetListQuery, projectId)
                                            .ToList();
            }
        }

        /// <summary>
        /// Full read through dbo.ProjectSubjectNewSelect. It returns null when no row exists.
        /// Otherwise it fills the stored fields plus four flags that feed
        /// ProjectSubjectUndoActionCalculator, which derives CanUnenroll, CanUnscreen and HasData.
        /// </summary>
        public static ProjectSubject Get(int projectId, int subjectId, SqlContext context)
        {
            using (var cmd = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectNewSelect"))
            {
                cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));

                using (var sqlContext = new SqlContext(context))
                {
                    sqlContext.InitializeCommand(cmd);

                    var subject = new ProjectSubject();

                    // These locals have no initial values; the compiler accepts that because the
                    // else branch returns, so code after the reader block only runs when Read
                    // succeeded and all four were assigned.
                    bool areSubjectsScreened, hasScreeningEncounter, hasFollowUpEncounter, hasProjectData;

                    using (var rdr = cmd.ExecuteReader())
                    {
                        if (rdr.Read())
                        {
                            subject.ProjectId = projectId;
                            subject.SubjectId = subjectId;
                            subject.AllowDoubleDataEntry = SqlUtil.ReadBit(rdr, "AllowDoubleDataEntry");
                            subject.DataCompletionStatusId = SqlUtil.ReadIntValue(rdr, "DataCompletionStatusId");
                            subject.EnrollmentDate = SqlUtil.ReadNullableDateTimeValue(rdr, "EnrollmentDate");
                            subject.EnrollmentStatusId = SqlUtil.ReadIntValue(rdr, "EnrollmentStatusId");
                            subject.ProjectSpecificId = SqlUtil.ReadStringValue(rdr, "ProjectSpecificId");
                            subject.RandomizationId = SqlUtil.ReadStringValue(rdr, "RandomizationId");
                            subject.ReferenceId = SqlUtil.ReadStringValue(rdr, "ReferenceId");
                            subject.ScreeningDate = SqlUtil.ReadNullableDateTimeValue(rdr, "ScreeningDate");
                            subject.SiteId = SqlUtil.ReadIntValue(rdr, "SiteId");
                            subject.TreatmentGroupId = SqlUtil.ReadNullableIntValue(rdr, "TreatmentGroupId");
                            subject.LastUpdateDate = SqlUtil.ReadDateTimeValue(rdr, "LastUpdateDate");
                            subject.AggregateDataCompletionStatus = (DataCompletionStatus)SqlUtil.ReadIntValue(rdr, "AggregateDataCompletionStatusId");
                            subject.CanUpgrade = SqlUtil.ReadBit(rdr, "CanUpgrade");

                            areSubjectsScreened = SqlUtil.ReadBit(rdr, "AreSubjectsScreened");
                            hasFollowUpEncounter = SqlUtil.ReadBit(rdr, "HasFollowUpEncounter");
                            hasProjectData = SqlUtil.ReadBit(rdr, "HasProjectData");
                            hasScreeningEncounter = SqlUtil.ReadBit(rdr, "HasScreeningEncounter");
                        }
                        else
                        {
                            return null;
                        }
                    }

                    // The calculator is built after the reader is disposed, so its own database
                    // work in CanUnenroll does not clash with an open reader. It receives the
                    // caller's original context argument, not the wrapping sqlContext.
                    var undoActionResult = new ProjectSubjectUndoActionCalculator(areSubjectsScreened, subject.EnrollmentStatus,
                        hasFollowUpEncounter, hasProjectData, hasScreeningEncounter, projectId, subjectId);

                    subject.CanUnenroll = undoActionResult.CanUnenroll(context);
                    subject.CanUnscreen = undoActionResult.CanUnscreen();
                    subject.HasData = undoActionResult.HasData();

                    return subject;
                }                                
            }
        }
        
        /// <summary>
        /// The int from the query is cast to the enum. When no row matches, SingleOrDefault on an
        /// int column yields 0, so the result is whatever EnrollmentStatus value 0 is, not an
        /// error.
        /// </summary>
        public static EnrollmentStatus GetEnrollmentStatus(int projectId, int subjectId, SqlContext sqlContext)
        {
            using (var dataContext = GetDataContextForSelect(sqlContext))
            {
                return (EnrollmentStatus) CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetEnrollmentStatusIdQuery, projectId, subjectId);
            }
        }

        /// <summary>
        /// One ProjectSite per project the subject is linked to, built from that row's ProjectId
        /// and SiteId; an unlinked subject gives an empty list.
        /// </summary>
        public static IList<ProjectSite> GetProjectSitesForSubjectId(int subjectId, SqlContext sqlContext)
        {
            using (var dataContext = GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetProjectSitesForSubjectIdQuery, subjectId)
                                            .ToList();
            }
        }

        /// <summary>
        /// Opens its own transaction at ReadUncommitted, so suggestions can include uncommitted
        /// rows and do not wait on locks. The query returns at most 10 ProjectSpecificIds of the
        /// project that start with the typed prefix, sorted ascending. It keeps only those at sites
        /// where the user holds an unexpired role from a fixed set of subject-related roles.
        /// </summary>
        public static List<string> GetProjectSpecificIdAutocomplete(int userId, int projectId, string projectSubjectIdStartsWith)
        {
            using (var sqlContext = new SqlContext(useTransaction: true, isolationLevel: IsolationLevel.ReadUncommitted))
            {
                using (var dataContext = GetDataContextForSelect(sqlContext))
                {
                    return CompiledQueryExecutor.Execute(dataContext, LinqQuery.ProjectSpecificIdAutocompleteQuery, userId, projectId, projectSubjectIdStartsWith)
                                                .ToList();
                }
            }
        }

        /// <summary>
        /// Same lookup as GetWithoutDerivedProperties, but always on a fresh data context with its
        /// default connection, outside any caller transaction.
        /// </summary>
        public static ProjectSubject GetProjectSubjectNoDerivedProperties(int projectId, int subjectId)
        {
            using (var dataContext = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetProjectSubjectQuery, projectId, subjectId);
            }
        }

        /// <summary>
        /// Lists every project the subject is linked to, with project and link fields. When
        /// subjectAccessibleOnly is true, only projects whose SubjectAccessible flag is set are
        /// returned.
        /// </summary>
        public static IList<ProjectSubjectSummary> GetSubjectsProjects(int subjectId, bool subjectAccessibleOnly, SqlContext sqlContext)
        {
            using (var dataContext = GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetSubjectsProjectsQuery, subjectId, subjectAccessibleOnly)
                                            .ToList();
            }            
        }

        /// <summary>
        /// The procedure returns several rows per variable group revision, one per incomplete
        /// variable, or a row with null VariableId. These are folded into one summary per group,
        /// whose IncompleteVariables collects the ids, and the list keeps first-seen order.
        /// </summary>
        public static IList<ProjectSubjectVariableGroupSummary> GetVariableGroupStatuses(int projectId, int subjectId)
        {
            using (var cmd = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectVariableGroupSummarySelect"))
            {
                cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));

                var list = new List<ProjectSubjectVariableGroupSummary>();
                // Maps each summary to itself so that a later row that compares equal can fetch
                // the first instance and add to its list. Grouping therefore depends on the
                // equality that ProjectSubjectVariableGroupSummary defines.
                var previousValueMap = new Dictionary<ProjectSubjectVariableGroupSummary, ProjectSubjectVariableGroupSummary>();

                using (var sqlContext = new SqlContext())
                {
                    sqlContext.InitializeCommand(cmd);

                    using (var rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            var variableGroupId = SqlUtil.ReadIntValue(rdr, "VariableGroupId");
                            var revision = SqlUtil.ReadIntValue(rdr, "Revision");
                            var displayOrder = SqlUtil.ReadIntValue(rdr, "DisplayOrder");
                            var dataCompletionStatus = (DataCompletionStatus)SqlUtil.ReadIntValue(rdr, "DataCompletionStatusId");
                            var isSigned = SqlUtil.ReadBit(rdr, "IsSigned");
                            var variableId = SqlUtil.ReadNullableIntValue(rdr, "VariableId");

                            var vg = new ProjectSubjectVariableGroupSummary(projectId, subjectId, variableGroupId, revision)
                            {
                                DisplayOrder = displayOrder,
                                DataCompletionStatus = dataCompletionStatus,
                                IsSigned = isSigned,
                            };

                            ProjectSubjectVariableGroupSummary prev;
                            // On a repeat row, only its VariableId is used; its DisplayOrder,
                            // DataCompletionStatus and IsSigned are dropped in favour of the first
                            // row's. Example: rows (group 5 rev 1 var 10), (5, 1, 11), (6, 2,
                            // null), with equal group and revision treated as equal, give two
                            // summaries: group 5 with [10, 11] and group 6 with none.
                            if (previousValueMap.TryGetValue(vg, out prev))
                            {
                                if (variableId.HasValue)
                                {
                                    prev.IncompleteVariables.Add(variableId.Value);
                                }
                            }
                            else
                            {
                                previousValueMap.Add(vg, vg);
                                list.Add(vg);

                                // A null VariableId still creates the summary, so a group with no
                                // incomplete variables appears with an empty list.
                                if (variableId.HasValue)
                                {
                                    vg.IncompleteVariables.Add(variableId.Value);
                                }
                            }
                        }
                    }
                }

                return list;
            }            
        }

        /// <summary>
        /// One value object per returned row, in procedure order. VariableId is read as
        /// non-nullable here, unlike in GetVariableGroupStatuses.
        /// </summary>
        public static IList<SubjectStratificationFactorValue> GetStratificationFactorValues(int projectId, int subjectId, SqlContext context = null)
        {
            using (var cmd = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectStratificationFactorsSelect"))
            {
                cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));

                var list = new List<SubjectStratificationFactorValue>();

                using (var sqlContext = new SqlContext(context))
                {
                    sqlContext.InitializeCommand(cmd);

                    using (var rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            var variableGroupId = SqlUtil.ReadIntValue(rdr, "VariableGroupId");
                            var revision = SqlUtil.ReadIntValue(rdr, "Revision");
                            var variableId = SqlUtil.ReadIntValue(rdr, "VariableId");
                            var variableValue = SqlUtil.ReadStringValue(rdr, "VariableValue");

                            list.Add(new SubjectStratificationFactorValue(variableGroupId, revision, variableId, variableValue));
                        }
                    }
                }

                return list;
            }
        }

        /// <summary>
        /// The context is required and used directly, with no wrapping SqlContext. ExecuteScalar
        /// returns the first column of the first row, or null when the procedure returns no rows.
        /// </summary>
        public static string GetStratificationFactorsWithoutValues(SqlContext context, int projectId, int subjectId)
        {
            using (var command = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectMissingStratificationFactorsSelect"))
            {
                command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                command.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
                context.InitializeCommand(command);
                return (string)command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Entry point for persisting changes. The IsModified check comes first, so an unmodified
        /// entity returns without work even if it is marked as an insert; a modified insert throws,
        /// because only Update is wired here.
        /// </summary>
        public static void Save(int userId, ProjectSubject projectSubject, string changeReason, SqlContext context)
        {
            if (!projectSubject.IsModified)
            {
                return;
            }

            if (projectSubject.IsInsert)
            {
                throw new Exception("Inserting project subject is not currently supported by this method");
            }
            
            Update(userId, projectSubject, changeReason, context);
        }

        /// <summary>
        /// True when at least one link row exists for the pair; Any lets the database stop at the
        /// first match.
        /// </summary>
        public static bool IsSubjectInProject(int projectId, int subjectId, SqlContext sqlContext)
        {
            using (var dataContext = ProjectSubjectDAO.GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(dataContext, LinqQuery.IsSubjectInProjectQuery, projectId, subjectId);
            }
        }

        /// <summary>
        /// Changes enrollment status inside a transaction and returns the EnrollmentDate the
        /// procedure sets. The result is null when the procedure leaves the date empty, and also
        /// when HandleException returns without rethrowing.
        /// </summary>
        public static DateTime? UpdateEnrollmentStatus(int userId, int projectId, int subjectId, EnrollmentStatus newStatus, string changeReason, SqlContext context = null)
        {
            using (var cmd = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectEnrollmentStatusUpdate"))
            {
                cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("EnrollmentStatusId", (int) newStatus));
                cmd.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
                cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EnrollmentDate", null, true));

                using (var sqlContext = new SqlContext(context, useTransaction: true))
                {
                    sqlContext.InitializeCommand(cmd);
                    try
                    {
                        cmd.ExecuteNonQuery();

                        return SqlUtil.GetNullableDateTimeFromOutputParameter(cmd, "EnrollmentDate");
                    }
                    catch (Exception e)
                    {
                        sqlContext.HandleException(e);
                    }

                    // Reached only when the catch block's HandleException returns normally.
                    return null;
                }                
            }
        }

        /// <summary>
        /// The 0 is a placeholder in a flagged parameter; the status the procedure computes is read
        /// back from it. The context is required and used directly.
        /// </summary>
        public static DataCompletionStatus UpdateDataCompletionStatus(int projectId, int subjectId, SqlContext context)
        {
            using (var cmd = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectSetDataCompletionStatus"))
            {
                cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", subjectId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", 0, true));

                context.InitializeCommand(cmd);
                cmd.ExecuteNonQuery();

                return (DataCompletionStatus) SqlUtil.GetIntFromOutputParameter(cmd, "DataCompletionStatusId");
            }            
        }

        /// <summary>
        /// Builds, but does not run, the search command. The text is split into space-separated
        /// terms, and up to 12 role ids fill the fixed RoleId1 through RoleId12 parameters.
        /// </summary>
        private static SqlCommand CreateFindSubjectsCommand(int userId, int customerId, int? projectId, string query, string sortBy, bool sortReversed, int skip, int take, int? requiredRoleId, IList<UserRole> roles)
        {
            // The procedure takes exactly twelve role parameters, so a longer list is rejected
            // rather than cut short.
            if (roles.Count > 12)
            {
                throw new Exception("Method only supports 12 roles");
            }

            // Escape % because it will be used in a like query in the db
            // This allows users to use % in their search queries because
            // there are some locations where % isn't valid in patient ids.
            if (query != null)
            {
                // With ~ as the escape character, input 12%A becomes 12~%A, which the procedure
                // can match as a literal percent sign.
                query = query.Replace("%", "~%");
            }

            // Example: "smith 12~%A" becomes two terms, smith and 12~%A, sent as a table
            // parameter; a null query sends null.
            var parts = query == null ? null : StringUtils.GetListFromDelimiter(query, " ");

            var cmd = SqlUtil.CreateSqlCommand("dbo.SubjectAndProjectSubjectSearchByTermSelect");
            
            cmd.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", projectId));
            cmd.Parameters.Add(SqlUtil.CreateDataTableParam("Query", parts));
            cmd.Parameters.Add(SqlUtil.CreateVarcharParam("SortBy", 80, sortBy));
            cmd.Parameters.Add(SqlUtil.CreateBitParam("SortReversed", sortReversed));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("Skip", skip));
            cmd.Parameters.Add(SqlUtil.CreateIntParam("Take", take));
            cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("RequiredRoleId", requiredRoleId));

            // Unused slots are filled with 0. Example: three roles give RoleId1 to RoleId3 their
            // ids and RoleId4 to RoleId12 zero; an empty list gives twelve zeros.
            for (var i = 1; i <= 12; i++)
            {
                if (i <= roles.Count)
                {
                    var role = roles[i - 1];

                    cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId" + i, role.RoleId));
                }
                else
                {
                    cmd.Parameters.Add(SqlUtil.CreateIntParam("RoleId" + i, 0));
                }
            }

            return cmd;            
        }

        /// <summary>
        /// Writes all editable fields through dbo.ProjectSubjectNewUpdate. LastUpdateDate is sent
        /// with the entity's current value, and on success it is replaced by the value the
        /// procedure returns.
        /// </summary>
        private static void Update(int userId, ProjectSubject entity, string changeReason, SqlContext context)
        {
            using (var cmd = SqlUtil.CreateSqlCommand("dbo.ProjectSubjectNewUpdate"))
            {
                cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("SubjectId", entity.SubjectId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("SiteId", entity.SiteId));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("DataCompletionStatusId", entity.DataCompletionStatusId));
                cmd.Parameters.Add(SqlUtil.CreateBitParam("AllowDoubleDataEntry", entity.AllowDoubleDataEntry));
                cmd.Parameters.Add(SqlUtil.CreateVarcharParam("ProjectSpecificId", 80, entity.ProjectSpecificId));
                cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ScreeningDate", entity.ScreeningDate));
                cmd.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("EnrollmentDate", entity.EnrollmentDate));
                cmd.Parameters.Add(SqlUtil.CreateVarcharParam("ChangeReason", 3000, changeReason));
                cmd.Parameters.Add(SqlUtil.CreateIntParam("LastUpdateUserId", userId));
                cmd.Parameters.Add(SqlUtil.CreateDateTimeParam("LastUpdateDate", entity.LastUpdateDate, true));

                using (var sqlContext = new SqlContext(context))
                {
                    sqlContext.InitializeCommand(cmd);
                    try
                    {
                        cmd.ExecuteNonQuery();

                        entity.LastUpdateDate = SqlUtil.GetDateTimeFromOutputParameter(cmd, "LastUpdateDate");
                    }
                    catch (Exception e)
                    {
                        sqlContext.HandleException(e);
                    }
                }
            }
        }

        /// <summary>
        /// Turning off object tracking makes the context read-only in LINQ to SQL, so materialized
        /// entities are not change-tracked and cannot be submitted through it.
        /// </summary>
        private static SubjectDataContext GetDataContextForSelect()
        {
            return new SubjectDataContext
                   {                              
                       ObjectTrackingEnabled = false
                   };
        }
        /// <summary>
        /// With a caller's SqlContext, the data context shares its open connection and transaction,
        /// so reads see that transaction's uncommitted work. The transaction must be set, because
        /// ADO.NET rejects commands on a connection with a pending local transaction unless they
        /// enlist in it. A null context falls back to a standalone context.
        /// </summary>
        private static SubjectDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
            {
                return GetDataContextForSelect();
            }

            var dataContext = new SubjectDataContext(sqlContext.Connection)
                              {
                                  Transaction = sqlContext.Transaction,
                                  ObjectTrackingEnabled = false
                              };

            return dataContext;
        }

        /// <summary>
        /// Expression trees passed to CompiledQueryExecutor with their arguments in declared order.
        /// As static readonly fields, they are built once per process.
        /// </summary>
        private static class LinqQuery
        {
            internal static readonly Expression<Func<SubjectDataContext, int, int, ProjectSubject>> GetQuery = (db, projectId, subjectId) =>
                db.ProjectSubject
                  .Where(
                      ps =>
                      ps.ProjectId == projectId && ps.SubjectId == subjectId)
                  .SingleOrDefault();

            /// <summary>
            /// Inner join: a ProjectSubject row without a matching Subject row is left out of the
            /// result.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, IQueryable<ProjectSubject>>> GetListQuery = (db, projectId) =>
                from ps in db.ProjectSubject
                join s in db.Subject on ps.SubjectId equals s.SubjectId
                where ps.ProjectId == projectId
                select ps.SetReferenceId(s.ReferenceId);

            /// <summary>
            /// Projects only the status id, so no full entity is materialized.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, int, int>> GetEnrollmentStatusIdQuery = (db, projectId, subjectId) =>
                db.ProjectSubject
                  .Where(ps => ps.ProjectId == projectId && ps.SubjectId == subjectId)
                  .Select(ps => ps.EnrollmentStatusId)
                  .SingleOrDefault();

            internal static readonly Expression<Func<SubjectDataContext, int, IQueryable<ProjectSite>>> GetProjectSitesForSubjectIdQuery = (db, subjectId) =>
                db.ProjectSubject
                  .Where(ps => ps.SubjectId == subjectId)
                  .Select(ps => ProjectSite.Create(ps.ProjectId, ps.SiteId));

            internal static readonly Expression<Func<SubjectDataContext, int, int, ProjectSubject>> GetProjectSubjectQuery = (db, projectId, subjectId) =>
                db.ProjectSubject
                  .Where(ps => ps.ProjectId == projectId && ps.SubjectId == subjectId)
                  .SingleOrDefault();

            /// <summary>
            /// When subjectAccessibleOnly is false, the second condition is always true and no
            /// project is filtered out.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, bool, IQueryable<ProjectSubjectSummary>>> GetSubjectsProjectsQuery = (db, subjectId, subjectAccessibleOnly) =>
                from ps in db.ProjectSubject
                join p in db.Project on ps.ProjectId equals p.ProjectId
                where ps.SubjectId == subjectId && (!subjectAccessibleOnly || p.SubjectAccessible)
                select new ProjectSubjectSummary
                       (
                           p.ProjectId,
                           ps.SiteId,
                           ps.DataCompletionStatus,
                           ps.EnrollmentDate,
                           ps.EnrollmentStatus,
                           p.ProjectName,
                           p.NameForSubjectDataEntry,
                           // this is fairly small amount of data, so we can always get it without
                           // adding any trips to the database
                           ps.ProjectSpecificId,
                           ps.RandomizationId,
                           ps.ScreeningDate,
                           p.IsSubjectNameShown,
                           subjectId
                       );

            /// <summary>
            /// Translated to an existence test, so no entity is loaded.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, int, bool>> IsSubjectInProjectQuery = (db, projectId, subjectId) =>
                db.ProjectSubject.Any(ps => ps.ProjectId == projectId && ps.SubjectId == subjectId);

            /// <summary>
            /// Finds autocomplete values for project specific ids for a given project
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, int, string, IQueryable<string>>> ProjectSpecificIdAutocompleteQuery = (db, userId, projectId, projectSpecificIdPartial) =>
                db.ProjectSubject
                  .Where(ps => ps.ProjectSpecificId.StartsWith(projectSpecificIdPartial) && ps.ProjectId == projectId && db.UserProjectSiteRole.Any(
                      r => r.UserId == userId &&
                           r.ProjectId == ps.ProjectId &&
                           r.SiteId == ps.SiteId &&
                           (r.ExpirationDate == null || r.ExpirationDate > DateTime.Now) &&
                           (new[]
                            {
                                UserRole.QueryManagement.RoleId,
                                UserRole.Randomize.RoleId,
                                UserRole.SubjectAdministration.RoleId,
                                UserRole.SubjectManagement.RoleId,
                                UserRole.SubjectManagementReader.RoleId,
                                UserRole.SubjectManagementSecondary.RoleId,
                                UserRole.ViewSubjectsTreatment.RoleId
                            }.Contains(r.RoleId))))
                  .Select(ps => ps.ProjectSpecificId)
                  .OrderBy(ident => ident)
                  .Take(10);
        }

    }
}

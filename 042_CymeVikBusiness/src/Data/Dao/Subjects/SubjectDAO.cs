/*
 * Data access for subject records, built on LINQ to SQL contexts plus one stored-procedure search.
 * Save and both Delete overloads follow the same pattern. They gather work against a context bound
 * to a freshly opened pooled connection and a transaction, submit, then commit. On any exception
 * they roll back, and they always close the connection. Deletes are first collected into a list of
 * PersistenceBase entities and then removed one at a time. Reads use untracked contexts and run
 * expression queries from the nested LinqQuery class through CompiledQueryExecutor.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;

using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.CustomDaos;
using CymeVik.Business.Core;
using CymeVik.Business.Subjects;

using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;

using CymeVik.Data.Core;

using CymeVik.Business.Data.Core;

namespace CymeVik.Business.Data.Dao.Subjects
{
    public static class SubjectDAO
    {
        /// <summary>
        /// Loads the subject first because deletion needs the entity instance itself. A missing
        /// subject is not an error: when GetByKey returns null, the method returns without opening
        /// a connection.
        /// </summary>
        public static void Delete(int subjectId)
        {
            // DeleteCustom returns false as shown, so control always falls through to the built-in
            // delete. Making it return true would bypass everything below.
            if (DeleteCustom(subjectId))
                return;

            // int.MaxValue asks for the deepest child loading, which GetDefaultLoadOptions clamps
            // to 1. The entity comes from an untracked select context, so it must be attached to
            // the update context later before it can be deleted.
            Business.Subjects.Subject entity = GetByKey(subjectId, int.MaxValue);

            if (entity != null)
            {
                List<PersistenceBase> deletedList = new List<PersistenceBase>();

                DeleteSubject(entity, deletedList);

                SqlConnection connection = SqlConnectionFactory.Instance.Connection;

                connection.Open();
                SqlTransaction txn = connection.BeginTransaction();
                try
                {
                    // The context shares the already-open connection and the transaction, so every
                    // SubmitChanges inside DeleteEntityList runs within txn and can be undone by
                    // the rollback.
                    using (SubjectDataContext context = GetDataContextForUpdate(connection, txn))
                        DeleteEntityList(context, deletedList);

                    txn.Commit();
                }
                catch (Exception e)
                {
                    txn.Rollback();
                    // Change conflicts go to SqlUtil.HandleSqlException first. If that call
                    // returns, the bare throw rethrows the original exception with its stack trace
                    // intact.
                    if (e is System.Data.Linq.ChangeConflictException)
                        SqlUtil.HandleSqlException((System.Data.Linq.ChangeConflictException)e);
                    throw;
                }
                finally
                {
                    // Runs whether the commit succeeded or failed, so the connection from
                    // SqlConnectionFactory is always handed back closed.
                    connection.Close();
                }
            }
        }

        /// <summary>
        /// Works on a caller-supplied entity, so it skips the lookup and the DeleteCustom hook. A
        /// null obj is still added to the list and only fails later inside DeleteEntityList.
        /// </summary>
        public static void Delete(Business.Subjects.Subject obj)
        {
            List<PersistenceBase> deletedList = new List<PersistenceBase>();

            DeleteSubject(obj, deletedList);

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;

            connection.Open();
            SqlTransaction txn = connection.BeginTransaction();
            try
            {
                using (SubjectDataContext context = GetDataContextForUpdate(connection, txn))
                    DeleteEntityList(context, deletedList);

                txn.Commit();
            }
            catch (Exception e)
            {
                txn.Rollback();
                if (e is System.Data.Linq.ChangeConflictException)
                    SqlUtil.HandleSqlException((System.Data.Linq.ChangeConflictException)e);
                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        #region Delete Helper Methods

        /// <summary>
        /// Queues every subject in the set for deletion. Nothing reaches the database until
        /// DeleteEntityList processes the list.
        /// </summary>
        public static void DeleteSubjectList(SubjectDataContext context, EntitySet<CymeVik.Business.Subjects.Subject> list, List<PersistenceBase> deletedEntities)
        {
            foreach (CymeVik.Business.Subjects.Subject obj in list)
            {
                DeleteSubject(obj, deletedEntities);
            }
        }

        internal static void DeleteSubject(CymeVik.Business.Subjects.Subject obj, List<PersistenceBase> deletedEntities)
        {
            // Only records the entity; the list order decides the order of the later delete
            // statements.
            deletedEntities.Add(obj);
        }

        #endregion

        public static void Save(Business.Subjects.Subject obj)
        {
            // SaveCustom returns false as shown; a true result would make Save skip the
            // transactional write entirely.
            if (SaveCustom(obj))
                return;

            // The list is threaded through the save helpers for entities that must be removed.
            // SaveSubject itself adds nothing to it, so for a lone subject the delete pass below
            // has nothing to do.
            List<PersistenceBase> deletedList = new List<PersistenceBase>();

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;

            connection.Open();
            SqlTransaction txn = connection.BeginTransaction();
            try
            {
                using (SubjectDataContext context = GetDataContextForUpdate(connection, txn))
                {
                    // Inserts and updates are registered and submitted before the queued deletes
                    // run. Both steps share the same transaction, so they commit or roll back
                    // together.
                    SaveSubject(context, obj, deletedList);
                    context.SubmitChanges();
                    DeleteEntityList(context, deletedList);
                }

                txn.Commit();
                // Called only after a successful commit. If anything throws, Reset is skipped and
                // the object keeps the state it had before the save.
                obj.Reset();
            }
            catch (Exception e)
            {
                txn.Rollback();
                if (e is System.Data.Linq.ChangeConflictException)
                    SqlUtil.HandleSqlException((System.Data.Linq.ChangeConflictException)e);
                throw;
            }
            finally
            {
                connection.Close();
            }
        }

        #region Save Helper Methods

        /// <summary>
        /// Registers each subject in the set for insert or update on the given context; the caller
        /// must still call SubmitChanges.
        /// </summary>
        public static void SaveSubjectList(SubjectDataContext context, System.Data.Linq.EntitySet<CymeVik.Business.Subjects.Subject> list, List<PersistenceBase> deletedEntities)
        {
            foreach (CymeVik.Business.Subjects.Subject obj in list)
            {
                SaveSubject(context, obj, deletedEntities);
            }
        }

        internal static void SaveSubject(SubjectDataContext context, CymeVik.Business.Subjects.Subject obj, List<PersistenceBase> deletedEntities)
        {
            // A new object is queued for INSERT. Otherwise it is attached with its IsModified
            // flag: true makes SubmitChanges issue an UPDATE, and false attaches it as unchanged
            // so nothing is written for it.
            if (obj.IsInsert())
                context.Subject.InsertOnSubmit(obj);
            else
                context.Subject.Attach(obj, obj.IsModified);
        }

        /// <summary>
        /// Deletes entities of any mapped type, because the table is looked up from each object's
        /// GetEntityType rather than fixed to Subject.
        /// </summary>
        internal static void DeleteEntityList(SubjectDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (PersistenceBase obj in deletedEntities)
            {
                // DeleteOnSubmit needs an entity the context is tracking. The objects here come
                // from untracked contexts or callers, so each one is attached as unmodified first.
                context.GetTable(obj.GetEntityType()).Attach(obj, false);
                context.GetTable(obj.GetEntityType()).DeleteOnSubmit(obj);
                // Submitting inside the loop sends one DELETE per entity in list order. A failure
                // part-way stops the loop, and the caller's rollback then undoes the earlier
                // deletes.
                context.SubmitChanges();
            }
        }

        #endregion

        /// <summary>
        /// Returns null when no row has this SubjectId. childDepth only selects which cached load
        /// options are applied.
        /// </summary>
        public static Business.Subjects.Subject GetByKey(int subjectId, int childDepth)
        {
            using (SubjectDataContext context = GetDataContextForSelect())
            {
                // Load options must be set before the context runs its first query.
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, subjectId);
            }
        }

        #region DataLoadOptions Methods

        /// <summary>
        /// Depths of 1 or more all map to cache key 1; 0 and negative values pass through
        /// unchanged. For example, GetByKey's int.MaxValue becomes 1, while 0 keeps its own cache
        /// entry.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            //We currently have this the same for all depths, as we only have one level. 
            //  But add in to be able to quickly expand it later on.
            if (childDepth >= 1)
                childDepth = 1;

            // Load options are shared through LoadOptionsCache under the key ("SubjectDAO",
            // depth), so the options are built only on a cache miss.
            DataLoadOptions options = LoadOptionsCache.Get("SubjectDAO", childDepth);
            if (options != null)
                return options;

            //Create new option
            options = new DataLoadOptions();

            // The instance returned by Add is used rather than the local one, so callers get
            // whatever the cache holds for that key.
            options = LoadOptionsCache.Add("SubjectDAO", childDepth, options);

            return options;
        }

        #endregion

        #region Context Methods

        private static SubjectDataContext GetDataContextForUpdate()
        {
            return new SubjectDataContext() { DeferredLoadingEnabled = false };
        }

        /// <summary>
        /// DeferredLoadingEnabled is off, so navigation properties are not lazily queried while
        /// entities are being submitted.
        /// </summary>
        private static SubjectDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
        {
            return new SubjectDataContext(connection)
            {
                Transaction = transaction,
                DeferredLoadingEnabled = false
            };
        }

        private static SubjectDataContext GetDataContextForSelect()
        {
            // With tracking off, the context only reads. Entities it returns must be attached to
            // an update context before any insert, update or delete.
            return new SubjectDataContext() { ObjectTrackingEnabled = false };
        }

        private static SubjectDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
        {
            SubjectDataContext context = new SubjectDataContext(connection);
            // A null transaction leaves the context's Transaction unset rather than assigning
            // null.
            if (transaction != null)
                context.Transaction = transaction;

            context.ObjectTrackingEnabled = false;
            return context;
        }

        #endregion

        #region Member Methods

        /// <summary>
        /// True when at least one SubjectProject row carries this ProjectId.
        /// </summary>
        public static bool DoesProjectHaveAnySubjects(int projectId)
        {
            using (SubjectDataContext context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.DoesProjectHaveSubjectsQuery, projectId);
            }
        }

        /// <summary>
        /// Runs the dbo.SubjectSearchSelect stored procedure. All rows are read into the list
        /// before the finally block closes the connection, so the results stay usable after return.
        /// </summary>
        public static List<SubjectSearchResult> FindSubjects(SubjectSearchParameters parameters)
        {
            SqlCommand command = GetSubjectSearchCommand(parameters);

            SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            command.Connection = connection;
            connection.Open();
            try
            {
                // The reader is disposed before the connection is closed in the finally block.
                using (SqlDataReader reader = command.ExecuteReader())
                {
                    return ReadSubjectSearchResults(reader, parameters);
                }
            }
            finally
            {
                connection.Close();
            }
        }

        public static List<SubjectSearchResult> GetAllSubjectsInProject(int projectId)
        {
            using (SubjectDataContext context = GetDataContextForSelect())
            {
                // ToList forces the query to run while the context is still alive, because a
                // deferred IQueryable would fail once the context is disposed.
                return CompiledQueryExecutor.Execute(context, LinqQuery.FindAllInProject, projectId).ToList();
            }
        }

        public static List<NotificationLogResult> GetNotifications(string referenceId, DateTime fromDate, DateTime toDate)
        {
            using (SubjectDataContext context = GetDataContextForSelect())
            {
                return
                    CompiledQueryExecutor.Execute(context, LinqQuery.FindNotificationsQuery, referenceId, fromDate, toDate
                        ).ToList();
            }
        }

        /// <summary>
        /// The query uses Single, so an unknown subjectId throws instead of returning null.
        /// </summary>
        public static string GetReferenceIdFromSubjectId(int subjectId)
        {
            using (SubjectDataContext context = GetDataContextForSelect())
            {
                string result = CompiledQueryExecutor.Execute(context, LinqQuery.FindBySubjectId, subjectId);


                return result;
            }
        }

        /// <summary>
        /// The comparison is case-insensitive because both sides are lowered. The result is null
        /// when nothing matches, and more than one match makes SingleOrDefault throw.
        /// </summary>
        public static int? GetSubjectIdFromProjectSpecific(int projectId, String projectSpecificId)
        {
            using (SubjectDataContext context = GetDataContextForSelect())
            {
                int? result = CompiledQueryExecutor.Execute(context, LinqQuery.FindByProjectSpecificId, projectId, projectSpecificId);


                return result;
            }
        }

        /// <summary>
        /// The reference id lookup is scoped to one customer and is case-insensitive. The result is
        /// null when there is no match.
        /// </summary>
        public static int? GetSubjectIdFromReferenceId(int customerId, string referenceId)
        {
            using (SubjectDataContext context = GetDataContextForSelect())
            {
                int? result = CompiledQueryExecutor.Execute(context, LinqQuery.FindByReferenceId, customerId, referenceId);


                return result;
            }
        }
        #endregion

        #region Compiled Queries

        /// <summary>
        /// Holds the query expressions as static fields so each one is built once.
        /// CompiledQueryExecutor.Execute then receives it together with the context and the
        /// arguments.
        /// </summary>
        static class LinqQuery
        {

            /// <summary>
            /// SingleOrDefault yields null for no row and throws if the key matched several rows.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, Business.Subjects.Subject>> GetByKey =
                (SubjectDataContext context, int subjectId) =>
                    context.Subject.Where(w => w.SubjectId == subjectId).SingleOrDefault();
            internal static readonly Expression<Func<SubjectDataContext, int, bool>> DoesProjectHaveSubjectsQuery =
                (SubjectDataContext context, int projectId) =>
                    context.SubjectProject.Any(p => p.ProjectId == projectId);
            /// <summary>
            /// One result is produced per subject-project link in the project. The screening-date
            /// argument is always null, and the interval and due-date fields come from the first
            /// DueDates row of each link. Results are ordered by ReferenceId.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, IQueryable<SubjectSearchResult>>> FindAllInProject =
                (SubjectDataContext context, int projectId) =>
                    from p in context.SubjectProject
                    where p.ProjectId == projectId
                    select new SubjectSearchResult(p.Subject.IsSubjectNameShown, p.SubjectId, p.Subject.ReferenceId, p.Subject.FirstName,
                        p.Subject.LastName, p.ProjectId, p.ProjectSpecificId, p.Project.ProjectName, p.EnrollmentDate,
                        null, p.DueDates.First().StudyInterval.IntervalId, p.DueDates.First().StudyInterval.IntervalName,
                        p.DueDates.First().DueDate, p.DueDates.First().DaysOverDue) into projectData
                    orderby projectData.ReferenceId
                    select projectData;
            /// <summary>
            /// Casting to int? lets SingleOrDefault return null rather than 0 when there is no
            /// match.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, string, int?>> FindByProjectSpecificId =
                (SubjectDataContext context, int projectId, string projectSpecificId) =>
                    context.SubjectProject.Where(w => w.ProjectId == projectId && w.ProjectSpecificId.ToLower() == projectSpecificId.ToLower()).Select( s => (int?)s.Subject.SubjectId ).SingleOrDefault();
            internal static readonly Expression<Func<SubjectDataContext, int, string, int?>> FindByReferenceId =
                (SubjectDataContext context, int customerId, string referenceId) =>
                    context.Subject.Where(w => w.CustomerId == customerId && w.ReferenceId.ToLower() == referenceId.ToLower()).Select( s => (int?)s.SubjectId).SingleOrDefault();
            internal static readonly Expression<Func<SubjectDataContext, int, string>> FindBySubjectId =
                (SubjectDataContext context, int subjectId) =>
                    context.Subject.Where(w => w.SubjectId == subjectId).Select(s => s.ReferenceId).Single();
            /// <summary>
            /// Notifications are linked to subjects by joining ObjectKey to SubjectProjectId. The
            /// date filter is half-open, so fromDate at midnight and toDate at the next midnight
            /// cover exactly one day. Results are ordered newest first.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, string, DateTime, DateTime, IQueryable<NotificationLogResult>>> FindNotificationsQuery =
                (SubjectDataContext context, string referenceId, DateTime fromDate, DateTime toDate) =>
                    from nl in context.NotificationLog
                    join sp in context.SubjectProject
                    on nl.ObjectKey equals sp.SubjectProjectId
                    where nl.SendReferenceId == referenceId && nl.SendDateTime >= fromDate && nl.SendDateTime < toDate
                    && nl.NotificationTypeKey == nl.NotificationType.NotificationTypeKey
                    select new NotificationLogResult(nl.NotificationLogId, nl.SendReferenceId, nl.SendDateTime, nl.SendMessage, nl.OrganizationName,
                        nl.CreatedByName, nl.CreatedByReferenceId, nl.SendToReferenceId, nl.SendToDisplayName, nl.NotificationTypeKey,
                        nl.NotificationType.NotificationTypeName, nl.ObjectKey, sp.TreatmentId, sp.Subject.ReferenceId, sp.Subject.SubjectId) into subjectProjectNotifications
                    orderby subjectProjectNotifications.SentDateTime descending
                    select subjectProjectNotifications;

        }

        #endregion

        #region Static Helper Methods
        private static bool DeleteCustom(int subjectId)
        {
                return false;
        }

        /// <summary>
        /// Only childDepth is forwarded, so every source method currently gets the default options.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        private static SqlCommand GetSubjectSearchCommand(SubjectSearchParameters parameters)
        {
            // The procedure receives the search filters, plus six role ids taken from UserRoleEnum
            // rather than from the parameters.
            SqlCommand command = SqlUtil.CreateSqlCommand("dbo.SubjectSearchSelect");

            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", parameters.UserId));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", parameters.CustomerId));
            // Nullable parameters let the procedure receive no value for optional filters such as
            // ProjectId and the date bounds.
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", parameters.ProjectId));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId1", UserRoleEnum.SUBJECT_MANAGEMENT.IntValue));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId2", UserRoleEnum.SUBJECT_MANAGEMENT_READER.IntValue));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId3", UserRoleEnum.SUBJECT_MANAGEMENT_SECONDARY.IntValue));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId4", UserRoleEnum.SUBJECT_ADMINISTRATION.IntValue));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId5", UserRoleEnum.RANDOMIZE.IntValue));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId6", UserRoleEnum.VIEW_SUBJECTS_TREATMENT.IntValue));
            // The text filters are sent as varchar parameters with a declared size of 81.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ReferenceId", 81, parameters.ReferenceId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FirstName", 81, parameters.FirstName));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("LastName", 81, parameters.LastName));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ProjectSpecificId", 81, parameters.ProjectSpecificId));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("FromScreeningDate", parameters.FromScreeningDate));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ToScreeningDate", parameters.ToScreeningDate));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("FromEnrollmentDate", parameters.FromEnrollmentDate));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ToEnrollmentDate", parameters.ToEnrollmentDate));
            command.Parameters.Add(SqlUtil.CreateTinyIntParam("OnlyShowDueSubjects", parameters.OnlyShowDueSubjects));

            return command;
        }

        /// <summary>
        /// Columns are read by name, so the procedure's result set must keep these column names. An
        /// empty result set yields an empty list, never null.
        /// </summary>
        private static List<SubjectSearchResult> ReadSubjectSearchResults(SqlDataReader reader, SubjectSearchParameters parameters)
        {
            List<SubjectSearchResult> searchResults = new List<SubjectSearchResult>();

            while (reader.Read())
            {
                bool isSubjectNameShown = SqlUtil.ReadTinyIntAsBool(reader, "IsSubjectNameShown");
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                string referenceId = SqlUtil.ReadStringValue(reader, "ReferenceId", false);
                string firstName = SqlUtil.ReadStringValue(reader, "FirstName", false);
                string lastName = SqlUtil.ReadStringValue(reader, "LastName", false);
                int? projectId = SqlUtil.ReadNullableIntValue(reader, "ProjectId");
                string projectSpecificId = SqlUtil.ReadStringValue(reader, "ProjectSpecificId", false);
                string projectName = SqlUtil.ReadStringValue(reader, "ProjectName", false);
                DateTime? enrollmentDate = SqlUtil.ReadNullableDateTimeValue(reader, "EnrollmentDate");
                DateTime? screeningDate = SqlUtil.ReadNullableDateTimeValue(reader, "ScreeningDate");
                int? intervalId = SqlUtil.ReadNullableIntValue(reader, "IntervalId");
                string intervalName = SqlUtil.ReadStringValue(reader, "IntervalName", false);
                DateTime? dueDate = SqlUtil.ReadNullableDateTimeValue(reader, "DueDate");
                int? daysOverDue = SqlUtil.ReadNullableIntValue(reader, "DaysOverDue");
                // The same ShowNamesForSubjectsNotInAnyProject value from the search parameters is
                // passed to every row, alongside that row's own IsSubjectNameShown flag.
                SubjectSearchResult subjectRecord = new SubjectSearchResult(
                    parameters.ShowNamesForSubjectsNotInAnyProject,
                    isSubjectNameShown,
                    subjectId,
                    referenceId,
                    firstName,
                    lastName,
                    projectId,
                    projectSpecificId,
                    projectName,
                    enrollmentDate,
                    screeningDate,
                    intervalId,
                    intervalName,
                    dueDate,
                    daysOverDue);
                searchResults.Add(subjectRecord);
            }

            return searchResults;
        }

        private static bool SaveCustom(Business.Subjects.Subject obj)
        {
            return false;
        }

        #endregion
    }
}

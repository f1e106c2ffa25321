/*
 * Reads, writes and deletes subject records in the database, and runs subject searches and view
 * logging through stored procedures. Writes go through a change-tracking LINQ to SQL context that
 * can join the caller's connection and transaction through a SqlContext. Reads use a non-tracking
 * context, either standalone or on the caller's connection, and run through precompiled query
 * expressions. The detailed search first reads subject rows and then encounter rows from a second
 * result set. SearchResultsCombiner then hangs each encounter on its matching subject result, so
 * the subject list returned is the same list that was read first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Subjects;
using CymeVik.Business.Users;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Subjects
{
    /// <summary>
    /// All members are static and keep no state between calls apart from the shared load-options
    /// cache. Each call builds its own data context or command, and disposes of it or closes it,
    /// before returning.
    /// </summary>
    public static class SubjectDAO
    {
        #region Private Types

        /// <summary>
        /// Attaches encounter rows to the subject search results they belong to, matching on
        /// subject id and project id. An instance is used for a single Combine call, because the
        /// dictionary and the last-match field are rebuilt or overwritten on each call.
        /// </summary>
        private sealed class SearchResultsCombiner
        {
            #region Public Methods

            /// <summary>
            /// Adds encounters to the existing SubjectSearchResult objects in place and returns
            /// nothing. The caller's subject list therefore carries the encounters afterwards. An
            /// encounter with no matching subject result is dropped without any error.
            /// </summary>
            public void Combine(
                IList<SubjectSearchResult> subjectDataList,
                List<SubjectSearchResultEncounterData> encounterDataList)
            {
                // Each result is used as both key and value, so a probe object that compares equal
                // can retrieve the real instance. Matching works only if SubjectSearchResult
                // equality and hashing treat two results with the same subject id and project id
                // as equal. Duplicate equal results in the list make ToDictionary throw.
                _subjectDictionary = subjectDataList.ToDictionary(s => s, s => s);
                foreach (var encounterData in encounterDataList)
                {
                    // A throwaway probe is built from just the two key ids so that it can be
                    // compared with the previous match and used as a dictionary key.
                    var tempSubjectData = new SubjectSearchResult(encounterData.SubjectId, encounterData.ProjectId);

                    SubjectSearchResult subjectData;
                    // Consecutive encounter rows for the same subject and project reuse the last
                    // match and skip the hash lookup. For rows ordered as A, A, A, B, only two
                    // lookups run.
                    if (tempSubjectData.Equals(_currentSubjectData))
                    {
                        subjectData = _currentSubjectData;
                    }
                    else
                    {
                        // When there is no match, subjectData is left null and the cache is set to
                        // null. The next row then does a fresh lookup, because the probe will not
                        // compare equal to null.
                        _subjectDictionary.TryGetValue(tempSubjectData, out subjectData);
                        _currentSubjectData = subjectData;
                    }

                    // The null-conditional add is what silently skips encounters whose subject and
                    // project pair was not among the subject rows.
                    subjectData?.Encounters.Add(encounterData);
                }
            }

            #endregion

            #region Private Fields

            /// <summary>
            /// Holds the most recent successful lookup, or null after a miss. It lets runs of
            /// encounters for one subject avoid the dictionary.
            /// </summary>
            private SubjectSearchResult _currentSubjectData;

            /// <summary>
            /// This initial empty dictionary is replaced on the first line of Combine.
            /// </summary>
            private Dictionary<SubjectSearchResult, SubjectSearchResult> _subjectDictionary =
                new Dictionary<SubjectSearchResult, SubjectSearchResult>();

            #endregion
        }

        #endregion

        #region Delete Methods

        /// <summary>
        /// Deletes a subject by id. When the id does not resolve to a stored subject, the call
        /// returns without touching the database.
        /// </summary>
        public static void Delete(int subjectId, SqlContext context = null)
        {
            // DeleteCustom always returns false, so execution always continues to the generic
            // delete path.
            if (DeleteCustom(subjectId, context)) return;

            // The lookup runs on the caller's connection and transaction when one is given, so it
            // sees rows written earlier in that transaction.
            var entity = SubjectDAO.Get(subjectId, context);

            // A missing subject is treated as already deleted, so no exception is raised.
            if (entity == null)
                return;

            var deleteList = new List<PersistenceBase>();

            // Only the subject entity itself is queued, because DeleteSubject adds no related
            // rows.
            DeleteSubject(entity, deleteList);

            // The SqlContext wraps the caller's context when one is given, so the delete can share
            // the caller's connection and transaction.
            using (var localContext = new SqlContext(context))
            {
                try
                {
                    using (var dataContext = GetDataContextForUpdate(localContext))
                    {
                        DeleteEntityList(dataContext, deleteList);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure is passed to the SqlContext. Whether it is rethrown or rolled
                    // back is decided there, not here.
                    localContext.HandleException(ex);
                }
            }
        }

        /// <param name="context">INTERNAL USE ONLY - Can be NULL</param>
        public static void Delete(Subject entity, SqlContext context = null)
        {
            // Unlike the id overload, this skips DeleteCustom and any existence check. The given
            // entity is attached and deleted directly, so it must correspond to an existing row
            // for the delete to affect anything.
            var deleteEntityList = new List<PersistenceBase>();
            DeleteSubject(entity, deleteEntityList);

            // The same context-wrapping and exception handling is used as in the id overload.
            using (var localContext = new SqlContext(context))
            {
                try
                {
                    using (var dataContext = GetDataContextForUpdate(localContext))
                    {
                        DeleteEntityList(dataContext, deleteEntityList);
                    }
                }
                catch (Exception ex)
                {
                    localContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Queues every subject in the sequence for deletion without touching the database. The
        /// caller later passes the filled list to DeleteEntityList.
        /// </summary>
        internal static void DeleteSubjectList(IEnumerable<Subject> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                DeleteSubject(entity, deletedEntities);
            }
        }

        /// <summary>
        /// Only appends to the list. Nothing is deleted until DeleteEntityList submits it.
        /// </summary>
        internal static void DeleteSubject(Subject entity, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(entity);
        }

        #endregion

        #region Save Methods

        /// <param name="context">INTERNAL USE ONLY - Can be NULL</param>
        public static void Save(Subject entity, SqlContext context = null)
        {
            // SaveCustom always returns false, so the LINQ to SQL save path below always runs.
            if (SaveCustom(entity, context)) return;

            // Collects entities to delete during the save. SaveSubject never adds to it, so the
            // later DeleteEntityList call has nothing to process.
            var delList = new List<PersistenceBase>();
            using (var localContext = new SqlContext(context))
            {
                try
                {
                    using (var dataContext = GetDataContextForUpdate(localContext))
                    {
                        // Only queues the insert or attach. No SQL runs until SubmitChanges.
                        SaveSubject(dataContext, entity, delList);

                        // The insert or update is submitted before any queued deletes, so writes
                        // happen first and deletes happen after in the same context and
                        // transaction.
                        dataContext.SubmitChanges();
                        DeleteEntityList(dataContext, delList);
                    }
                    // Reset runs only after a successful submit and after the data context is
                    // disposed. On failure the entity keeps its insert or modified state, so a
                    // retry sees it unchanged.
                    entity.Reset();
                }
                catch (Exception ex)
                {
                    localContext.HandleException(ex);
                }
            }
        }

        /// <summary>
        /// Queues each subject in the set for insert or update on the given context. The caller
        /// must still call SubmitChanges.
        /// </summary>
        public static void SaveSubjectList(SubjectDataContext context, EntitySet<Subject> list,
            List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in list)
            {
                SaveSubject(context, entity, deletedEntities);
            }
        }

        //do not call this method unless you are in a transaction
        internal static void SaveSubject(SubjectDataContext context, Subject entity,
            List<PersistenceBase> deletedEntities)
        {
            // IsInsert picks between a new row and an existing one. A subject wrongly reported as
            // new would be inserted as a duplicate or fail on key constraints.
            if (entity.IsInsert())
            {
                context.Subject.InsertOnSubmit(entity);
            }
            else
            {
                // When IsModified is true, LINQ to SQL treats the attached entity as changed and
                // writes it on submit. When it is false, the entity is attached as unchanged and
                // no update is issued unless it changes later.
                context.Subject.Attach(entity, entity.IsModified);
            }
        }

        /// <summary>
        /// Each entity is attached as unchanged, marked for deletion and submitted immediately.
        /// That gives one round trip per entity, in list order. If one delete fails, the earlier
        /// ones have already been sent within the context's transaction.
        /// </summary>
        internal static void DeleteEntityList(SubjectDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in deletedEntities)
            {
                // The target table is chosen from the type the entity reports, so one list can mix
                // entity types. Attaching first is needed because DeleteOnSubmit requires an
                // entity the context is tracking.
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                // Submitting inside the loop makes each delete run before the next entity is
                // attached.
                context.SubmitChanges();
            }
        }

        #endregion

        #region Fetch Methods

        /// <summary>
        /// Loads one subject by primary key and returns null when none exists. This always uses a
        /// fresh standalone connection, unlike Get, which can join a caller's SqlContext.
        /// </summary>
        public static Subject GetByKey(int subjectId, int childDepth)
        {
            using (var context = GetDataContextForSelect())
            {
                // LINQ to SQL requires load options to be set before the context runs any query.
                // Every childDepth of zero or above maps to the same cached options.
                context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, subjectId);
            }
        }

        /// <summary>
        /// Holds the query expressions as static readonly fields so they are built once and reused
        /// by CompiledQueryExecutor on each call.
        /// </summary>
        private static class LinqQuery
        {
            /// <summary>
            /// Returns the first subject with the key, or null when there is none.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, Subject>> GetByKey =
                (SubjectDataContext context, int subjectId) =>
                    context.Subject.FirstOrDefault(item => item.SubjectId == subjectId);

            /// <summary>
            /// True when at least one subject row has a project link to the given project. Links
            /// whose subject row is missing are not counted.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, bool>> DoesProjectHaveSubjectsQuery =
                (SubjectDataContext context, int projectId) =>
                    context.Subject.Any(item => context.ProjectSubject.Any(item2 => item2.SubjectId == item.SubjectId && item2.ProjectId == projectId));

            /// <summary>
            /// Counts project-subject link rows for the project, not distinct subjects. The result
            /// is 0 for a project with no links.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, int>> GetCountInProjectQuery =
                (SubjectDataContext context, int projectId) =>
                    context.ProjectSubject.Count(item => item.ProjectId == projectId);

            /// <summary>
            /// Returns the subject's customer id, or null when no subject has the given id.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, int?>> GetSubjectsCustomerIdQuery =
                (SubjectDataContext context, int subjectId) =>
                    (from subject in context.Subject
                     where (subject.SubjectId == subjectId)
                     select subject.CustomerId)
                    .FirstOrDefault();

            /// <summary>
            /// Selecting a non-nullable int with FirstOrDefault yields 0 when the subject is not
            /// linked to the project. Callers therefore cannot tell a missing link from a status id
            /// of 0.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, int, int>>
                GetSubjectEnrollmentStatusQuery = (SubjectDataContext context, int projectId,
                    int subjectId) =>
                    (from s in context.ProjectSubject
                     where (s.SubjectId == subjectId && s.ProjectId == projectId)
                     select s.EnrollmentStatusId)
                    .FirstOrDefault();

            /// <summary>
            /// Produces one result per project link, inner-joined to the site, so links whose site
            /// row is missing are excluded. The sixth constructor argument, which the
            /// stored-procedure reader fills from HasPhoto, is computed here as whether any user
            /// tied to the subject owns any document.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, IQueryable<SubjectSearchResult>>>
                FindAllInProjectQuery = (SubjectDataContext context, int projectId) =>
                    from subject in context.Subject
                    join subjectProject in context.ProjectSubject on subject.SubjectId equals subjectProject.SubjectId
                    join site in context.Site on subjectProject.SiteId equals site.SiteId
                    where (subjectProject.ProjectId == projectId)
                    select new SubjectSearchResult(subject.CustomerId,
                                                   subject.SubjectId,
                                                   subject.ReferenceId,
                                                   subject.FirstName,
                                                   subject.LastName,
                                                   context.User.Any(u => u.SubjectId == subject.SubjectId && context.Document.Any(d => d.UserId == u.UserId)),
                                                   subjectProject.ProjectId,
                                                   subjectProject.ProjectSpecificId,
                                                   subjectProject.SiteId,
                                                   site.SiteName,
                                                   subjectProject.EnrollmentDate,
                                                   subjectProject.ScreeningDate,
                                                   (DataCompletionStatus)subjectProject.DataCompletionStatusId); // end of query

            /// <summary>
            /// A null projectId matches links in every project. Only projects where the user holds
            /// some project site role are returned, ordered by project id so that the lowest
            /// project id comes first when several projects share the same project-specific id.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, int?, string, IQueryable<ProjectIdSubjectId>>>
                FindByProjectSpecificId =
                    (SubjectDataContext context, int userId, int? projectId, string projectSpecificId) =>
                        from subject in context.Subject
                        join subjectProject in context.ProjectSubject on subject.SubjectId equals subjectProject.SubjectId
                        where (subjectProject.ProjectSpecificId == projectSpecificId &&
                               (projectId == null || subjectProject.ProjectId == projectId) &&
                               context.UserProjectSiteRole.Any(item2 => item2.ProjectId == subjectProject.ProjectId &&
                                   item2.UserId == userId)) // get one subject if multiple projects share the same id
                        orderby subjectProject.ProjectId
                        select new ProjectIdSubjectId(subjectProject.ProjectId, subject.SubjectId);

            /// <summary>
            /// Returns the first subject id with this randomization id in the project, or null. The
            /// cast to int? is what lets FirstOrDefault return null instead of 0.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, string, int?>> FindByRandomizationId =
                (SubjectDataContext context, int projectId, string randomizationId) =>
                    (from subjectProject in context.ProjectSubject
                     where
                         subjectProject.ProjectId == projectId &&
                         subjectProject.RandomizationId == randomizationId
                     select (int?)subjectProject.SubjectId)
                    .FirstOrDefault(); // end of query


            /// <summary>
            /// Returns the first subject id with this reference id within the customer, or null
            /// when none matches.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, string, int?>> FindByReferenceId =
                (SubjectDataContext context, int customerId, string referenceId) =>
                    (from subject in context.Subject
                     where subject.CustomerId == customerId && subject.ReferenceId == referenceId
                     select (int?)subject.SubjectId)
                    .FirstOrDefault(); // end of query

            /// <summary>
            /// Returns distinct first names starting with the prefix across all of the customer's
            /// subjects. No user or project filter is applied.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, string, IQueryable<string>>>
                FirstNameAutocompleteQuery = (SubjectDataContext context, int customerId,
                    string firstNameStartsWith) =>
                    (from subject in context.Subject
                     where
                         subject.CustomerId == customerId &&
                         subject.FirstName.StartsWith(firstNameStartsWith)
                     select subject.FirstName)
                    .Distinct(); // end of query

            /// <summary>
            /// Returns distinct first names for subjects of the customer linked to the project, and
            /// only when the user holds a role in that project. Otherwise the list is empty.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, int, int, string, IQueryable<string>>>
                FirstNameInProjectAutocompleteQuery =
                    (SubjectDataContext context, int userId, int customerId, int projectId,
                        string firstNameStartsWith) =>
                        (from subjectProject in context.ProjectSubject
                         join subject in context.Subject on subjectProject.SubjectId equals subject.SubjectId
                         where
                             subject.CustomerId == customerId &&
                             subjectProject.ProjectId == projectId &&
                             context.UserProjectSiteRole.Any(item2 => item2.ProjectId == subjectProject.ProjectId && item2.UserId == userId) && //check that user belongs to project
                             subject.FirstName.StartsWith(firstNameStartsWith)
                         select subject.FirstName)
                        .Distinct();

            /// <summary>
            /// The last-name counterpart of the customer-wide first-name query, with the same scope
            /// and no user filter.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, string, IQueryable<string>>>
                LastNameAutocompleteQuery = (SubjectDataContext context, int customerId,
                    string lastNameStartsWith) =>
                    (from subject in context.Subject
                     where
                         subject.CustomerId == customerId &&
                         subject.LastName.StartsWith(lastNameStartsWith)
                     select subject.LastName)
                    .Distinct();

            /// <summary>
            /// The last-name counterpart of the project-scoped first-name query, requiring the user
            /// to hold a role in the project.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, int, int, string, IQueryable<string>>>
                LastNameInProjectAutocompleteQuery =
                    (SubjectDataContext context, int userId, int customerId, int projectId, string lastNameStartsWith) =>
                        (from subjectProject in context.ProjectSubject
                         join subject in context.Subject on subjectProject.SubjectId equals subject.SubjectId
                         where
                             subject.CustomerId == customerId &&
                             subjectProject.ProjectId == projectId &&
                             context.UserProjectSiteRole.Any(item2 => item2.ProjectId == subjectProject.ProjectId && item2.UserId == userId) && //check that user belongs to project
                             subject.LastName.StartsWith(lastNameStartsWith)
                         select subject.LastName)
                        .Distinct();

            /// <summary>
            /// Returns distinct reference ids with the prefix across the customer's subjects,
            /// without any user or project restriction.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, string, IQueryable<string>>>
                ReferenceIdAutocompleteQuery = (SubjectDataContext context, int customerId,
                    string referenceIdStartsWith) =>
                    (from subject in context.Subject
                     where
                         subject.CustomerId == customerId && subject.ReferenceId.StartsWith(referenceIdStartsWith)
                     select subject.ReferenceId)
                    .Distinct();

            /// <summary>
            /// Returns distinct reference ids with the prefix among subjects linked to the project,
            /// limited to projects where the user holds a role.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, int, int, string, IQueryable<string>>>
                ReferenceIdInProjectAutocompleteQuery =
                    (SubjectDataContext context, int userId, int customerId, int projectId,
                        string referenceIdStartsWith) =>
                        (from subjectProject in context.ProjectSubject
                         join subject in context.Subject on subjectProject.SubjectId equals subject.SubjectId
                         where
                             subject.CustomerId == customerId &&
                             subjectProject.ProjectId == projectId &&
                             context.UserProjectSiteRole.Any(item2 => item2.ProjectId == subjectProject.ProjectId && item2.UserId == userId) && //check that user belongs to project
                             subject.ReferenceId.StartsWith(referenceIdStartsWith)
                         select subject.ReferenceId)
                        .Distinct();

            /// <summary>
            /// Returns the project's link rows that have no project-specific id yet, as full
            /// ProjectSubject entities.
            /// </summary>
            internal static readonly Expression<Func<SubjectDataContext, int, IQueryable<ProjectSubject>>>
                FindWithNoProjectSpecificId =
                    (SubjectDataContext context, int projectId) =>
                        from projectSubject in context.ProjectSubject
                        where projectSubject.ProjectId == projectId && projectSubject.ProjectSpecificId == null
                        select projectSubject;
        }

        /// <summary>
        /// Returns empty load options, so no related entities are eagerly loaded. The options are
        /// cached per depth key, so at most one instance per distinct key is built. Negative depths
        /// are kept as their own keys; for example -1 stays -1 while 3 becomes 0.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            //anything greater than or equal to zero is the same.  by consolidating them we will only cache one set of loadOptions
            if (childDepth > 0) childDepth = 0;

            // Serves the cached instance when one exists for this class and depth.
            var loadOptions = LoadOptionsCache.Get("SubjectDAO", childDepth);
            if (loadOptions != null) return loadOptions;

            loadOptions = new DataLoadOptions();

            // Uses the instance returned by the cache rather than the local one, so callers get
            // whatever the cache holds for this key.
            loadOptions = LoadOptionsCache.Add("SubjectDAO", childDepth, loadOptions);

            return loadOptions;
        }

        /// <summary>
        /// A standalone tracking context on its own connection, with lazy loading of related
        /// entities turned off so that attached entities do not trigger extra queries.
        /// </summary>
        private static SubjectDataContext GetDataContextForUpdate()
        {
            return new SubjectDataContext()
            { DeferredLoadingEnabled = false };
        }

        /// <summary>
        /// With a SqlContext, the data context reuses that connection and transaction, so its
        /// SubmitChanges joins the caller's unit of work.
        /// </summary>
        private static SubjectDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            // Without a SqlContext, the write runs on a standalone context outside any caller
            // transaction.
            if (sqlContext == null)
                return SubjectDAO.GetDataContextForUpdate();

            // The transaction must be assigned because a DataContext built on an existing
            // connection does not enlist in the caller's transaction by itself.
            return new SubjectDataContext(sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                DeferredLoadingEnabled = false
            };
        }

        /// <summary>
        /// Object tracking is off, so entities read here are not change-tracked and this context
        /// cannot submit changes.
        /// </summary>
        private static SubjectDataContext GetDataContextForSelect()
        {
            return new SubjectDataContext()
            { ObjectTrackingEnabled = false };
        }

        /// <summary>
        /// The read-only equivalent of the update factory. It reuses the caller's connection and
        /// transaction so that reads can see uncommitted writes made earlier in that transaction.
        /// </summary>
        private static SubjectDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
                return GetDataContextForSelect();

            return new SubjectDataContext(sqlContext.Connection)
            {
                Transaction = sqlContext.Transaction,
                ObjectTrackingEnabled = false
            };
        }

        /// <summary>
        /// Always runs on a fresh standalone connection, so it does not see uncommitted rows from a
        /// caller's transaction.
        /// </summary>
        public static bool DoesProjectHaveAnySubjects(int projectId)
        {
            using (var context = SubjectDAO.GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.DoesProjectHaveSubjectsQuery, projectId);
            }
        }

        /// <summary>
        /// Logs that a user viewed a subject or project screen and returns the new view row id. It
        /// returns null when there is no user, and null when the insert fails and HandleException
        /// does not rethrow.
        /// </summary>
        public static int? RecordSubjectView(SqlContext context, int? userId, int projectId, int? subjectId,
            SubjectViewType viewType)
        {
            // Anonymous views are not recorded at all.
            if (!userId.HasValue) return null;
            //check that if the subjectId is not a valid Id, that the viewType does not apply
            if (!EntityIdManager.IsIdForPersistedEntity(subjectId))
            {
                // These view types are tied to one subject, so they require a persisted subject
                // id. Other view types may be logged with a missing or unsaved subject id.
                if (viewType == SubjectViewType.AdverseEventReport ||
                    viewType == SubjectViewType.DoubleDataEntryReport ||
                    viewType == SubjectViewType.EncounterVariableValues ||
                    viewType == SubjectViewType.SubjectAuditLogReport ||
                    viewType == SubjectViewType.SecondaryEncounterVariableValues ||
                    viewType == SubjectViewType.SubjectVariableValues)
                {
                    throw new Exception(string.Format(
                        "A valid Subject Id ({0}) must be provided to record view for {1}", subjectId, viewType));
                }
            }

            // The parameters are named to match the stored procedure's parameters.
            var command = SqlUtil.CreateSqlCommand("dbo.SubjectViewInsert");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId.Value, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SubjectId", subjectId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("ViewTypeId", (int)viewType, false));
            // The final argument differs from the other parameters. The procedure's new row id is
            // read back from this parameter after execution.
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectViewId", 0, true));

            // Wraps the caller's context when one is given, so the insert can share the caller's
            // transaction.
            using (var localContext = new SqlContext(context, false))
            {
                localContext.InitializeCommand(command);
                try
                {
                    command.ExecuteNonQuery();

                    // The returned id can be passed to DeleteSubjectView to remove this log entry.
                    return SqlUtil.GetIntFromOutputParameter(command, "SubjectViewId");
                }
                catch (Exception ex)
                {
                    // If HandleException returns instead of throwing, the caller receives null.
                    localContext.HandleException(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Removes one view log row by its id through a stored procedure.
        /// </summary>
        public static void DeleteSubjectView(int subjectViewId)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SubjectViewDelete");
            command.Parameters.Add(SqlUtil.CreateIntParam("SubjectViewId", subjectViewId, false));

            // The command is run inside a context supplied by SqlContext.Execute. This method
            // never passes or receives a caller's transaction.
            SqlContext.Execute(context =>
            {
                context.InitializeCommand(command);
                command.ExecuteNonQuery();
            });
        }

        /// <summary>
        /// Runs the paged free-text subject search and returns one page of identities plus the
        /// total match count. It accepts at most 12 project site roles.
        /// </summary>
        public static PartialList<SubjectIdentity> FindSubjects(int userId, int customerId, string query,
            int? requiredRoleId, IList<UserRole> projectSiteRoles, PagingParameters pagingParameters,
            SqlContext context)
        {
            // The command is fully built, including role padding and escaping, before any
            // connection is used.
            var command = CreateFindSubjectsCommand(userId, customerId, query, requiredRoleId, projectSiteRoles, pagingParameters);

            var total = 0;
            var list = new List<SubjectIdentity>();
            // The command and reader run on the SqlContext's connection, so the search can join a
            // caller's transaction.
            using (var localContext = new SqlContext(context, false))
            {
                localContext.InitializeCommand(command);

                using (var reader = command.ExecuteReader())
                {
                    // An empty result set leaves total at 0 and returns an empty page.
                    while (reader.Read())
                    {
                        var searchResult = new SubjectIdentity();

                        //read total from first record
                        total = total == 0 ? SqlUtil.ReadIntValue(reader, "Total") : total;

                        searchResult.SubjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                        searchResult.ReferenceId = SqlUtil.ReadStringValue(reader, "ReferenceId", true);
                        searchResult.FirstName = SqlUtil.ReadStringValue(reader, "FirstName", true);
                        searchResult.LastName = SqlUtil.ReadStringValue(reader, "LastName", true);
                        searchResult.UserId = SqlUtil.ReadNullableIntValue(reader, "UserId");
                        searchResult.Username = SqlUtil.ReadStringValue(reader, "Username", true);
                        searchResult.NameAccessible = SqlUtil.ReadBit(reader, "NameAccessible");
                        searchResult.HasPhoto = SqlUtil.ReadBit(reader, "HasPhoto");
                        
                        list.Add(searchResult);
                    }
                }
            }

            // The total comes from the Total column of the first row. If the first row reports 0,
            // the check re-reads it on every following row.
            return new PartialList<SubjectIdentity>(total, list);
        }

        /// <summary>
        /// Runs the detailed subject search and returns one result per subject row, with encounters
        /// attached when the procedure returns them.
        /// </summary>
        public static List<SubjectSearchResult> FindSubjects(SubjectSearchParameters parameters)
        {
            // The prepared parameters replace the caller's object for the rest of the search.
            parameters = SubjectSearchParameters.PrepareForSearch(parameters);

            List<SubjectSearchResult> subjectDataList;
            List<SubjectSearchResultEncounterData> encounterDataList = null;

            SqlCommand command = GetSubjectSearchCommand(parameters);

            //do not use using block - it can not determine if the open connection is valid for pooling
            var connection = SqlConnectionFactory.Instance.Connection;
            // This runs on a connection from the factory rather than a SqlContext, so it never
            // joins a caller's transaction.
            command.Connection = connection;
            // The connection is opened here and closed in the finally block, so it is released
            // even when reading throws.
            connection.Open();

            try
            {
                using (var reader = command.ExecuteReader())
                {
                    subjectDataList = ReadSubjectDataSubjectSearchResults(parameters.CustomerId, reader);

                    // The encounter result set is optional. When it is absent, encounterDataList
                    // stays null.
                    if (reader.NextResult())
                    {
                        encounterDataList = ReadEncounterDataSubjectSearchResults(reader);
                    }
                }
            }
            finally
            {
                // Closing returns the connection to the pool. The reader has already been disposed
                // by its using block at this point.
                connection.Close();
            }

            // With a null encounter list, the comparison is false, so the combiner runs only when
            // both lists have rows.
            if (subjectDataList.Count > 0 && encounterDataList?.Count > 0)
            {
                var searchResultsCombiner = new SearchResultsCombiner();
                searchResultsCombiner.Combine(subjectDataList, encounterDataList);
            }

            return subjectDataList;
        }

        /// <summary>
        /// Loads one subject by key, or null when none exists. When a SqlContext is given, it reads
        /// on that connection and transaction.
        /// </summary>
        public static Subject Get(int subjectId, SqlContext sqlContext = null)
        {
            using (var context = SubjectDAO.GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, subjectId);
            }
        }

        /// <summary>
        /// A subject linked to the project more than once, through separate link rows, appears once
        /// per link.
        /// </summary>
        public static List<SubjectSearchResult> GetAllSubjectsInProject(int projectId, SqlContext context = null)
        {
            using (var dataContext = SubjectDAO.GetDataContextForSelect(context))
            {
                // One result is returned per subject-project link in the given project, with that
                // link's site and dates.
                return CompiledQueryExecutor.Execute(dataContext, LinqQuery.FindAllInProjectQuery, projectId)
                                            .ToList();
            }
        }

        /// <summary>
        /// Always runs on a standalone connection.
        /// </summary>
        public static List<ProjectSubject> GetAllWithNoProjectSpecificId(int projectId)
        {
            using (var context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.FindWithNoProjectSpecificId, projectId)
                    .ToList();
            }
        }

        /// <summary>
        /// Counts link rows in the project, optionally on the caller's connection.
        /// </summary>
        public static int GetCountInProject(int projectId, SqlContext sqlContext = null)
        {
            using (var context = SubjectDAO.GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetCountInProjectQuery, projectId);
            }
        }

        /// <summary>
        /// A subject not linked to the project yields the enum value for 0 rather than null.
        /// </summary>
        public static EnrollmentStatus GetEnrollmentStatus(int projectId, int subjectId, SqlContext context)
        {
            using (var dataContext = SubjectDAO.GetDataContextForSelect(context))
            {
                // Casts the raw status id, so an id with no matching enum member passes through
                // unchanged.
                return (EnrollmentStatus)CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetSubjectEnrollmentStatusQuery,
                                                                       projectId, subjectId);
            }
        }

        /// <summary>
        /// Suggests first names for a prefix. With no project id it searches the whole customer and
        /// ignores userId. With a project id it restricts results to that project and to users with
        /// a role in it.
        /// </summary>
        public static List<string> GetFirstNameAutocomplete(int userId, int customerId, int? projectId, string firstNameStartWith)
        {
            // Read-uncommitted isolation lets suggestions include rows from other transactions
            // that are not yet committed.
            using (var context = new SqlContext(false, IsolationLevel.ReadUncommitted))
            {
                using (var dataContext = SubjectDAO.GetDataContextForSelect(context))
                {
                    // A null project picks the customer-wide query, and a project id picks the
                    // role-checked project query.
                    return projectId == null
                                ? CompiledQueryExecutor.Execute(dataContext, LinqQuery.FirstNameAutocompleteQuery, customerId, firstNameStartWith).ToList()
                                : CompiledQueryExecutor.Execute(dataContext, LinqQuery.FirstNameInProjectAutocompleteQuery, userId, customerId, projectId.Value, firstNameStartWith).ToList();
                }
            }
        }

        /// <summary>
        /// The last-name version of the autocomplete, with the same isolation level and the same
        /// choice between customer-wide and project-scoped queries.
        /// </summary>
        public static List<string> GetLastNameAutocomplete(int userId, int customerId, int? projectId, string lastNameStartsWith)
        {
            using (var context = new SqlContext(false, IsolationLevel.ReadUncommitted))
            {
                using (var dataContext = SubjectDAO.GetDataContextForSelect(context))
                {
                    return projectId == null
                                ? CompiledQueryExecutor.Execute(dataContext, LinqQuery.LastNameAutocompleteQuery, customerId, lastNameStartsWith).ToList()
                                : CompiledQueryExecutor.Execute(dataContext, LinqQuery.LastNameInProjectAutocompleteQuery, userId, customerId, projectId.Value, lastNameStartsWith).ToList();
                }
            }
        }

        /// <summary>
        /// Resolves a project-specific id to matching project and subject pairs the user can
        /// access. The list is ordered by project id, so the first entry has the lowest project id.
        /// </summary>
        public static IList<ProjectIdSubjectId> GetProjectIdSubjectIdListFromProjectSpecificId(int userId, int? projectId, string projectSpecificId)
        {
            using (var context = GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.FindByProjectSpecificId, userId, projectId,
                                                     projectSpecificId).ToList();
            }
        }

        /// <summary>
        /// The reference-id version of the autocomplete. It differs from the name versions only in
        /// the first SqlContext argument.
        /// </summary>
        public static List<string> GetReferenceIdAutocomplete(int userId, int customerId, int? projectId, string referenceIdStartsWith)
        {
            using (var context = new SqlContext(true, IsolationLevel.ReadUncommitted))
            {
                using (var dataContext = SubjectDAO.GetDataContextForSelect(context))
                {
                    return projectId == null
                                ? CompiledQueryExecutor.Execute(dataContext, LinqQuery.ReferenceIdAutocompleteQuery, customerId, referenceIdStartsWith).ToList()
                                : CompiledQueryExecutor.Execute(dataContext, LinqQuery.ReferenceIdInProjectAutocompleteQuery, userId, customerId, projectId.Value, referenceIdStartsWith).ToList();
                }
            }
        }

        /// <summary>
        /// Returns null when no subject in the project has the randomization id.
        /// </summary>
        public static int? GetSubjectIdFromRandomizationId(int projectId, string randomizationId)
        {
            using (var context = SubjectDAO.GetDataContextForSelect())
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.FindByRandomizationId, projectId, randomizationId);
            }
        }

        /// <summary>
        /// Returns null when no subject of the customer has the reference id.
        /// </summary>
        public static int? GetSubjectIdFromReferenceId(int customerId, string referenceId, SqlContext sqlContext)
        {
            using (var context = SubjectDAO.GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.FindByReferenceId, customerId, referenceId);
            }
        }

        /// <summary>
        /// Returns null when the subject id is unknown.
        /// </summary>
        public static int? GetSubjectsCustomerId(int subjectId, SqlContext sqlContext)
        {
            using (var context = GetDataContextForSelect(sqlContext))
            {
                return CompiledQueryExecutor.Execute(context, LinqQuery.GetSubjectsCustomerIdQuery, subjectId);
            }
        }

        /// <summary>
        /// Hands other data-access classes a read-only, non-tracking context on the given
        /// connection, or a standalone one when none is given.
        /// </summary>
        internal static SubjectDataContext GetDataContext(SqlContext sqlContext)
        {
            return SubjectDAO.GetDataContextForSelect(sqlContext);
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Always returns false, so Save always uses the generic LINQ to SQL path.
        /// </summary>
        private static bool SaveCustom(Subject entity, SqlContext context)
        {
            return false;
        }

        /// <summary>
        /// Always returns false, so Delete by id always falls through to the generic path.
        /// </summary>
        private static bool DeleteCustom(int subjectId, SqlContext context)
        {
            return false;
        }

        /// <summary>
        /// The sourceMethod argument is not used, so every caller gets the default options for its
        /// depth.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        /// <summary>
        /// Builds the command for the detailed subject search. Each parameter name must match the
        /// stored procedure's parameter list.
        /// </summary>
        private static SqlCommand GetSubjectSearchCommand(SubjectSearchParameters parameters)
        {
            var command = SqlUtil.CreateSqlCommand("dbo.SubjectSearchSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", parameters.UserId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", parameters.CustomerId, false));

            command.Parameters.Add(SqlUtil.CreateNullableIntParam("ProjectId", parameters.ProjectId, false));

            command.Parameters.Add(SqlUtil.CreateNullableIntParam("SiteId", parameters.SiteId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("SearchType", (int)parameters.SearchType, false));
            // The six role ids are fixed here and do not depend on the search parameters.
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId1", UserRole.SubjectManagement.RoleId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId2", UserRole.SubjectManagementReader.RoleId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId3", UserRole.SubjectManagementSecondary.RoleId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId4", UserRole.SubjectAdministration.RoleId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId5", UserRole.Randomize.RoleId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("RoleId6", UserRole.ViewSubjectsTreatment.RoleId, false));

            // Text criteria are sent as varchar parameters with the shown maximum lengths.
            command.Parameters.Add(SqlUtil.CreateVarcharParam("ReferenceId", 81, parameters.ReferenceId));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FirstName", 81, parameters.FirstName));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("LastName", 81, parameters.LastName));

            command.Parameters.Add(SqlUtil.CreateVarcharParam("ProjectSpecificId", 81, parameters.ProjectSpecificId));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("FromScreeningDate", parameters.ScreeningDateFrom));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ToScreeningDate", parameters.ScreeningDateTo));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("FromEnrollmentDate", parameters.EnrollmentDateFrom));
            command.Parameters.Add(SqlUtil.CreateNullableDateTimeParam("ToEnrollmentDate", parameters.EnrollmentDateTo));
            command.Parameters.Add(SqlUtil.CreateNullableIntParam("FilterByVariableId", parameters.FilterByVariableId));
            command.Parameters.Add(SqlUtil.CreateIntParam("FilterOperatorId", (int)parameters.FilterOperator, false));
            command.Parameters.Add(SqlUtil.CreateVarcharParam("FilterByValue", 256, parameters.FilterByValue));

            command.Parameters.Add(SqlUtil.CreateBitParam("ConsiderPrimaryData", parameters.IncludePrimaryData, false));
            command.Parameters.Add(SqlUtil.CreateBitParam("ConsiderSecondaryData", parameters.IncludeSecondaryData, false));
            // ReturnEncounters controls whether the search asks for encounter rows, which are read
            // from the second result set in FindSubjects.
            command.Parameters.Add(SqlUtil.CreateBitParam("ReturnEncounters", parameters.ReturnEncounters, false));
            return command;
        }

        /// <summary>
        /// Builds the paged term search command. It escapes LIKE wildcards in the query and fills
        /// exactly twelve role parameters.
        /// </summary>
        private static SqlCommand CreateFindSubjectsCommand(int userId, int customerId, string query, int? requiredRoleId, IList<UserRole> roles, PagingParameters pagingParameters)
        {
            // The procedure has twelve role slots, so a longer role list is rejected before
            // anything is built.
            if (roles.Count > 12)
                throw new Exception("Method only supports 12 roles");
            
            // Each percent sign is prefixed with a tilde so that it is matched literally. For
            // example, "50% off" becomes "50~% off". A null query stays null.
            query = query?.Replace("%", "~%"); // escape char for LIKE query

            // The escaped query is passed with a space delimiter to build the term list, so "50~%
            // off" is sent as two terms. A null query sends a null list to the table parameter.
            var queryList = query == null ? null : StringUtils.GetListFromDelimiter(query, " ");

            var command = SqlUtil.CreateSqlCommand("dbo.SubjectSearchByTermSelect");
            command.Parameters.Add(SqlUtil.CreateIntParam("UserId", userId, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("CustomerId", customerId, false));
            command.Parameters.Add(SqlUtil.CreateDataTableParam("Query", queryList));

            command.Parameters.Add(SqlUtil.CreateVarcharParam("SortBy", 80, pagingParameters.SortExpression));
            command.Parameters.Add(SqlUtil.CreateBitParam("SortReversed", pagingParameters.SortReversed, false));

            command.Parameters.Add(SqlUtil.CreateIntParam("Skip", pagingParameters.Start, false));
            command.Parameters.Add(SqlUtil.CreateIntParam("Take", pagingParameters.MaxItems, false));

            command.Parameters.Add(SqlUtil.CreateNullableIntParam("RequiredRoleId", requiredRoleId, false));

            // Unused slots are sent as 0. For example, three roles fill RoleId1 to RoleId3 and
            // send 0 for RoleId4 to RoleId12.
            for (int i = 1; i <= 12; ++i)
            {
                if (i <= roles.Count)
                {
                    var role = roles[i - 1];
                    command.Parameters.Add(SqlUtil.CreateIntParam("RoleId" + i, role.RoleId, false));
                }
                else
                {
                    command.Parameters.Add(SqlUtil.CreateIntParam("RoleId" + i, 0, false));
                }
            }
            return command;
        }

        /// <summary>
        /// Reads the second result set of the detailed search into encounter records until the
        /// reader is exhausted. The rows are kept in stored-procedure order, which lets the
        /// combiner reuse consecutive matches.
        /// </summary>
        private static List<SubjectSearchResultEncounterData> ReadEncounterDataSubjectSearchResults(SqlDataReader reader)
        {
            var encounterDataList = new List<SubjectSearchResultEncounterData>();

            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                int? projectId = SqlUtil.ReadNullableIntValue(reader, "ProjectId");
                int intervalId = SqlUtil.ReadIntValue(reader, "IntervalId");
                int? encounterId = SqlUtil.ReadNullableIntValue(reader, "EncounterId");
                bool isPrimary = SqlUtil.ReadBit(reader, "IsPrimary");
                bool isSecondary = SqlUtil.ReadBit(reader, "IsSecondary");
                int? dataCompletionStatusId = SqlUtil.ReadNullableIntValue(reader, "DataCompletionStatusId");
                // A null status id becomes NotSet. Any other value is cast to the enum as is.
                DataCompletionStatus dataCompletionStatus = dataCompletionStatusId == null ? DataCompletionStatus.NotSet :
                                                                                             (DataCompletionStatus)dataCompletionStatusId.Value;
                DateTime? dueDate = SqlUtil.ReadNullableDateTimeValue(reader, "DueDate");
                int? daysOverDue = SqlUtil.ReadNullableIntValue(reader, "DaysOverDue");
                string intervalName = SqlUtil.ReadStringValue(reader, "IntervalName");

                var searchResultEncounterData = new SubjectSearchResultEncounterData(subjectId, projectId, intervalId,
                                                                              encounterId, isPrimary, isSecondary,
                                                                              dataCompletionStatus,
                                                                              dueDate, daysOverDue, intervalName);
                encounterDataList.Add(searchResultEncounterData);
            }
            return encounterDataList;
        }

        /// <summary>
        /// Reads the first result set into subject results. Every row is stamped with the customer
        /// id of the search, because that id is not read from the reader.
        /// </summary>
        private static List<SubjectSearchResult> ReadSubjectDataSubjectSearchResults(int customerId, SqlDataReader reader)
        {
            var subjectDataList = new List<SubjectSearchResult>();
            while (reader.Read())
            {
                int subjectId = SqlUtil.ReadIntValue(reader, "SubjectId");
                string referenceId = SqlUtil.ReadStringValue(reader, "ReferenceId");
                string firstName = SqlUtil.ReadStringValue(reader, "FirstName");
                string lastName = SqlUtil.ReadStringValue(reader, "LastName");
                bool hasPhoto = SqlUtil.ReadBit(reader, "HasPhoto");
                int? projectId = SqlUtil.ReadNullableIntValue(reader, "ProjectId");
                string projectSpecificId = SqlUtil.ReadStringValue(reader, "ProjectSpecificId");
                int? siteId = SqlUtil.ReadNullableIntValue(reader, "SiteId");
                string siteName = SqlUtil.ReadStringValue(reader, "SiteName");
                DateTime? enrollmentDate = SqlUtil.ReadNullableDateTimeValue(reader, "EnrollmentDate");
                DateTime? screeningDate = SqlUtil.ReadNullableDateTimeValue(reader, "ScreeningDate");
                int? dataCompletionStatusId = SqlUtil.ReadNullableIntValue(reader, "DataCompletionStatusId");
                DataCompletionStatus dataCompletionStatus = dataCompletionStatusId == null ? DataCompletionStatus.NotSet :
                                                                                             (DataCompletionStatus)dataCompletionStatusId.Value;

                // Project and site fields are nullable, so subjects without a project link still
                // produce a result.
                var searchResult = new SubjectSearchResult(customerId, subjectId, referenceId, firstName, lastName, hasPhoto,
                                                           projectId, projectSpecificId, siteId, siteName, enrollmentDate,
                                                           screeningDate, dataCompletionStatus);

                subjectDataList.Add(searchResult);
            }
            return subjectDataList;
        }

        #endregion
    }
}

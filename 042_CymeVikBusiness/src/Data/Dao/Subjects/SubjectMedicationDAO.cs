using System;
using System.Data.Linq;
using CymeVik.Business.Data.Core;
using System.Collections.Generic;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Security;
using CymeVik.Business.Subjects;
using CymeVik.Business.LookupTables;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Data.Core;
using System.Linq;

namespace CymeVik.Business.Data.Dao.Subjects
{
    /// <summary>
    /// Data access object for SubjectMedication
    /// </summary>
    public static class SubjectMedicationDAO
    {
        #region Get Methods

        /// <summary>
        /// Retrieves all Medications for a given Project
        /// </summary>
        /// <param name="userId">The user id performing the query to facilitate recording views in ProjectLastViewed</param>
        /// <param name="projectId">The ProjectId owning the Medications to be retrieved</param>
        /// <returns>A list of Medications for the Project</returns>
        public static List<SubjectMedication> GetSubjectMedicationsForProject(int? userId, int projectId, SqlContext context)
        {
            using (var scopedContext = new SqlContext(context))
            {
                using (SubjectDataContext dc = GetDataContextForSelect(scopedContext))
                {
                    // ToList forces the query to execute while the data context is still open;
                    // returning the IQueryable would fail once dc is disposed.
                    List<SubjectMedication> results = CompiledQueryExecutor.Execute<SubjectDataContext, int, IQueryable<SubjectMedication>>(dc, LinqQuery.GetSubjectMedicationsForProjectQuery, projectId).ToList();
                    // The view is recorded only after the query has succeeded, so a failed read
                    // records no view. It uses the same scoped context as the read.
                    SubjectDAO.RecordSubjectView(scopedContext, userId, projectId, (int) LookupTables.ModuleType.Medication);
                    return results;
                }
            }
        }

        /// <summary>
        /// Retrieves the revisions for a given SubjectMedication.
        /// </summary>
        /// <param name="subjectMedicationId">id of the SubjectMedication</param>
        /// <param name="context">The SqlContext of any related database activity.</param>
        /// <returns>List of SubjectMedicationRevision objects in date descending order</returns>
        public static List<SubjectMedicationRevision> GetRevisions(int subjectMedicationId, SqlContext context = null)
        {
            using (var scopedContext = new SqlContext(context))
            {
                using (SubjectDataContext dc = GetDataContextForSelect(scopedContext))
                {
                    // Revisions whose UserId has no matching User row are dropped by the inner
                    // join. Ordering depends on the compiled query, which applies no sort of its
                    // own.
                    return CompiledQueryExecutor.Execute<SubjectDataContext, int, IQueryable<SubjectMedicationRevision>>(dc, LinqQuery.GetSubjectMedicationRevisionsQuery, subjectMedicationId).ToList();
                }
            }
        }

        /// <summary>
        /// Retrieves the SubjectMedication with the given key.
        /// </summary>
        /// <param name="subjectMedicationId">The key value id.</param>
        /// <param name="childDepth">The depth of child entities to load.</param>
        /// <returns>The SubjectMedication, or null if none exists</returns>
        public static SubjectMedication GetByKey(int subjectMedicationId, int childDepth)
        {
            using (SubjectDataContext dc = GetDataContextForSelect())
            {
                // Load options must be set before the first query runs on this context, because
                // LINQ to SQL rejects changes to them after that point.
                dc.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                // Returns null when no row matches. SingleOrDefault throws if more than one row
                // has the same id.
                return CompiledQueryExecutor.Execute<SubjectDataContext, int, SubjectMedication>(dc, LinqQuery.GetByKey, subjectMedicationId);
            }
        }

        #endregion //Get Methods

        #region Delete Methods

        /// <summary>
        /// Always returns false, so Delete by id always falls through to the standard
        /// load-and-delete path below.
        /// </summary>
        private static bool DeleteCustom(int subjectMedicationId, SqlContext context)
        {
            return false;
        }

        /// <summary>
        /// Deletes the SubjectMedication object with the given subjectMedicationId.
        /// </summary>
        /// <param name="subjectMedicationId">The key value id.</param>
        /// <param name="context">The SqlContext of any related database activity.</param>
        public static void Delete(int subjectMedicationId, SqlContext context = null)
        {
            if (DeleteCustom(subjectMedicationId, context))
                return;

            // int.MaxValue is passed as the child depth, but GetDefaultLoadOptions clamps every
            // positive depth to 0, so no child entities are loaded here.
            var entity = GetByKey(subjectMedicationId, int.MaxValue);

            // If this is null, then entity does not exist.  Simply return with no harm done.
            if (entity == null)
                return;

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            // The entity is only queued at this point; nothing touches the database until
            // DeleteEntityList runs inside the transaction below.
            DeleteSubjectMedication(entity, deletedEntities);

            // Create the transaction context for this method
            using (var scopedContext = new SqlContext(context, true))
            {
                try
                {
                    // Delete the composite of entities created above
                    using (SubjectDataContext dc = GetDataContextForUpdate(scopedContext))
                    {
                        DeleteEntityList(dc, deletedEntities);
                    }
                }
                catch (Exception e)
                {
                    scopedContext.HandleException(e);
                }
            }
        }


        /// <summary>
        /// Deletes the SubjectMedication object.
        /// </summary>
        /// <param name="entity">The SubjectMedication object to delete</param>
        /// <param name="context">The SqlContext of any related database activity.</param>
        public static void Delete(CymeVik.Business.Subjects.SubjectMedication entity, SqlContext context = null)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            DeleteSubjectMedication(entity, deletedEntities);

            // Create the transaction context for this method
            using (var scopedContext = new SqlContext(context, true))
            {
                try
                {
                    // Delete the composite of entities created above
                    using (SubjectDataContext dc = GetDataContextForUpdate(scopedContext))
                    {
                        DeleteEntityList(dc, deletedEntities);
                    }
                }
                catch (Exception e)
                {
                    scopedContext.HandleException(e);
                }
            }
        }
        #endregion //Delete Methods

        #region Deleted Entities

        internal static void DeleteSubjectMedicationList(IEnumerable<SubjectMedication> list, List<PersistenceBase> deletedEntities)
        {
            foreach (SubjectMedication data in list)
            {
                DeleteSubjectMedication(data, deletedEntities);
            }
        }

        /// <summary>
        /// Only the entity itself is queued; no child records are added to the delete list.
        /// </summary>
        internal static void DeleteSubjectMedication(SubjectMedication entity, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(entity);
        }
        #endregion //Deleted Entities

        #region Save

        /// <summary>
        /// Always returns false, so Save always continues with the standard transactional path.
        /// </summary>
        private static bool SaveCustom(SubjectMedication obj, SqlContext context)
        {
            return false;
        }

        public static void Save(SubjectMedication entity, SqlContext context = null)
        {
            if (SaveCustom(entity, context))
                return;

            // List to track entities to delete.  Will populate during save.
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

            // Create the transaction context for this method.
            using (var scopedContext = new SqlContext(context, true))
            {
                try
                {
                    // Save the composite Subjects.SubjectMedication entity in the context of a transaction
                    using (SubjectDataContext dc = GetDataContextForUpdate(scopedContext))
                    {
                        // Start to save the entity list.
                        SaveSubjectMedication(dc, entity, deletedEntities);
                        // The insert or update is submitted before any queued deletes, so a
                        // failing save leaves the deletes unattempted and HandleException sees the
                        // first error.
                        dc.SubmitChanges();


                        // If all saves are successful, now delete all related child entities that
                        //   are marked as deleted.
                        DeleteEntityList(dc, deletedEntities);
                    }
                    // Reset is reached only after both the save and the deletes have completed
                    // without throwing, so a failed save leaves the entity's insert and modified
                    // state intact for a retry.
                    entity.Reset();
                }
                catch (Exception e)
                {
                    scopedContext.HandleException(e);
                }
            }
        }

        /// <summary>
        /// Saves the given SubjectMedication object or SubjectMedication objects located in IEnumerable.
        /// </summary>
        /// <param name="context">The current SubjectDataContext being used to save.</param>
        /// <param name="list">The list of SubjectMedication objects to save.</param>
        /// <param name="deletedEntities">The deleted entities passed by reference.</param>
        public static void SaveSubjectMedicationList(SubjectDataContext context, EntitySet<SubjectMedication> list, List<PersistenceBase> deletedEntities)
        {
            foreach (SubjectMedication data in list)
            {
                SaveSubjectMedication(context, data, deletedEntities);
            }
        }

        /// <summary>
        /// Saves the given SubjectMedication object.
        /// </summary>
        /// <param name="context">The current SubjectDataContext being used to save.</param>
        /// <param name="entity">The SubjectMedication object to save.</param>
        /// <param name="deletedEntities">The deleted entities passed by reference.</param>

        internal static void SaveSubjectMedication(SubjectDataContext context, SubjectMedication entity, List<PersistenceBase> deletedEntities)
        {
            // Saving parent entity
            if (entity.IsInsert())
            {
                context.SubjectMedication.InsertOnSubmit(entity);
            }
            else
            {
                // Attach with IsModified as the second argument updates every column when the
                // entity is marked modified, and otherwise attaches it as unchanged so no update
                // is issued.
                context.SubjectMedication.Attach(entity, entity.IsModified);
            }
        }
        #endregion //Save

        #region Private Methods

        /// <summary>
        /// Deletes the given list of entities from the context.
        /// </summary>
        /// <param name="context">The context of the database from which the entity will be deleted.</param>
        /// <param name="deletedEntities">The list of entities to delete.</param>
        internal static void DeleteEntityList(SubjectDataContext context, List<PersistenceBase> deletedEntities)
        {
            // Save the list of entities marked for removal
            foreach (var deletedEntity in deletedEntities)
            {
                // The entity came from a different, non-tracking context, so it must be attached
                // as unmodified before DeleteOnSubmit will accept it.
                context.GetTable(deletedEntity.GetEntityType()).Attach(deletedEntity, false);
                context.GetTable(deletedEntity.GetEntityType()).DeleteOnSubmit(deletedEntity);
                // SubmitChanges runs once per entity, so a list of N entities issues N separate
                // submits, all within the caller's transaction when one is supplied.
                context.SubmitChanges();
            }
        }

        private static SubjectMedicationRevision AddUsernameToRevision(SubjectMedicationRevision revision, string username)
        {
            revision.Username = username;
            return revision;
        }
        #endregion //Private Methods

        #region Compiled Linq Queries

        private static class LinqQuery
        {
            /// <summary>
            /// Retrieves all Medications for a given Project
            /// </summary>
            /// <param name="projectId">The ProjectId owning the Medications to be retrieved</param>
            internal static readonly Expression<Func<SubjectDataContext, int, IQueryable<SubjectMedication>>> GetSubjectMedicationsForProjectQuery =
                (db, projectId) => db.ProjectSubject.Join(db.SubjectMedication, ps => ps.SubjectId, sm => sm.SubjectId, (ps, sm) => new {ps, sm})
                    .Where(o => o.ps.ProjectId == projectId).Select(o => o.sm);

            /// <summary>
            /// Retrieves the revisions for a given SubjectMedication.
            /// </summary>
            /// <param name="subjectMedicationId">id of the SubjectMedication</param>
            /// <returns>List of SubjectMedicationRevision objects in date descending order</returns>
            internal static readonly Expression<Func<SubjectDataContext, int, IQueryable<SubjectMedicationRevision>>> GetSubjectMedicationRevisionsQuery =
                (db, subjectMedicationId) => db.SubjectMedicationRevision.Join(db.User, smh => smh.UserId, u => u.UserId, (smh, u) => new {smh, u})
                .Where(o => o.smh.SubjectMedicationId == subjectMedicationId).Select(o => AddUsernameToRevision(o.smh, o.u.Username));

            internal static readonly Expression<Func<SubjectDataContext, int, SubjectMedication>> GetByKey =
                (db, subjectMedicationId) => db.SubjectMedication.SingleOrDefault(o => o.SubjectMedicationId == subjectMedicationId);

        }
        #endregion //Compiled Linq Queries

        #region Private

        #region Data Context

        private static SubjectDataContext GetDataContextForUpdate()
        {
            // Insert/Update/Delete methods do not support query shaping or deferred loading.
            // To allow this behavior would yield unexpected results when parent objects are saved.
            var context = new SubjectDataContext();
            // With deferred loading off, child collections are not lazily fetched during save, so
            // only what the caller already loaded takes part.
            context.DeferredLoadingEnabled = false;
            return context;
        }

        private static SubjectDataContext GetDataContextForUpdate(SqlContext sqlContext)
        {
            // Insert/Update/Delete methods do not support query shaping or deferred loading.
            // To allow this behavior would yield unexpected results when parent objects are saved.
            if (sqlContext == null)
                return GetDataContextForUpdate();

            SubjectDataContext context = new SubjectDataContext(sqlContext.Connection);
            // The data context shares the SqlContext's connection and transaction, so its work
            // commits or rolls back together with the caller's other activity.
            context.Transaction = sqlContext.Transaction;
            context.DeferredLoadingEnabled = false; // All saving to occur in facade so disabling deferred loading here
            return context;
        }


        private static SubjectDataContext GetDataContextForSelect()
        {
            // Selects are optimized when this value is false.  We do not need change tracking because we don't save select calls.
            var context = new SubjectDataContext();
            // Entities returned from select contexts are untracked, so they must be attached
            // before a save or delete. SaveSubjectMedication and DeleteEntityList do this.
            context.ObjectTrackingEnabled = false;
            return context;
        }

        private static SubjectDataContext GetDataContextForSelect(SqlContext sqlContext)
        {
            if (sqlContext == null)
                return GetDataContextForSelect();
            SubjectDataContext context = new SubjectDataContext(sqlContext.Connection);
            context.Transaction = sqlContext.Transaction;
            context.ObjectTrackingEnabled = false;  // Will be false because if SqlContext is created with this DAO, CommitAll and RollbackAll will not be called
            return context;
        }
        #endregion

        #region DataLoadOptions Management

        /// <summary>
        /// sourceMethod is ignored; every caller receives the default options for the clamped
        /// depth.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Fixing Child Depth cache issue where code was returning bad query plans
            // child depth of 0 was requested and child depth was returning 1;
            // any childDepth greater than 0 is cached as ChildDepth = 0
            if (childDepth > 0)
            {
                // All positive depths share one cache key. For example, a depth of 5 and a depth
                // of 1 both use key 0, so callers get identical load options.
                childDepth = 0;
            }

            var lo = LoadOptionsCache.Get("SubjectMedicationDAO", childDepth);
            if (lo != null)
                return lo;
            lo = new DataLoadOptions();
            // The value returned by Add is used instead of the local instance, so concurrent
            // callers end up holding whatever instance the cache keeps.
            lo = LoadOptionsCache.Add("SubjectMedicationDAO", childDepth, lo);
            return lo;
        }
        #endregion
        #endregion


    }
}

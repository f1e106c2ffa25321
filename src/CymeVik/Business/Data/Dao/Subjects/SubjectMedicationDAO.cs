/*
 * Persists and reads SubjectMedication rows through LINQ to SQL. Reads use untracked select
 * contexts, and writes use update contexts that share a SqlContext's connection and transaction.
 * Because entities arrive untracked, save and delete first insert or attach them to the update
 * context. Deletions are first collected into a list and then submitted one entity at a time by
 * DeleteEntityList.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using CymeVik.Business.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Data.Core;
using CymeVik.Business.Subjects;
using System.Linq.Expressions;
using CymeVik.Business.Security;



namespace CymeVik.Business.Data.Dao.Subjects
{
    public static partial class SubjectMedicationDAO
	{
		#region Delete Methods


 		/// <summary>
        /// Deletes the SubjectMedication by key
        /// </summary>
		public static void Delete(Int32 subjectMedicationId, SqlContext context = null)
		{
            // When the hook reports that it handled the deletion, nothing else runs.
            if (DeleteCustom(subjectMedicationId, context)) return;

			// The lookup uses its own select context. GetDefaultLoadOptions clamps Int32.MaxValue
			// to 0, so no child loading is set up, and a missing row makes the call a no-op.
			var entity = GetByKey(subjectMedicationId, Int32.MaxValue);
			if (entity == null) return;
           
            var deletedEntities = new List<PersistenceBase>();
			DeleteSubjectMedication(entity, deletedEntities);
            var sqlContext = new SqlContext(context, true);
            try
            {
			// If a context is passed in, this update context shares its connection and
			// transaction, so the deletes join the caller's work.
			using (var db = GetDataContextForUpdate(sqlContext))
                {

					DeleteEntityList(db, deletedEntities);
                }

            }
            catch (Exception e)
            {
                sqlContext.HandleException(e);
            }
            finally
            {
                if (sqlContext != null)
                    sqlContext.Dispose();
            }
            
        }

        /// <summary>
        /// Unlike the key overload, this skips DeleteCustom and the existence lookup, so the given
        /// instance is attached and deleted exactly as passed.
        /// </summary>
        public static void Delete(SubjectMedication entity, SqlContext context = null)
        {
            var deletedEntities = new List<PersistenceBase>();
            DeleteSubjectMedication(entity, deletedEntities);
            var sqlContext = new SqlContext(context, true);
            try
            {
                using (var db = GetDataContextForUpdate(sqlContext))
                {

                    DeleteEntityList(db, deletedEntities);
                }
            }
            catch (Exception e)
            {
                sqlContext.HandleException(e);
            }
            finally
            {
                if (sqlContext != null)
                    sqlContext.Dispose();
            }

        }

        internal static void DeleteSubjectMedicationList(IEnumerable<SubjectMedication> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var SubjectMedication in list)
			{
				DeleteSubjectMedication(SubjectMedication, deletedEntities);
			}
		}
		
		internal static void DeleteSubjectMedication(SubjectMedication entity, List<PersistenceBase> deletedEntities)
		{			
			// Only the medication itself is queued, and no related entities are added.
			deletedEntities.Add(entity);
		}
		
		 #endregion

		#region Save Methods

 		/// <summary>
        /// Saves the SubjectMedication
        /// </summary>
		public static void Save(SubjectMedication entity, SqlContext context=null)
		{
			// When the hook reports that it handled the save, nothing else runs.
			if (SaveCustom(entity, context)) return;

            var deletedEntities = new List<PersistenceBase>();

            var sqlContext = new SqlContext(context, true);

            try
            {

                using (var db = GetDataContextForUpdate(sqlContext))
                {

                    // This only queues an insert or an attach. Nothing reaches the database until
                    // SubmitChanges.
                    SaveSubjectMedication(db, entity, deletedEntities);

                    db.SubmitChanges();

                    // Queued deletions run after the main submit, each one submitted separately.
                    DeleteEntityList(db, deletedEntities);
                }

                // Reached only when both submits succeed.
                entity.Reset();
            }
            catch (Exception e)
            {
                sqlContext.HandleException(e);
            }
            finally
            {
                if (sqlContext != null)
                    sqlContext.Dispose();
            }
		}
		
		public static void SaveSubjectMedicationList(SubjectDataContext context, EntitySet<SubjectMedication> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var SubjectMedication in list)
			{
				SaveSubjectMedication(context, SubjectMedication, deletedEntities);
			}
		}
		
		internal static void SaveSubjectMedication(SubjectDataContext context, SubjectMedication entity, List<PersistenceBase> deletedEntities)
		{						
			// IsInsert chooses InsertOnSubmit for new entities. Any other entity is attached,
			// because it was read through an untracked select context.
			if (entity.IsInsert())
			{
				context.SubjectMedication.InsertOnSubmit(entity);
			}
			else
			{
				// If IsModified is true, the entity is tracked as modified and written on submit.
				// If it is false, the entity is tracked as unchanged.
				context.SubjectMedication.Attach(entity, entity.IsModified);
			}
		}

		internal static void DeleteEntityList(SubjectDataContext context, List<PersistenceBase> deletedEntities)
		{
			foreach (var entity in deletedEntities)
			{                
				// Attaching as unmodified lets this context track an entity that was read
				// elsewhere, which DeleteOnSubmit requires.
				context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
			    // Submitting inside the loop sends each delete on its own, in list order, so
			    // earlier deletes are already submitted when a later one fails.
			    context.SubmitChanges();
			}
		}

		#endregion

		#region Get Methods


 		/// <summary>
        /// Returns a SubjectMedication based on the key that is passed in.  If Not found, returns null.
        /// </summary>
        public static SubjectMedication GetByKey(Int32 subjectMedicationId, Int32 childDepth)
		{
            using (var db = GetDataContextForSelect())
            {

                // Load options are set before the query runs, because LINQ to SQL accepts
                // LoadOptions only before a context's first query.
                db.LoadOptions = GetLoadOptions(MethodInfo.GetCurrentMethod().Name, childDepth);

                return
                    CompiledQueryExecutor.Execute<SubjectDataContext, int, SubjectMedication>(db, LinqQuery.GetByKey, subjectMedicationId);
            }            
		} 		
        #endregion

        #region Helper Methods

	

		#region Common Methods
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            // Positive depths are clamped to 0, so depth 5 and Int32.MaxValue both use the depth-0
            // cache entry. Negative values pass through unchanged and get their own cache key.
            if (childDepth > 0) childDepth = 0;

            const string contextKey = "SubjectMedicationDAO";

            // A cache hit returns the stored instance. On a miss, an empty DataLoadOptions is
            // built and the instance returned by Add is used.
            var loadOptions = LoadOptionsCache.Get(contextKey, childDepth);
            if (loadOptions != null) return loadOptions;

            loadOptions = new DataLoadOptions();

            loadOptions = LoadOptionsCache.Add(contextKey, childDepth, loadOptions);

            return loadOptions;
        }


		#endregion


    
		private static SubjectDataContext GetDataContextForUpdate()
		{
			// Deferred loading is off, so navigation properties are not lazily queried on entities
			// handled by this context.
			return new SubjectDataContext() { DeferredLoadingEnabled = false };
		}

		private static SubjectDataContext GetDataContextForUpdate(SqlContext sqlContext)
		{
			if (sqlContext == null) return GetDataContextForUpdate();
			// Sharing the connection and transaction makes this context's submits part of the
			// SqlContext's unit of work.
			return new SubjectDataContext(sqlContext.Connection) { Transaction = sqlContext.Transaction, DeferredLoadingEnabled = false };
		}

        private static SubjectDataContext GetDataContextForSelect()
		{
            // Object tracking is off, which makes the context read-only. It cannot submit changes,
            // and its entities must be attached to an update context before being saved or
            // deleted.
            return new SubjectDataContext() { ObjectTrackingEnabled = false };
		}

        private static SubjectDataContext GetDataContextForSelect(SqlContext sqlContext)
		{
            if (sqlContext == null) return GetDataContextForSelect();
            return new SubjectDataContext(sqlContext.Connection) { Transaction = sqlContext.Transaction, ObjectTrackingEnabled = false };
		}
		
        #endregion

        #region Custom Queries


        public static List<SubjectMedication> GetSubjectMedicationsForProject(int? userId, int projectId, SqlContext context)
        {
            var sqlContext = new SqlContext(context);
            try
            {
                using (var db = GetDataContextForSelect(sqlContext))
                {
                    // ToList materializes the rows inside the using block, so the returned list
                    // stays usable after the data context is disposed.
                    var subjectMedications =
                        CompiledQueryExecutor.Execute<SubjectDataContext, int, IQueryable<SubjectMedication>>(db, LinqQuery.GetSubjectMedicationsForProjectQuery,
                                           projectId).ToList();

                    // Records a SubjectMedicationExport view for the project through the same
                    // SqlContext. There is no catch here, so failures propagate after the finally
                    // block disposes the context.
                    SubjectDAO.RecordSubjectView(sqlContext, userId, projectId, null, SubjectViewType.SubjectMedicationExport);

                    return subjectMedications;
                }
            }
            finally
            {
                if (sqlContext != null)
                    sqlContext.Dispose();
            }
        }

        public static List<SubjectMedicationRevision> GetRevisions(int subjectMedicationId, SqlContext context = null)
        {
            var sqlContext = new SqlContext(context);
            try
            {
                using (var db = GetDataContextForSelect(sqlContext))
                {
                    // ToList materializes the joined revisions, with their usernames already set,
                    // before the context is disposed.
                    return CompiledQueryExecutor.Execute<SubjectDataContext, int, IQueryable<SubjectMedicationRevision>>(db, LinqQuery.GetSubjectMedicationRevisionsQuery,
                                                        subjectMedicationId).ToList();
                }
            }
            finally
            {
                if (sqlContext != null)
                    sqlContext.Dispose();
            }
        }
        #endregion        
    }
}

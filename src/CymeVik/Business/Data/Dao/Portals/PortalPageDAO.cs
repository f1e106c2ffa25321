using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Portals;
using CymeVik.Common.Core.Entities;
using CymeVik.Common.Core.Enums;
using CymeVik.Data.Core;

namespace CymeVik.Business.Data.Dao.Portals
{
	/// <summary>
	/// This is the Data Access Object for the PortalPage entity <br />
	/// This class is used to save, delete and fetch data from the database
	/// </summary>
	public static class PortalPageDAO
	{
		#region Public Methods

		#region Delete Methods
		#region Key Delete Method

		/// <summary>
		///	This method is used to delete a PortalPage object from the database
		/// </summary>
		/// <param name="portalPageId" type="int">
		/// 	<para>
		/// 		A <see cref="System.Int32"/> value of the PortalPageId to apply to the where clause
		/// 	</para>
		/// </param>
		/// <param name="context">
		/// 	<para>
		/// 	The database context used for connection to the database
		/// 	</para>
		/// </param>
		
		public static void Delete
		(
			int portalPageId
			,SqlContext context = null
		)
		{
			// When DeleteCustom reports that it handled the delete, nothing more happens here.
			// Otherwise the page is loaded again and deleted along with its child rows.
			if (DeleteCustom(portalPageId, context))
			{
				return;
			}
			
			
			// Int32.MaxValue is clamped to 1 in GetDefaultLoadOptions. That depth loads the
			// reference and broken reference lists, which must be present so they can be queued
			// for deletion before the page. This load uses its own select context, not the
			// caller's SqlContext.
			PortalPage entity = GetByKey(portalPageId, Int32.MaxValue);
			
			// An id that matches no page is a silent no-op.
			if (entity == null)
			{
				return;
			}
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			
			// The page's child rows are queued first and the page itself last, so DeleteEntityList
			// removes the children before the page row.
			DeletePortalPage(entity, deletedEntities);
			
			// The caller's context is wrapped. Exceptions go to HandleException and the wrapper is
			// always disposed.
			SqlContext effectiveContext = new SqlContext(context);
			try
			{
				using (PortalDataContext dataContext = GetDataContextForUpdate(effectiveContext))
				{
					DeleteEntityList(dataContext, deletedEntities); 
				}
			}
			catch (Exception exception)
			{
				effectiveContext.HandleException(exception);
			}
			finally
			{
				effectiveContext.Dispose();
			}				
		}
		#endregion Key Delete Method

		#region Passed Object Delete Method

		/// <summary>
		///	This method is used take the entire <see cref="CymeVik.Business.Portals.PortalPage"/> object and 
		///	delete it from the database.
		/// </summary>
		///<param name="entity">An object of type <see cref="CymeVik.Business.Portals.PortalPage"/>. This object will be deleted from the db.</param>
		/// <param name="context">
		/// 	<para>
		/// 	The database context used for connection to the database
		/// 	</para>
		/// </param>
		
		public static void Delete
		(
			PortalPage entity
			,SqlContext context = null
		)
		{
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			
			// The passed entity is deleted exactly as given. Only children already in its lists
			// are queued, and nothing is reloaded from the database.
			DeletePortalPage(entity, deletedEntities);
			
			SqlContext effectiveContext = new SqlContext(context);
			try
			{
				using (PortalDataContext dataContext = GetDataContextForUpdate(effectiveContext))
				{
					DeleteEntityList(dataContext, deletedEntities); 
				}
			}
			catch (Exception exception)
			{
				effectiveContext.HandleException(exception);
			}
			finally
			{
				effectiveContext.Dispose();
			}				
		}
		#endregion Passed Object Delete Method

		#region Recursive Entity List Delete Methods

		internal static void DeletePortalPageList(IEnumerable<PortalPage> list, List<PersistenceBase> deletedEntities)
		{
			foreach (PortalPage item in list)
			{
				DeletePortalPage(item, deletedEntities);
			}
		}

		/// <summary>
		/// This method is used to delete the given object and all the objects in its collections
		/// </summary>
		/// <param name="entity">The object to delete</param>
		/// <param name="deletedEntities">The place to store all the deleted objects
		///<para>This is so the database can be updated on one connection after all the deleted entities are gathered</para>
		///</param>
		internal static void DeletePortalPage(PortalPage entity, List<PersistenceBase> deletedEntities)
		{
			// Pending deletions and current children are both queued, so every child the page
			// still knows of is deleted.
			DeletePortalPageReferenceList(entity.DeletedPortalPageReferenceList, deletedEntities);

			DeletePortalPageReferenceList(entity.PortalPageReferenceList, deletedEntities);

			DeletePortalPageBrokenReferenceList(entity.DeletedPortalPageBrokenReferenceList, deletedEntities);

			DeletePortalPageBrokenReferenceList(entity.PortalPageBrokenReferenceList, deletedEntities);

			// The page goes in last so its row is deleted after the rows queued above it.
			deletedEntities.Add(entity);
		}

		internal static void DeletePortalPageReferenceList(IEnumerable<PortalPageReference> list, List<PersistenceBase> deletedEntities)
		{
			foreach (PortalPageReference item in list)
			{
				DeletePortalPageReference(item, deletedEntities);
			}
		}

		/// <summary>
		/// This method is used to delete the given object and all the objects in its collections
		/// </summary>
		/// <param name="entity">The object to delete</param>
		/// <param name="deletedEntities">The place to store all the deleted objects
		///<para>This is so the database can be updated on one connection after all the deleted entities are gathered</para>
		///</param>
		internal static void DeletePortalPageReference(PortalPageReference entity, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(entity);
		}

		internal static void DeletePortalPageBrokenReferenceList(IEnumerable<PortalPageBrokenReference> list, List<PersistenceBase> deletedEntities)
		{
			foreach (PortalPageBrokenReference item in list)
			{
				DeletePortalPageBrokenReference(item, deletedEntities);
			}
		}

		/// <summary>
		/// This method is used to delete the given object and all the objects in its collections
		/// </summary>
		/// <param name="entity">The object to delete</param>
		/// <param name="deletedEntities">The place to store all the deleted objects
		///<para>This is so the database can be updated on one connection after all the deleted entities are gathered</para>
		///</param>
		internal static void DeletePortalPageBrokenReference(PortalPageBrokenReference entity, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(entity);
		}


		#endregion Recursive Entity List Delete Methods
		#endregion Delete Methods

		#region Save Methods
		#region Passed Object Save Method

		/// <summary>
		/// This method is used to save a <see cref="CymeVik.Business.Portals.PortalPage"/> object
		/// </summary>
		///<param name="entity">An object of type <see cref="CymeVik.Business.Portals.PortalPage"/> to save to the database</param>
		/// <param name="context">
		/// 	<para>
		/// 	The database context used for connection to the database
		/// 	</para>
		/// </param>
		
		public static void Save
		(
			PortalPage entity
			,SqlContext context = null
		)
		{
			// When SaveCustom returns true, the LINQ to SQL save below is skipped.
			if (SaveCustom(entity, context))
			{
				return;
			}
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();			
			SqlContext effectiveContext = new SqlContext(context);
			try
			{
				using (PortalDataContext dataContext = GetDataContextForUpdate(effectiveContext))
				{
					// This queues inserts and updates for the page and its children, and collects
					// the children marked for deletion.
					SavePortalPage(dataContext, entity, deletedEntities);
					
					// Inserts and updates are submitted before any queued delete runs.
					dataContext.SubmitChanges();
					
					DeleteEntityList(dataContext, deletedEntities);
				}
				// The change state is reset only when no exception reached the catch block.
				entity.Reset();
			}
			catch (Exception exception)
			{
				effectiveContext.HandleException(exception);
			}
			finally
			{
				effectiveContext.Dispose();
			}			
		}
		#endregion Passed Object Save Method

		#region Recursive Entity List Save Methods

		public static void SavePortalPageList(PortalDataContext context, EntitySet<PortalPage> list, List<PersistenceBase> deletedEntities)
		{
			foreach (PortalPage item in list)
			{
				SavePortalPage(context, item, deletedEntities);
			}
		}

		/// <summary>
		/// This method is used to save the given object and all the objects in its collections
		/// </summary>
		/// <param name="context">The context to save the objects to after deleted objects are removed.</param>
		/// <param name="entity">The object to save</param>
		/// <param name="deletedEntities">The place to store all the deleted objects
		///<para>This is so the database can be updated on one connection after all the deleted entities are gathered</para>
		///</param>
		internal static void SavePortalPage(PortalDataContext context, PortalPage entity, List<PersistenceBase> deletedEntities)
		{
			if (entity.IsInsert())
			{
				// A new entity is inserted when SubmitChanges runs.
				context.PortalPage.InsertOnSubmit(entity);
			}
			else
			{
				// An existing entity is attached as modified only when IsModified is set.
				// Otherwise it is attached unchanged and no update is sent for it.
				context.PortalPage.Attach(entity, entity.IsModified);
			}
			SavePortalPageReferenceList(context, entity.PortalPageReferenceList, deletedEntities);
			// Removed references are only queued here. They are deleted later by DeleteEntityList.
			foreach (PortalPageReference item in entity.DeletedPortalPageReferenceList)
			{
				DeletePortalPageReference(item, deletedEntities);
			}
			SavePortalPageBrokenReferenceList(context, entity.PortalPageBrokenReferenceList, deletedEntities);
			foreach (PortalPageBrokenReference item in entity.DeletedPortalPageBrokenReferenceList)
			{
				DeletePortalPageBrokenReference(item, deletedEntities);
			}
		}
		
		public static void SavePortalPageReferenceList(PortalDataContext context, EntitySet<PortalPageReference> list, List<PersistenceBase> deletedEntities)
		{
			foreach (PortalPageReference item in list)
			{
				SavePortalPageReference(context, item, deletedEntities);
			}
		}

		/// <summary>
		/// This method is used to save the given object and all the objects in its collections
		/// </summary>
		/// <param name="context">The context to save the objects to after deleted objects are removed.</param>
		/// <param name="entity">The object to save</param>
		/// <param name="deletedEntities">The place to store all the deleted objects
		///<para>This is so the database can be updated on one connection after all the deleted entities are gathered</para>
		///</param>
		internal static void SavePortalPageReference(PortalDataContext context, PortalPageReference entity, List<PersistenceBase> deletedEntities)
		{
			if (entity.IsInsert())
			{
				context.PortalPageReference.InsertOnSubmit(entity);
			}
			else
			{
				context.PortalPageReference.Attach(entity, entity.IsModified);
			}
			
		}
		
		public static void SavePortalPageBrokenReferenceList(PortalDataContext context, EntitySet<PortalPageBrokenReference> list, List<PersistenceBase> deletedEntities)
		{
			foreach (PortalPageBrokenReference item in list)
			{
				SavePortalPageBrokenReference(context, item, deletedEntities);
			}
		}

		/// <summary>
		/// This method is used to save the given object and all the objects in its collections
		/// </summary>
		/// <param name="context">The context to save the objects to after deleted objects are removed.</param>
		/// <param name="entity">The object to save</param>
		/// <param name="deletedEntities">The place to store all the deleted objects
		///<para>This is so the database can be updated on one connection after all the deleted entities are gathered</para>
		///</param>
		internal static void SavePortalPageBrokenReference(PortalDataContext context, PortalPageBrokenReference entity, List<PersistenceBase> deletedEntities)
		{
			if (entity.IsInsert())
			{
				context.PortalPageBrokenReference.InsertOnSubmit(entity);
			}
			else
			{
				context.PortalPageBrokenReference.Attach(entity, entity.IsModified);
			}
			
		}
		
		internal static void DeleteEntityList(PortalDataContext context, List<PersistenceBase> deletedEntities)
		{
			foreach (PersistenceBase entity in deletedEntities)
			{
				// Attaching as unchanged lets the context track a detached object so
				// DeleteOnSubmit can remove it.
				context.GetTable(entity.GetEntityType()).Attach(entity, false);
				context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
				// Each delete is submitted on its own, so rows are removed strictly in list order,
				// one round trip per entity.
				context.SubmitChanges();
			}
		}		
		#endregion Recursive Entity List Save Methods
		#endregion Save Methods

		#region Load/Query Methods

		#region Key Load/Query Methods

		/// <summary>
		/// This method is used to fetch an object from the database
		/// using its key as parameters to filter the request
		/// </summary>
		/// <param name="portalPageId">
		/// <para>
		/// A value of type <see cref="System.Int32"/>. This will be applied in the where clause to 
		/// select the appropriate records
		/// </para>
		///</param>
		/// <param name="childDepth">
		/// <para>
		/// A value of type <see cref="System.Int32"/>. This will be applied to the LoadOptions
		///</para>
		/// </param>
		public static PortalPage GetByKey
		(
			int portalPageId
			, int childDepth
		)
		{

			using (PortalDataContext context = GetDataContextForSelect())
			{
				// The method name is passed, but only childDepth affects the load options that
				// come back.
				context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
				// Returns null when no page has this id.
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, portalPageId);
			}
		}		
		#endregion Key Load/Query Methods

	#region Load Options Methods

		/// <summary>
		/// This method is used to return the default DataLoadOptions to use in the DataContext.
		/// </summary>
		/// <param name="childDepth">The number of levels of child data to load</param>
		/// <returns>A <see cref="System.Data.Linq.DataLoadOptions"/> to use with the DataContext.</returns>
		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
			// Any depth above 1 is treated as 1 and shares one cache entry. For example, depth 5
			// and depth Int32.MaxValue both use entry 1. A depth of 0 or less loads no children.
			if (childDepth > 1)
			{
			childDepth = 1;
			}
			DataLoadOptions loadOptions = LoadOptionsCache.Get("PortalPageDAO", childDepth);
			if (loadOptions != null)
			{
			return loadOptions;
			}
			
			loadOptions = new DataLoadOptions();

			// Depth 1 eagerly loads both child lists with the page.
			if (childDepth >= 1)
			{
								loadOptions.LoadWith<PortalPage>(level1 => level1.PortalPageReferenceList);
				loadOptions.LoadWith<PortalPage>(level1 => level1.PortalPageBrokenReferenceList);

							}

			// The instance returned from the cache is the one used, not necessarily the one built
			// here.
			loadOptions = LoadOptionsCache.Add("PortalPageDAO", childDepth, loadOptions);
			return loadOptions;
		}

		#endregion Load Options Methods

		#region Context Methods
		/// <summary>
		/// This method is used to get the <see cref="PortalDataContext"/> object with the appropriates 
		/// properties set for the select and update actions
		/// </summary>
		private static PortalDataContext GetDataContextForUpdate()
		{
			var context = new PortalDataContext();
			// Deferred loading is off on update contexts, so child lists are not fetched lazily
			// while saving.
			context.DeferredLoadingEnabled = false;
			return context;
		}

		/// <summary>
		/// This method is used to get the <see cref="PortalDataContext"/> object with the appropriates 
		/// properties set for the select and update actions
		/// </summary>
		private static PortalDataContext GetDataContextForUpdate(SqlContext sqlContext)
		{
			// A null context gets a fresh connection without a transaction.
			if (sqlContext == null)
			{
				return GetDataContextForUpdate();
			}
			
			var context = new PortalDataContext(sqlContext.Connection);
			// Sharing the caller's connection and transaction makes this work part of the caller's
			// unit of work.
			context.Transaction = sqlContext.Transaction;
			context.DeferredLoadingEnabled = false;
			return context;
		}

		/// <summary>
		/// This method is used to get the <see cref="PortalDataContext"/> object with the appropriates 
		/// properties set for the select and update actions
		/// </summary>
		private static PortalDataContext GetDataContextForSelect()
		{
			var context = new PortalDataContext();
			// Select contexts do not track objects. Entities read through them cannot be submitted
			// from the same context, and their child lists are not lazy-loaded, which is why
			// GetPagesChildData fills them explicitly.
			context.ObjectTrackingEnabled = false;
			return context;
		}

		/// <summary>
		/// This method is used to get the <see cref="PortalDataContext"/> object with the appropriates 
		/// properties set for the select and update actions
		/// </summary>
		private static PortalDataContext GetDataContextForSelect(SqlContext sqlContext)
		{
			if (sqlContext == null)
			{
				return GetDataContextForSelect();
			}

			var context = new PortalDataContext(sqlContext.Connection);
			context.Transaction = sqlContext.Transaction;
			context.ObjectTrackingEnabled = false;
			return context;
		}
		#endregion Context Methods

		#endregion Load/Query Methods

		#endregion Public Methods

		#region Query Strings

		#region Custom Query Strings
		private static class LinqQuery
		{
			/// <summary>
			/// SingleOrDefault yields null when nothing matches. Page ids are matched as keys.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, PortalPage>> GetByKey =
				(db, portalPageId) =>
					db.PortalPage
					.SingleOrDefault(pp => pp.PortalPageId == portalPageId);

			/// <summary>
			/// This query will return a name for the given page code if it finds a portal page. If it doesn't
			/// it will return null.
			/// If the pageIdToIgnore matches the portal page found, it will also return null.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, int?, string, string>> GetPortalPageNameByCodeQuery =
				(db, portalId, pageIdToIgnore, pageCode) =>
					db.PortalPage.Where(pp => pp.PortalId == portalId && pp.Code == pageCode &&
						((pageIdToIgnore == null) || ((int?)pp.PortalPageId != pageIdToIgnore)))
						.Select(pp => pp.Name).FirstOrDefault();
				/// <summary>
				/// Left self-join to the parent page. Pages with no parent still appear, with a
				/// null parent name. The portal and parentsOnly filters apply to the child page
				/// only.
				/// </summary>
				internal static readonly Expression<Func<PortalDataContext, int, bool, IQueryable<PortalPageHierarchicalEntity>>> GetListQuery =
				(db, portalId, parentsOnly) =>
					db.PortalPage.
					SelectMany(pp => db.PortalPage.Where(pp2 => pp2.PortalPageId == pp.ParentPortalPageId).DefaultIfEmpty(), 
						(pp, pp2) => new { pp = pp, pp2 = pp2 }).
					Where(pair => ((pair.pp.PortalId == portalId) && (!parentsOnly || pair.pp.IsParent))).
					Select(pair => 
						new PortalPageHierarchicalEntity(pair.pp.PortalId, pair.pp.PortalPageId, pair.pp.Name, pair.pp.Code, pair.pp.Description, pair.pp.ParentPortalPageId, pair.pp2.Name, pair.pp.Path));

			/// <summary>
			/// This query will return the path for a page search by code.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, string, string>> GetPagePathQuery =
				(db, portalId, pageCode) =>
					db.PortalPage.Where(pp => pp.PortalId == portalId && pp.Code == pageCode)
					.Select(pp => pp.Path).SingleOrDefault();
			/// <summary>
			/// This query will return the path and page type ID of a given portal page that matches the code
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, string, IQueryable<PortalPagePathAndType>>> GetPathAndTypeQuery =
				(db, portalId, pageCode) =>
					db.PortalPage.Where(pp => pp.PortalId == portalId && pp.Code == pageCode)
					.Select(pp => new PortalPagePathAndType(pp.Path, pp.PageTypeId));

			/// <summary>
			/// SingleOrDefault throws if more than one page in the portal has this code, and
			/// returns null if none does.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, string, PortalPage>> GetByCodeQuery =
				(db, portalId, pageCode) =>
					db.PortalPage.Where(pp => pp.PortalId == portalId && pp.Code == pageCode)
					.SingleOrDefault();
			/// <summary>
			/// SingleOrDefault throws if more than one page in the portal has this path.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, string, PortalPage>> GetByPathQuery =
				(db, portalId, pagePath) =>
					db.PortalPage.Where(pp => pp.PortalId == portalId && pp.Path == pagePath)
					.SingleOrDefault();
			/// <summary>
			/// SingleOrDefault throws if more than one page in the portal has this page type.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, int, PortalPage>> GetByPageTypeQuery =
				(db, portalId, pageTypeId) =>
					db.PortalPage.Where(pp => pp.PortalId == portalId && pp.PageTypeId == pageTypeId)
					.SingleOrDefault();

			/// <summary>
			/// This query will return 'has data' code usage for a portal page only.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<HasDataMappingElement>>> GetPortalPageHasDataQuery =
				(db, portalId) =>
					db.PortalPage.Where(pp => pp.PortalId == portalId).
					Select(pp => new HasDataMappingElement(pp.PortalPageId, db.PortalPageReference.Any(ppr => pp.PortalPageId == ppr.ReferencedPortalPageId)));
			/// <summary>
			/// This query will return the page references of the given page.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<PortalPageReference>>> GetReferencedPagesQuery =
				(db, portalPageId) =>
					db.PortalPageReference.Where(ppf => ppf.PortalPageId == portalPageId);
			/// <summary>
			/// This query will return broken referenced pages of the given page.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<PortalPageBrokenReference>>> GetBrokenReferencedPagesQuery =
				(db, portalPageId) =>
					db.PortalPageBrokenReference.Where(ppf => ppf.PortalPageId == portalPageId);
			/// <summary>
			/// This query will return the referenced codes of the given page that are out of date, with the current codes.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<KeyValuePair<string, string>>>> GetOutdatedReferencedPageCodesQuery =
				(db, portalPageId) =>
					db.PortalPageReference.
					Join(db.PortalPage, ppf => ppf.ReferencedPortalPageId, pp => pp.PortalPageId, (ppf, pp) => new { ppf = ppf, pp = pp }).
					Where(pair => (pair.ppf.PortalPageId == portalPageId) && (pair.ppf.ReferencedPortalPageCode != pair.pp.Code)).
					Select(pair => new KeyValuePair<string, string>(
						pair.ppf.ReferencedPortalPageCode, pair.pp.Code));

			/// <summary>
			/// This query will return the pages that reference the given page.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<UsingEntity>>> GetWhereUsedQuery =
				(db, pageId) =>
					db.PortalPageReference.
					Join(db.PortalPage, rpp => rpp.PortalPageId, pp => pp.PortalPageId, (rpp, pp) => new { rpp = rpp, pp = pp }).
					Where(pair => pair.rpp.ReferencedPortalPageId == pageId).
					Select(pair => 
						new UsingEntity(pair.pp.PortalPageId, pair.pp.Name, EntityType.PortalPage));

			/// <summary>
			/// This query returns true if a portal page exists in the portal with this name, but has a different page ID.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, int, string, bool>> IsPortalPageNameUniqueQuery =
				(db, portalId, portalPageIdToIgnore, name) =>
					db.PortalPage.Any(pp => pp.PortalId == portalId && pp.PortalPageId != portalPageIdToIgnore && pp.Name == name);
		}
		#endregion Custom Query Strings
		#endregion Query Strings

	#region Children Helper Methods

		/// <summary>
		/// This method is used to load children of the object using the given context.
		/// </summary>
		/// <param name="context">DataContext to use to retrieve the child records</param>
		/// <param name="page">The object to load children for</param>
	private static void GetPagesChildData(PortalDataContext context, PortalPage page)
		{
			if (page != null)
			{
				// The child lists are filled with separate queries because the untracked select
				// context does not load them.
				foreach (var child in CompiledQueryExecutor.Execute(context, LinqQuery.GetReferencedPagesQuery, page.PortalPageId))		{
					page.PortalPageReferenceList.Add(child);			}
				foreach (var child in CompiledQueryExecutor.Execute(context, LinqQuery.GetBrokenReferencedPagesQuery, page.PortalPageId))		{
					page.PortalPageBrokenReferenceList.Add(child);			}
			}
		}
		#endregion Children Helper Methods
	#region Custom Methods
	/// <summary>
		/// This method is used to fetch a object from the database
		/// using its Id as parameters to filter the request
		/// </summary>
		/// <param name="portalPageId">
		/// <para>
		/// A value of type <see cref="System.Int32"/>. This will be applied in the where clause to 
		/// select the appropriate records
		/// </para>
		///</param>
		/// <param name="sqlContext">
		/// <para>
		/// The database context used for connection to the database
		/// </para>
		/// </param>
		public static PortalPage GetById
		(
			int portalPageId
			, SqlContext sqlContext = null
		)
		{
			using (PortalDataContext context = GetDataContextForSelect(sqlContext))
			{
			// The reads use the caller's connection and transaction when a context is given.
			PortalPage page = CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, portalPageId);
			// A null page is passed through and comes back as null with no child queries.
			GetPagesChildData(context, page);
			return page;
			}
		}

	/// <summary>
	/// This method is used to fetch a object from the database
	/// using its Code as a filter request.
	/// </summary>
	/// <param name="portalId">
	/// <para>
/// The code for the portal 
/// </para>
	/// </param> 
/// <param name="pageCode">
	/// <para>
/// The code for the page to get 
/// </para>
	/// </param>
/// <param name="sqlContext">
	/// <para>
	/// The database context used for connection to the database
	/// </para>
	/// </param>
	public static PortalPage GetByCode
			(
			int portalId
			, string pageCode
		, SqlContext sqlContext = null
		)
		{
		using (PortalDataContext context = GetDataContextForSelect(sqlContext))
		{
	        	PortalPage page = CompiledQueryExecutor.Execute(context, LinqQuery.GetByCodeQuery, portalId, pageCode);
			GetPagesChildData(context, page);
	        	return page;
			}
		}

		/// <summary>
		/// This method is used to fetch an object from the database
		/// using its PageType as a filter request.
		/// </summary>
		/// <param name="portalId">
		/// <para>
		/// The code for the portal 
		/// </para>
		/// </param> 
		/// <param name="pageType">
		/// <para>
		/// The PageType that defines the page to return
		/// </para>
		/// </param>
		public static PortalPage GetByPageType
			(
			int portalId
			, PortalPageType pageType
			)
		{
			using (PortalDataContext context = GetDataContextForSelect())
			{
				 // Only the page row is returned. Its reference lists are not filled here.
				 return CompiledQueryExecutor.Execute(context, LinqQuery.GetByPageTypeQuery, portalId, (int)pageType);
			}
		}

	/// <summary>
	/// This method is used to fetch a object from the database
	/// using its path as a filter request.
	/// </summary>
	/// <param name="portalId">
	/// <para>
/// The code for the portal 
/// </para>
	/// </param> 
/// <param name="pagePath">
	/// <para>
/// The path for the page to get 
/// </para>
	/// </param> 
	
	public static PortalPage GetByPath
			(
			int portalId
			, string pagePath
		)
		{
		using (PortalDataContext context = GetDataContextForSelect())
		{
	        	// The lookup uses its own connection. Children are loaded only when a page is
	        	// found.
	        	PortalPage page = CompiledQueryExecutor.Execute(context, LinqQuery.GetByPathQuery, portalId, pagePath);
			GetPagesChildData(context, page);
	        	return page;
			}
		}

	/// <summary>
	/// This method is used to get a list of portal page entities for the given portal, each with the name of its parent page.
	/// <para>The list:
	/// - contains every portal page if parentsOnly is false
	/// - contains every parent portal page, in no particular order, if parentsOnly is true.</para>
	/// <para>The 'has data' flags are only populated when neither sortByHierarch nor parentsOnly is set.</para>
	/// </summary>
	public static List<PortalPageHierarchicalEntity> GetList(int portalId, bool sortByHierarch, bool parentsOnly)
	{
		List<PortalPageHierarchicalEntity> pages;
		List<HasDataMappingElement> hasDataMapping = null;
		using (PortalDataContext context = GetDataContextForSelect())
		{
			// The list is materialized before the context is disposed.
			pages = CompiledQueryExecutor.Execute(context, LinqQuery.GetListQuery, portalId, parentsOnly).ToList();

			// The has-data flags need one extra query, which is run only for the unsorted, full
			// listing.
			if (!sortByHierarch && !parentsOnly)
			{
				// This covers the same portal with no parent filter, so each id it returns is also
				// in pages.
				hasDataMapping = CompiledQueryExecutor.Execute(context, LinqQuery.GetPortalPageHasDataQuery, portalId).ToList();
			}
		}

		// Without the mapping, HasData keeps whatever value the entity was constructed with.
		if (hasDataMapping != null)
		{
			PopulateHasData(pages, hasDataMapping);
		}

		return pages;
	}

	/// <summary>
	/// This method is used to fetch the codes of referenced pages that are out-of date, and also
	/// returns the current page codes for these codes.
	/// </summary>
	/// <param name="portalPageId">
	/// <para>
	/// A value of type <see cref="System.Int32"/>. This identifies the page to use to search for broken references.
	/// </para>
	///</param>
	/// <param name="sqlContext">
	/// <para>
	/// The database context used for connection to the database
	/// </para>
	/// </param>
	public static IDictionary<string, string> GetOutdatedReferencedPageCodes
		(
		int portalPageId
		, SqlContext sqlContext = null
		)
	{
		using (PortalDataContext context = GetDataContextForSelect(sqlContext))
		{
			// Keys are the stored referenced codes and values are the current codes. For example,
			// a reference saved as "Home" to a page now coded "Start" gives {"Home": "Start"}.
			// Keys compare ignoring case, so two stored codes differing only by case make
			// ToDictionary throw.
			return CompiledQueryExecutor.Execute(context, LinqQuery.GetOutdatedReferencedPageCodesQuery, portalPageId).ToDictionary(p=> p.Key, p=> p.Value, StringComparer.OrdinalIgnoreCase);
		}
	}


	/// <summary>
	/// This method will return a portal page path for the given portalId and page code.
	/// It returns null if the page isn't found.
	/// </summary>
	public static string GetPagePath(int portalId, string pageCode)
	{
		using (PortalDataContext context = GetDataContextForSelect())
		{
			// Returns null when no page matches. Throws when more than one does.
			return CompiledQueryExecutor.Execute(context, LinqQuery.GetPagePathQuery, portalId, pageCode);
		}
	}

	/// <summary>
	/// This method will return the portal page path and page type for the given portalId and page code.
	/// It returns null if the page isn't found.
	/// </summary>
	public static PortalPagePathAndType GetPagePathAndType(int portalId, string pageCode)
	{
		using (PortalDataContext context = GetDataContextForSelect())
		{
			// Returns null when no page matches, and throws on more than one match.
			return CompiledQueryExecutor.Execute(context, LinqQuery.GetPathAndTypeQuery, portalId, pageCode).SingleOrDefault();
		}
	}

	/// <summary>
	/// This method will return a collection of entities that directly reference the passed in portal page.
	/// </summary>
	public static List<UsingEntity> GetWhereUsed(int portalPageId)
	{
		// Read-uncommitted isolation, so the result can include references from transactions not
		// yet committed.
		using (SqlContext sqlContext = new SqlContext(true, IsolationLevel.ReadUncommitted))
		{
			using (PortalDataContext context = GetDataContextForSelect(sqlContext))
			{
				// One entry per reference row, so a page that references the given page more than
				// once appears more than once.
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetWhereUsedQuery, portalPageId).ToList();
			}
		}
	}

	/// <summary>
	/// This method will return a name for the given page code. This is used to
	/// populate 'breadcrumb' navigation on the page.
	/// If the portal page hasn't been saved, the method returns null.
	/// </summary>
	/// <param name="portalId">The ID of the portal to use to find the portal page code and name</param>
	/// <param name="pageIdToIgnore">
	/// The page ID to compare against the portal ID and page code.
	/// In individual page save, it will be the page being saved.
	/// Otherwise, it is null in order to ignore nothing.
	/// </param>
	/// <param name="pageCode">The code to identify the page for which we need a name</param>
	/// <param name="sqlContext">
	/// <para>
	/// The database context used for connection to the database
	/// </para>
	/// </param>
	/// <returns>If the portal page hasn't been saved, it returns null.</returns>
	public static string GetPortalPageNameByCode(int portalId, int? pageIdToIgnore, string pageCode, SqlContext sqlContext = null)
	{
		using (PortalDataContext context = GetDataContextForSelect(sqlContext))
		{
			// With a null pageIdToIgnore, no page is excluded. Otherwise a match on that id yields
			// null.
			return CompiledQueryExecutor.Execute(context, LinqQuery.GetPortalPageNameByCodeQuery, portalId, pageIdToIgnore, pageCode);
		}
	}

	/// <summary>
	/// This method returns true if another portal page in the given portal already has the given name.
	/// The page to ignore is left out of the check, and pages of other portals are not considered.
	/// </summary>
	/// <param name="portalId">The id of the portal</param>
	/// <param name="portalPageIdToIgnore">The id of the portal page to ignore in case it's already in the table</param>
	/// <param name="name">The name to examine</param>
	/// <param name="sqlContext">The database context used for connection to the database</param>
	/// <returns>True if another portal page in the portal has the given name</returns>
	public static bool IsPortalPageNameUnique(int portalId, int portalPageIdToIgnore, string name, SqlContext sqlContext = null)
	{
		using (PortalDataContext context = GetDataContextForSelect(sqlContext))
		{
			// The result is true when another page in the same portal already has this name.
			return CompiledQueryExecutor.Execute(context, LinqQuery.IsPortalPageNameUniqueQuery, portalId, portalPageIdToIgnore, name);
		}
	}

	private static void PopulateHasData(List<PortalPageHierarchicalEntity> pages, List<HasDataMappingElement> hasDataMapping)
	{
		// An empty mapping leaves the pages unchanged.
		if (hasDataMapping == null || hasDataMapping.Count == 0)
		{
			return;
		}

		foreach (var hasDataElement in hasDataMapping)
		{
			int portalPageId = hasDataElement.EntityId;

			// Single throws if a mapping id is missing from pages or appears more than once.
			pages.Single(p => p.EntityId == portalPageId).HasData = hasDataElement.HasData;
		}
	}

		/// <summary>
		/// This method is used to delete the object
		/// using its key as parameters to filter the request
		/// </summary>
		/// <param name="portalPageId">
		///	<para>
		/// 	<para>
		/// 		A <see cref="System.Int32"/> value of the PortalPageId to apply to the where clause
		/// 	</para>
		/// </para>
		/// </param>
		/// <param name="context">
		/// 	<para>
		/// 	The datacontext to user when deleting this object.
		/// 	</para>
		/// </param>
		private static bool DeleteCustom
		(
			int portalPageId
			, SqlContext context
		)
		{
			return false;
		}
		#endregion Custom Methods

		#region Helper Methods

		private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
		{
			return GetDefaultLoadOptions(childDepth);
		}


		/// <summary>
		/// This method is used to save the object
		/// </summary>
		/// <param name="page">
		///	<para>
		/// 	<para>
		/// 		A <see cref="PortalPage"/> value of the PortalPageParam to save.
		/// 	</para>
		/// </para>
		/// </param>
		/// <param name="context">
		/// 	<para>
		/// 	The datacontext to user when saving this object.
		/// 	</para>
		/// </param>
		private static bool SaveCustom
		(
			PortalPage page
			, SqlContext context
		)
		{
			// Removed children are deleted first. The page is then written through stored
			// procedures, and the remaining children are saved through LINQ to SQL, all on one
			// context.
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

			// The caller's context is wrapped.
			SqlContext effectiveContext = new SqlContext(context);
			try
			{
				using (PortalDataContext dataContext = GetDataContextForUpdate(effectiveContext))
				{
					DeletePortalPageReferenceList(page.DeletedPortalPageReferenceList, deletedEntities);
					DeletePortalPageBrokenReferenceList(page.DeletedPortalPageBrokenReferenceList, deletedEntities);
					// Deletes are submitted before the page is written, one entity at a time.
					DeleteEntityList(dataContext, deletedEntities);

					// A page that is neither new nor modified gets no procedure call, but its
					// children are still saved.
					if (page.IsInsert())
					{
						// The insert procedure sets the page's id and row version on the entity
						// before the children are saved.
						CallInsertStoredProcedure(page, dataContext);
					}
					else if (page.IsModified)
					{
						CallUpdateStoredProcedure(page, dataContext);
					}
					// The children are queued for insert or attach here and written by the
					// SubmitChanges below.
					SavePortalPageReferenceList(dataContext, page.PortalPageReferenceList, deletedEntities);

					SavePortalPageBrokenReferenceList(dataContext, page.PortalPageBrokenReferenceList, deletedEntities);
					dataContext.SubmitChanges();

				}
				// The change state is reset only when no exception reached the catch block.
				page.Reset();
			}
			catch (Exception exception)
			{
				effectiveContext.HandleException(exception);
			}
			finally
			{
				effectiveContext.Dispose();
			}
			// Returns true even after an exception has been handed to HandleException, so Save
			// never runs its own path afterwards.
			return true;
		}

	    /// <summary>
	    /// This method is used to save the object without affecting children.
	    /// </summary>
	    /// <param name="page">The portal page to update</param>
	    /// <param name="context">The database context used for connection to the database</param>
	    /// <returns>Always true</returns>
		public static bool UpdateForConsolidation
		(
			PortalPage page
			, SqlContext context = null
		)
		{
			SqlContext effectiveContext = new SqlContext(context);
			try
			{
				using (PortalDataContext dataContext = GetDataContextForUpdate(effectiveContext))
				{
					// The row version goes in and comes back by ref. The new value is stored on
					// the page so later updates send the current version.
					var rowVersion = page.RowVersion;
					// Only the title, template and consolidated fields are written. Reference
					// lists are not touched.
					dataContext.PortalPageConsolidationUpdate(page.PortalPageId, page.Title, page.Template, page.ConsolidatedTitle,
															  page.ConsolidatedTemplate, ref rowVersion);
					page.RowVersion = rowVersion;
					dataContext.SubmitChanges();

				}
				page.Reset();
			}
			catch (Exception exception)
			{
				effectiveContext.HandleException(exception);
			}
			finally
			{
				effectiveContext.Dispose();
			}
			// Returns true even when an exception was handled.
			return true;
		}

        /// <summary>
        /// This method is used to execute the insert procedure
        ///</summary>
        /// <param name = "page">
        ///	<para>
        /// 	A <see cref = "PortalPage"/>value of the PortalPage to insert
        /// </para>
        /// </param>
        /// <param name = "context">
        /// 	<para>
        /// 		The datacontext to user when performing this operation.
        /// 	</para>
        /// </param>
		private static void CallInsertStoredProcedure
		(
			PortalPage page
			, PortalDataContext context
		)
		{
		    // The id goes in by ref and is set by the procedure. Value throws if the procedure
		    // leaves it null.
		    int? portalPageId = page.PortalPageId;
		    var rowVersion = page.RowVersion;
			context.PortalPageInsert(page.PortalId, page.ParentPortalPageId, page.PageTypeId, page.IsParent, page.Name, page.Code, page.Path, page.Description, page.Title, page.Template, ref rowVersion, ref portalPageId);
		    // The new id and row version are copied back to the entity.
		    page.PortalPageId = portalPageId.Value;
            page.RowVersion = rowVersion;
		}

        /// <summary>
        /// This method is used to execute the update procedure
        /// </summary>
        /// <param name="page">
        /// <para>
        /// A <see cref="PortalPage"/>value of the PortalPage to update
        /// </para>
        /// </param>
        /// <param name="context">
        /// <para>
        /// The datacontext to user when performing this operation.
        /// </para>
        /// </param>
        private static void CallUpdateStoredProcedure
        (
            PortalPage page
            , PortalDataContext context
        )
        {
            // The row version is sent by ref and refreshed from the procedure's output.
            var rowVersion = page.RowVersion;
            context.PortalPageUpdate(page.PortalPageId, page.PortalId, page.ParentPortalPageId, page.PageTypeId, page.IsParent, page.Name, page.Code, page.Path, page.Description, page.Title, page.Template, ref rowVersion);
			page.RowVersion = rowVersion;
        }
		#endregion Helper Methods
	}
}

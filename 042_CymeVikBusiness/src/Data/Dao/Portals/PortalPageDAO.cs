/*
 * Reads and writes portal page rows and their two child collections, page references and broken
 * page references, through LINQ to SQL data contexts. Read methods pass the expressions in the
 * nested LinqQuery class to CompiledQueryExecutor on a context with object tracking off.
 * Single-page reads then fill the reference lists in a second pass on that same context. Writes
 * use a tracking context that can share an optional SqlContext's connection and transaction.
 * Deletes collect child rows ahead of their page in one list and remove them with one submit per
 * row, in list order.
 */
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
	/// Holds no instance state; each public method creates and disposes its own PortalDataContext.
	/// The only state kept across calls is the DataLoadOptions stored in LoadOptionsCache under the
	/// key "PortalPageDAO".
	/// </summary>
	public static class PortalPageDAO
	{
		#region Compiled Queries

		/// <summary>
		/// Query expressions that take a data context as their first argument.
		/// CompiledQueryExecutor.Execute receives one of them together with a context and the
		/// remaining arguments.
		/// </summary>
		private static class LinqQuery
		{
			#region Select

			/// <summary>
			/// Returns only the Path column. SingleOrDefault yields null when the portal has no
			/// page with this code, and throws when more than one page matches.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, string, string>> GetPagePathQuery =
				(db, portalId, pageCode) =>
					db.PortalPage
						.Where(pp => pp.PortalId == portalId && pp.Code == pageCode)
						.Select(pp => pp.Path)
						.SingleOrDefault();

			/// <summary>
			/// Returns an IQueryable rather than a single value, so the caller applies
			/// SingleOrDefault itself after execution.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, string, IQueryable<PortalPagePathAndType>>> GetPathAndTypeQuery =
				(db, portalId, pageCode) =>
					db.PortalPage
						.Where(pp => pp.PortalId == portalId && pp.Code == pageCode)
						.Select(pp => new PortalPagePathAndType(pp.Path, pp.PageTypeId));

			internal static readonly Expression<Func<PortalDataContext, int, string, PortalPage>> GetByCodeQuery =
				(db, portalId, pageCode) =>
					db.PortalPage
						.SingleOrDefault(pp => pp.PortalId == portalId && pp.Code == pageCode);

			/// <summary>
			/// The lookup matches on the page's Path within one portal, not on its Code.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, string, PortalPage>> GetByPathQuery =
				(db, portalId, pagePath) =>
					db.PortalPage
						.SingleOrDefault(pp => pp.PortalId == portalId && pp.Path == pagePath);

			internal static readonly Expression<Func<PortalDataContext, int, int, PortalPage>> GetByPageTypeQuery =
				(db, portalId, pageTypeId) =>
					db.PortalPage
						.SingleOrDefault(pp => pp.PortalId == portalId && pp.PageTypeId == pageTypeId);

			/// <summary>
			/// For each page of the portal, pairs its id with true when at least one
			/// PortalPageReference row points at it through ReferencedPortalPageId. For example, if
			/// page 2 references page 1, page 1 maps to true and page 2 maps to false, unless
			/// another page references page 2.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<HasDataMappingElement>>>
				GetPortalPageHasDataQuery =
					(db, portalId) =>
						db.PortalPage
							.Where(pp => pp.PortalId == portalId)
							.Select(pp => new HasDataMappingElement(pp.PortalPageId, (db.PortalPageReference.Any(ppr => pp.PortalPageId == ppr.ReferencedPortalPageId))));

			#endregion

			#region Queries

			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<PortalPageReference>>>
				GetReferencedPagesQuery =
					(db, portalPageId) =>
						db.PortalPageReference
							.Where(ppf => ppf.PortalPageId == portalPageId);

			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<PortalPageBrokenReference>>>
				GetBrokenReferencedPagesQuery =
					(db, portalPageId) =>
						db.PortalPageBrokenReference
							.Where(ppf => ppf.PortalPageId == portalPageId);

			/// <summary>
			/// Joins each reference of the page to the page it points at and keeps only rows whose
			/// stored code differs from that page's current code. Each result pairs the stored code
			/// (Key) with the current code (Value).
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<KeyValuePair<string, string>>>>
				GetOutdatedReferencedPageCodesQuery =
					(db, portalPageId) =>
						from rpp in db.PortalPageReference
						join pp in db.PortalPage on rpp.ReferencedPortalPageId equals pp.PortalPageId
						where rpp.PortalPageId == portalPageId &&
						      rpp.ReferencedPortalPageCode != pp.Code
						select new KeyValuePair<string, string>(rpp.ReferencedPortalPageCode, pp.Code);

			/// <summary>
			/// Works in the reverse direction of GetReferencedPagesQuery: it finds references whose
			/// target is pageId, then joins on the referencing page to report its id and name.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<UsingEntity>>>
				GetWhereUsedQuery =
					(db, pageId) =>
						from rpp in db.PortalPageReference
						join pp in db.PortalPage on rpp.PortalPageId equals pp.PortalPageId
						where rpp.ReferencedPortalPageId == pageId
						select new UsingEntity(pp.PortalPageId, pp.Name, EntityType.PortalPage);

			/// <summary>
			/// True when another page of the same portal, excluding portalPageIdToIgnore, has
			/// exactly this name. The name comparison is done in SQL.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, int, string, bool>> IsPortalPageNameUniqueQuery =
				(db, portalId, portalPageIdToIgnore, name) =>
					db.PortalPage
						.Any(pp => pp.PortalId == portalId && pp.PortalPageId != portalPageIdToIgnore && pp.Name == name);

			/// <summary>
			/// A null pageIdToIgnore turns off the exclusion, so any page of the portal with this
			/// code counts. FirstOrDefault returns the first matching name, or null when no page
			/// matches.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, int?, string, string>>
				GetPortalPageNameByCodeQuery =
					(db, portalId, pageIdToIgnore, pageCode) =>
						db.PortalPage
							.Where(pp =>
								pp.PortalId == portalId && pp.Code == pageCode &&
								((pageIdToIgnore == null || pp.PortalPageId != pageIdToIgnore)))
							.Select(pp => pp.Name).FirstOrDefault();

			/// <summary>
			/// SelectMany over DefaultIfEmpty acts as a left outer join from each page to its
			/// parent, so root pages still appear and their parent name comes back null. When
			/// parentsOnly is false, the IsParent filter has no effect.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, bool, IQueryable<PortalPageHierarchicalEntity>>> GetListQuery =
				(db, portalId, parentsOnly) =>
					db.PortalPage
						.SelectMany(pp => db.PortalPage.Where(pp2 => pp2.PortalPageId == pp.ParentPortalPageId).DefaultIfEmpty(), (pp, pp2) => new { pp, pp2 })
						.Where(p => p.pp.PortalId == portalId && (!parentsOnly || p.pp.IsParent))
						.Select(p => new PortalPageHierarchicalEntity(
							p.pp.PortalId, p.pp.PortalPageId, p.pp.Name, p.pp.Code, p.pp.Description, p.pp.ParentPortalPageId, p.pp2.Name, p.pp.Path));

			internal static readonly Expression<Func<PortalDataContext, int, PortalPage>> GetByKey =
				(db, portalPageId) =>
					db.PortalPage.SingleOrDefault(pp => pp.PortalPageId == portalPageId);

			#endregion

		}

		#endregion Compiled Queries

		#region Repository methods

		/// <summary>
		/// The context has object tracking off, so the reference lists are not loaded on demand.
		/// GetPagesChildData fills them while the context is still open.
		/// </summary>
		public static PortalPage GetById(int portalPageId, SqlContext sqlContext = null)
		{
			using (PortalDataContext context = GetDataContextForSelect(sqlContext))
			{
				var page = CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, portalPageId);
				GetPagesChildData(context, page);
				return page;
			}
		}
		
		public static PortalPage GetByCode(int portalId, string pageCode, SqlContext sqlContext = null)
		{
			using (PortalDataContext context = GetDataContextForSelect(sqlContext))
			{
				var page = CompiledQueryExecutor.Execute(context, LinqQuery.GetByCodeQuery, portalId, pageCode);
				GetPagesChildData(context, page);
				return page;
			}
		}

		/// <summary>
		/// Unlike GetById, GetByCode and GetByPath, this method returns the page without filling
		/// its reference lists.
		/// </summary>
		public static PortalPage GetByPageType(int portalId, PortalPageType pageType)
		{
			using (PortalDataContext context = GetDataContextForSelect())
			{
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetByPageTypeQuery, portalId, (int)pageType);
			}
		}

		public static PortalPage GetByPath(int portalId, string pagePath)
		{
			using (PortalDataContext context = GetDataContextForSelect())
			{
				var page = CompiledQueryExecutor.Execute(context, LinqQuery.GetByPathQuery, portalId, pagePath);
				GetPagesChildData(context, page);
				return page;
			}
		}

		/// <summary>
		/// Load the list of the portal's pages from our datasource.
		/// </summary>
		/// <returns>List</returns>
		public static List<PortalPageHierarchicalEntity> GetList(int portalId, bool sortByHierarch, bool parentsOnly)
		{
			List<PortalPageHierarchicalEntity> pages;
			List<HasDataMappingElement> portalPageHasDataMapping = null;

			using (PortalDataContext context = GetDataContextForSelect())
			{
				// ToList runs the query before the using block disposes the context. A deferred
				// query enumerated after disposal would fail.
				pages = CompiledQueryExecutor.Execute(context, LinqQuery.GetListQuery, portalId, parentsOnly).ToList();
				// The has-data mapping is only queried for a flat list of all pages. When the list
				// is hierarchical or limited to parents, HasData keeps whatever the entity
				// constructor set.
				if (!sortByHierarch && !parentsOnly)
				    portalPageHasDataMapping =
				        CompiledQueryExecutor.Execute(context, LinqQuery.GetPortalPageHasDataQuery, portalId).ToList();
		    }

			if (portalPageHasDataMapping != null)
				PopulateHasData(pages, portalPageHasDataMapping);

			return pages;
		}

		public static IDictionary<string, string> GetOutdatedReferencedPageCodes(int portalPageId, SqlContext sqlContext = null)
		{
			using (PortalDataContext context = GetDataContextForSelect(sqlContext))
			{
			    // Keys are compared ignoring case, so two stored codes that differ only in case
			    // produce a duplicate key, and ToDictionary throws. Example: a reference stored as
			    // "HOME" to a page now coded "Home2" yields {"HOME": "Home2"}.
			    var dict =
			        CompiledQueryExecutor.Execute(context, LinqQuery.GetOutdatedReferencedPageCodesQuery, portalPageId).
			            ToDictionary(p => p.Key, p => p.Value, StringComparer.OrdinalIgnoreCase);

				return dict;
			}
		}


		#region Retrieval

		public static string GetPagePath(int portalId, string pageCode)
		{
			using (PortalDataContext context = GetDataContextForSelect())
			{
				var path = CompiledQueryExecutor.Execute(context, LinqQuery.GetPagePathQuery, portalId, pageCode);
				return path;
			}
		}

		public static PortalPagePathAndType GetPagePathAndType(int portalId, string pageCode)
		{
			using (PortalDataContext context = GetDataContextForSelect())
			{
				// SingleOrDefault returns null when no page has this code in the portal, and
				// throws if the query returns more than one row.
				var pathInfo = CompiledQueryExecutor.Execute(context, LinqQuery.GetPathAndTypeQuery, portalId, pageCode).SingleOrDefault();
				return pathInfo;
			}
		}

		/// <summary>
		/// Find the pages that reference the given page.
		/// </summary>
		/// <returns>The pages that reference the page.</returns>
		public static List<UsingEntity> GetWhereUsed(int portalPageId)
		{
			// This method always opens its own SqlContext with ReadUncommitted isolation and does
			// not join a caller's transaction. The list therefore may include references that are
			// not yet committed.
			using (SqlContext sqlContext = new SqlContext(true, IsolationLevel.ReadUncommitted))
			using (PortalDataContext context = GetDataContextForSelect(sqlContext))
			{
				var dict = CompiledQueryExecutor.Execute(context, LinqQuery.GetWhereUsedQuery, portalPageId).ToList();
				return dict;
			}
		}

		/// <summary>
		/// Returns the name of a page in the portal that already uses pageCode, or null when none
		/// does. Passing the current page's id as pageIdToIgnore leaves that page out of the check.
		/// </summary>
		public static string GetPortalPageNameByCode(int portalId, int? pageIdToIgnore, string pageCode, 
			SqlContext sqlContext = null)
		{
			using (PortalDataContext context = GetDataContextForSelect(sqlContext))
			{
				var name = CompiledQueryExecutor.Execute(
					context,LinqQuery.GetPortalPageNameByCodeQuery, portalId, pageIdToIgnore, pageCode);
				return name;
			}
		}

		/// <summary>
		/// See if another page of the portal already uses the page name.
		/// </summary>
		/// <param name="portalId">The portal Id the page belongs to.</param>
		/// <param name="portalPageIdToIgnore">The page id to ignore.</param>
		/// <param name="name">The page name to check</param>
		/// <param name="sqlContext"></param>
		/// <returns>True if another page of the portal has the name.</returns>
		public static bool IsPortalPageNameUnique(int portalId, int portalPageIdToIgnore, string name, 
			SqlContext sqlContext = null)
		{
			using (PortalDataContext context = GetDataContextForSelect(sqlContext))
			{
				return CompiledQueryExecutor.Execute(
					context,LinqQuery.IsPortalPageNameUniqueQuery, portalId, portalPageIdToIgnore, name);
			}
		}
		#endregion

		/// <summary>
		/// Must run while the caller's context is open, because the two queries are enumerated
		/// here. A null page, which means the lookup found nothing, is passed through untouched.
		/// </summary>
		private static void GetPagesChildData(PortalDataContext context, PortalPage page)
		{
			if (page == null) return;

			var referencedPages =
				CompiledQueryExecutor.Execute(context, LinqQuery.GetReferencedPagesQuery, page.PortalPageId);
			// Rows are added to the existing list, so calling this twice on the same entity adds
			// each reference twice.
			foreach (var pageReference in referencedPages)
				page.PortalPageReferenceList.Add(pageReference);

			var brokenReferencedPages =
				CompiledQueryExecutor.Execute(context, LinqQuery.GetBrokenReferencedPagesQuery, page.PortalPageId);
			foreach (var pageReference in brokenReferencedPages)
				page.PortalPageBrokenReferenceList.Add(pageReference);
		}

		/// <summary>
		/// Both lists come from queries filtered on the same portal. Single throws if a mapping id
		/// matches no page, or matches more than one page, in pages.
		/// </summary>
		private static void PopulateHasData(List<PortalPageHierarchicalEntity> pages,
			List<HasDataMappingElement> hasDataMapping)
		{
			if (hasDataMapping == null || hasDataMapping.Count == 0)
				return;

			foreach (var i in hasDataMapping)
			{
				var portalPageId = i.EntityId;
				var entity = pages.Single(p => p.EntityId == portalPageId);
				entity.HasData = i.HasData;
			}
		}

		#region Data Commands

		/// <summary>
		/// Order matters here. Queued child deletions are collected and deleted first, one submit
		/// each. The page is then inserted or updated through stored procedures, so its id and row
		/// version come back before the child rows are queued for the final SubmitChanges.
		/// </summary>
		private static bool SaveCustom(PortalPage page, SqlContext context)
		{
			var deletedEntities = new List<PersistenceBase>();
			using (var sqlContext = new SqlContext(context, false))

				try
				{
					using (PortalDataContext dataContext = GetDataContextForUpdate(sqlContext))
					{
						DeletePortalPageReferenceList(page.DeletedPortalPageReferenceList, deletedEntities);
						DeletePortalPageBrokenReferenceList(page.DeletedPortalPageBrokenReferenceList, deletedEntities);
						// DeleteEntityList submits inside its loop, so these deletes reach the
						// database before the page insert or update and before the final submit.
						DeleteEntityList(dataContext, deletedEntities);
						if (page.IsInsert())
							CallInsertStoredProcedure(page, dataContext);
						else if (page.IsModified)
							CallUpdateStoredProcedure(page, dataContext);
						SavePortalPageReferenceList(dataContext, page.PortalPageReferenceList, deletedEntities);
						SavePortalPageBrokenReferenceList(dataContext, page.PortalPageBrokenReferenceList, deletedEntities);
						dataContext.SubmitChanges();
					}
					// Reset runs only when every step above finished without an exception.
					// Exceptions are passed to sqlContext.HandleException instead of propagating
					// from here.
					page.Reset();
				}
				catch (Exception e)
				{
					sqlContext.HandleException(e);
				}

			return true;
		}

		/// <summary>
		/// Saves the attached page to the database. 
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="context">Optional context data to allow this operation to synchronize the transaction scoping.</param>
		public static void Save(PortalPage entity, SqlContext context = null)
		{
			// The page save runs in SaveCustom, inside a SqlContext built from the optional
			// context passed in.
			if (SaveCustom(entity, context))
				return;

			var deletedEntities = new List<PersistenceBase>();
			using (var sqlContext = new SqlContext(context, true))

				try
				{
					using (PortalDataContext dataContext = GetDataContextForUpdate(sqlContext))
					{
						SavePortalPage(dataContext, entity, deletedEntities);
						dataContext.SubmitChanges();
						DeleteEntityList(dataContext, deletedEntities);
					}
					entity.Reset();
				}
				catch (Exception e)
				{
					sqlContext.HandleException(e);
				}
		}

		/// <summary>
		/// Saves a list of PortalPage objects to the datasource. 
		/// </summary>
		/// <remarks>It calls SavePortalPage for each entity in the list. No transactions are established.</remarks>
		/// <param name="list"></param>
		public static void SavePortalPageList(PortalDataContext context, EntitySet<PortalPage> list,
			List<PersistenceBase> deletedEntities)
		{
			// Each page is only queued on the given context. The caller must call SubmitChanges
			// and then DeleteEntityList for the collected deletions.
			foreach (PortalPage page in list)
				SavePortalPage(context, page, deletedEntities);
		}

		internal static void SavePortalPage(PortalDataContext context, PortalPage entity,
			List<PersistenceBase> deletedEntities)
		{
			// New entities are queued for insert. Existing ones are attached as detached entities,
			// and IsModified decides whether LINQ to SQL treats them as changed.
			if (entity.IsInsert())
				context.PortalPage.InsertOnSubmit(entity);
			else
				context.PortalPage.Attach(entity, entity.IsModified);
			SavePortalPageReferenceList(context, entity.PortalPageReferenceList, deletedEntities);
			// Deleted children are not removed here; they are only appended to deletedEntities for
			// a later DeleteEntityList call.
			foreach (var deletedChildEntity in entity.DeletedPortalPageReferenceList)
				DeletePortalPageReference(deletedChildEntity, deletedEntities);
			SavePortalPageBrokenReferenceList(context, entity.PortalPageBrokenReferenceList, deletedEntities);
			foreach (var deletedChildEntity in entity.DeletedPortalPageBrokenReferenceList)
				DeletePortalPageBrokenReference(deletedChildEntity, deletedEntities);
		}

		/// <summary>
		/// Saves the consolidated title and template of the page.
		/// </summary>
		/// <param name="page">The page to update.</param>
		/// <param name="context">Optional database context data.</param>
		/// <returns>True when done.</returns>
		public static bool UpdateForConsolidation(PortalPage page, SqlContext context = null)
		{
			using (SqlContext sqlContext = new SqlContext(context, true))
			{
				try
				{
					using (PortalDataContext dataContext = GetDataContextForUpdate(sqlContext))
					{
						// RowVersion is passed by reference so the stored procedure can return the
						// row's new version, which is written back to the page for its next save.
						Binary newVersion = page.RowVersion;
						dataContext.PortalPageConsolidationUpdate(page.PortalPageId, page.Title, page.Template,
							page.ConsolidatedTitle, page.ConsolidatedTemplate, ref newVersion);
						page.RowVersion = newVersion;
						dataContext.SubmitChanges();
					}
					// The page's tracked changes are reset only after the update succeeded.
					page.Reset();
				}
				catch (Exception e)
				{
					sqlContext.HandleException(e);
				}
			}

			return true;
		}


		/// <summary>
		/// Just performs the basic save.  Use SavePortalPage to save relation data.
		/// </summary>
		/// <param name="page"></param>
		/// <param name="context"></param>
		private static void CallInsertStoredProcedure(PortalPage page, PortalDataContext context)
		{
			// These two values are filled in by the stored procedure. The casts below throw
			// InvalidOperationException if the procedure leaves either output null.
			int? parentEffectiveAuthenticationId = null;
			int? portalPageId = page.PortalPageId;
			Binary newVersion = page.RowVersion;
			context.PortalPageInsert(
				page.PortalId,
				page.ParentPortalPageId,
				page.BrowserTypeId,
				page.PageTypeId,
				page.AuthenticationId,
				ref parentEffectiveAuthenticationId,
				page.AllowUnverifiedUsers, page.HasDataEntryForm, page.HasEncounterVariableGroups,
				page.HasSubjectVariableGroups, page.IsParent,
				page.Name, page.Code, page.Path, page.Description, page.Title, page.Template,
				ref newVersion, ref portalPageId);
			// Copies the values computed by the database back onto the entity, so later saves use
			// its new id and row version.
			page.ParentEffectiveAuthenticationId = (int)parentEffectiveAuthenticationId;
			page.PortalPageId = (int)portalPageId;
			page.RowVersion = newVersion;
		}
		
		
		/// <summary>
		/// Just performs the basic save.  Use SavePortalPage to save relation data.
		/// </summary>
		/// <param name="page"></param>
		/// <param name="context"></param>
		private static void CallUpdateStoredProcedure(PortalPage page, PortalDataContext context)
		{
			// Follows the same pattern as the insert, minus the id output. The cast at the end
			// requires the procedure to set the effective authentication id.
			int? parentEffectiveAuthenticationId = null;
			Binary newVersion = page.RowVersion;
			context.PortalPageUpdate(
				page.PortalPageId,
				page.PortalId,
				page.ParentPortalPageId,
				page.BrowserTypeId,
				page.PageTypeId,
				page.AuthenticationId,
				ref parentEffectiveAuthenticationId,
				page.AllowUnverifiedUsers, page.HasDataEntryForm, page.HasEncounterVariableGroups,
				page.HasSubjectVariableGroups, page.IsParent,
				page.Name, page.Code, page.Path, page.Description, page.Title, page.Template,
				ref newVersion);
			page.ParentEffectiveAuthenticationId = (int)parentEffectiveAuthenticationId;
			page.RowVersion = newVersion;
		}
		
		#endregion

		#region Delete Commands

		private static bool DeleteCustom(int portalPageId, SqlContext context)
		{
			return false;
		}

		/// <summary>
		/// Delete the PortalPage object from the datasource.
		/// </summary>
		/// <remarks>It calls DeletePortalPage prior to deleting the PortalPage object from 
		/// the datasource.</remarks>
		/// <param name="portalPageId">The primary key value of the PortalPage object to delete.</param>
		public static void Delete(int portalPageId, SqlContext context = null)
		{
			// When DeleteCustom reports that it handled the delete, nothing else runs.
			if (DeleteCustom(portalPageId, context))
				return;

			// int.MaxValue is clamped to depth 1 by GetDefaultLoadOptions, which still loads both
			// reference lists. DeletePortalPage can then queue them ahead of the page. A page that
			// no longer exists is ignored.
			var page = GetByKey(portalPageId, int.MaxValue);
			if (page == null) return;

			var deletedEntities = new List<PersistenceBase>();
			// The deletion list is built before any connection is opened. It holds children first
			// and the page last, which sets the order of the database deletes.
			DeletePortalPage(page, deletedEntities);

			using (SqlContext sqlContext = new SqlContext(context, true))

				try
				{
					using (PortalDataContext dataContext = GetDataContextForUpdate(sqlContext))
					{
						DeleteEntityList(dataContext, deletedEntities);
					}
				}
				catch (Exception e)
				{
					sqlContext.HandleException(e);
				}
		}


		/// <summary>
		/// Delete the PortalPage object from the datasource.
		/// </summary>
		/// <param name="entity">The PortalPage object to delete.</param>
		public static void Delete(PortalPage entity, SqlContext context = null)
		{
			// Only the child rows present in the entity's own lists are queued. Unlike the id
			// overload, this method does not reload the page from the database.
			var deletedEntities = new List<PersistenceBase>();
			DeletePortalPage(entity, deletedEntities);

			using (SqlContext sqlContext = new SqlContext(context, true))

				try
				{
					using (PortalDataContext dataContext = GetDataContextForUpdate(sqlContext))
					{
						DeleteEntityList(dataContext, deletedEntities);
					}
				}
				catch (Exception e)
				{
					sqlContext.HandleException(e);
				}
		}

		internal static void DeletePortalPageList(IEnumerable<PortalPage> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var entity in list)
				DeletePortalPage(entity, deletedEntities);
		}

		/// <summary>
		/// Both the pending-deleted lists and the current lists are queued, and the page itself is
		/// added last. This keeps the page behind all of its references in the deletion order.
		/// </summary>
		internal static void DeletePortalPage(PortalPage entity, List<PersistenceBase> deletedEntities)
		{
			DeletePortalPageReferenceList(entity.DeletedPortalPageReferenceList, deletedEntities);
			DeletePortalPageReferenceList(entity.PortalPageReferenceList, deletedEntities);
			DeletePortalPageBrokenReferenceList(entity.DeletedPortalPageBrokenReferenceList, deletedEntities);
			DeletePortalPageBrokenReferenceList(entity.PortalPageBrokenReferenceList, deletedEntities);
			deletedEntities.Add(entity);
		}

		internal static void DeletePortalPageReferenceList(IEnumerable<PortalPageReference> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var entity in list)
				DeletePortalPageReference(entity, deletedEntities);
		}

		internal static void DeletePortalPageReference(PortalPageReference entity, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(entity);
		}

		internal static void DeletePortalPageBrokenReferenceList(IEnumerable<PortalPageBrokenReference> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var entity in list)
				DeletePortalPageBrokenReference(entity, deletedEntities);
		}

		internal static void DeletePortalPageBrokenReference(PortalPageBrokenReference entity, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(entity);
		}

		public static void SavePortalPageReferenceList(PortalDataContext context,
			EntitySet<PortalPageReference> list, List<PersistenceBase> deletedEntities)
		{
			foreach (PortalPageReference entity in list)
				SavePortalPageReference(context, entity, deletedEntities);
		}

		/// <summary>
		/// deletedEntities is accepted for a uniform signature but not used here.
		/// </summary>
		internal static void SavePortalPageReference(PortalDataContext context,
			PortalPageReference entity, List<PersistenceBase> deletedEntities)
		{
			if (entity.IsInsert())
				context.PortalPageReference.InsertOnSubmit(entity);
			else
				context.PortalPageReference.Attach(entity, entity.IsModified);
		}

		public static void SavePortalPageBrokenReferenceList(PortalDataContext context,
			EntitySet<PortalPageBrokenReference> list, List<PersistenceBase> deletedEntities)
		{
			foreach (PortalPageBrokenReference entity in list)
				SavePortalPageBrokenReference(context, entity, deletedEntities);
		}

		internal static void SavePortalPageBrokenReference(PortalDataContext context,
			PortalPageBrokenReference entity, List<PersistenceBase> deletedEntities)
		{
			if (entity.IsInsert())
				context.PortalPageBrokenReference.InsertOnSubmit(entity);
			else
				context.PortalPageBrokenReference.Attach(entity, entity.IsModified);
		}
		
		/// <summary>
		/// The entities come from other contexts, so each one is first attached as unmodified to
		/// the table for its runtime type, then marked for deletion. SubmitChanges per item makes
		/// the database deletes follow list order exactly.
		/// </summary>
		internal static void DeleteEntityList(PortalDataContext context, List<PersistenceBase> deletedEntities)
		{
			foreach (PersistenceBase entity in deletedEntities)
			{
				context.GetTable(entity.GetEntityType()).Attach(entity, false);
				context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
				context.SubmitChanges();
			}
		}
		#endregion

		#endregion

		#region Load Options

		/// <summary>
		/// childDepth controls eager loading. At 1 or more, both reference lists are loaded
		/// together with the page. At 0 or less, no related data is loaded.
		/// </summary>
		public static PortalPage GetByKey(int portalPageId, int childDepth)
		{
			using (PortalDataContext context = GetDataContextForSelect())
			{
				// LoadOptions has to be assigned before the context runs its first query.
				context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKey, portalPageId);
			}
		}

		private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
		{
			return GetDefaultLoadOptions(childDepth);
		}

		/// <summary>
		/// Depths above 1 are clamped, so the cache holds at most one entry for every depth of 1
		/// and above. For example, GetByKey(id, int.MaxValue) and GetByKey(id, 5) both use the
		/// depth-1 entry.
		/// </summary>
		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
			if (childDepth > 1)
				childDepth = 1;

			var loadOptions = LoadOptionsCache.Get("PortalPageDAO", childDepth);
			if (loadOptions != null)
				return loadOptions;

			loadOptions = new DataLoadOptions();
			if (childDepth >= 1)
			{
				loadOptions.LoadWith<PortalPage>(level1 => level1.PortalPageReferenceList);
				loadOptions.LoadWith<PortalPage>(level1 => level1.PortalPageBrokenReferenceList);
			}

			// The value returned by Add is used rather than the local instance, so the code relies
			// on whatever instance the cache hands back.
			loadOptions = LoadOptionsCache.Add("PortalPageDAO", childDepth, loadOptions);
			return loadOptions;
		}
		
		#endregion

		#region Data Context Management

		/// <summary>
		/// Update contexts keep object tracking on so inserts, attaches and deletes can be
		/// submitted. Deferred loading is off, so related lists are only read when something fills
		/// them explicitly.
		/// </summary>
		private static PortalDataContext GetDataContextForUpdate()
		{
			var data = new PortalDataContext {DeferredLoadingEnabled = false};
			return data;
		}

		/// <summary>
		/// With a SqlContext, the data context runs on its connection and inside its transaction,
		/// so its work commits or rolls back together with the caller's other operations. A null
		/// SqlContext falls back to a context with its own default connection.
		/// </summary>
		private static PortalDataContext GetDataContextForUpdate(SqlContext sqlContext)
		{
			if (sqlContext == null)
				return GetDataContextForUpdate();

			var data = new PortalDataContext(sqlContext.Connection)
              {
                  Transaction = sqlContext.Transaction,
                  DeferredLoadingEnabled = false
              };
			return data;
		}

		/// <summary>
		/// Select contexts turn object tracking off, so entities they return cannot be submitted
		/// from them. Lazy loading of related lists is also unavailable.
		/// </summary>
		private static PortalDataContext GetDataContextForSelect()
		{
			var data = new PortalDataContext {ObjectTrackingEnabled = false};
			return data;
		}

		/// <summary>
		/// Reusing the SqlContext's connection and transaction lets reads inside a save see rows
		/// that the same transaction has written but not yet committed.
		/// </summary>
		private static PortalDataContext GetDataContextForSelect(SqlContext sqlContext)
		{
			if (sqlContext == null)
				return GetDataContextForSelect();

			var data = new PortalDataContext(sqlContext.Connection)
                           {
                               Transaction = sqlContext.Transaction,
                               ObjectTrackingEnabled = false
                           };
			return data;
		}
		#endregion

	}
}

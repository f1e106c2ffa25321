/*
 * Loads and saves portal records for a project. Reads run LINQ to SQL queries held in the nested
 * LinqQuery class on a non-tracking data context, which can reuse an SqlContext's connection and
 * transaction. Most single-portal reads then query the project's default portal to fill IsDefault
 * and call Reset before returning. Writes and the site lookup run stored procedure commands built
 * through SqlUtil. Insert and update copy output values such as PortalId and RowVersion back onto
 * the entity. Save picks insert or update from the entity's own state.
 */
using System; 
using System.Collections.Generic; 
using System.Linq; 
using System.Linq.Expressions; 
using System.Data; 
using System.Data.Common; 
using System.Data.SqlClient; 
using System.Data.Linq; 
using CymeVik.Business; 
using CymeVik.Business.Data.Core; 
using CymeVik.Business.Portals; 
using CymeVik.Business.Data.DataContexts; 
using CymeVik.Data.Core; 

namespace CymeVik.Business.Data.Dao.Portals {		
	/// <summary>
	/// Stateless static access class; every public method opens and disposes its own data context
	/// or SqlContext per call, so no connection outlives a call.
	/// </summary>
	public static class PortalDAO { 
	
		/// <summary>
		/// Query expressions built once through CompiledQueryCache.Compile when the class is first
		/// used, then run by CompiledQueryExecutor.Execute against whichever PortalDataContext the
		/// caller supplies.
		/// </summary>
		private static class LinqQuery {
			/// <summary>
			/// Same filter and projection as GetByIdQuery. FirstOrDefault yields null when no row
			/// has the id; it is used only by GetByKey, which returns the entity without filling
			/// IsDefault.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, Portal>> GetByKeyQuery =
				CompiledQueryCache.Compile((PortalDataContext context, int portalId) =>
						context.Portals.Where(p => p.PortalId == portalId)
												.Select(p => new Portal {
													PortalId = p.PortalId,
													ProjectId = p.ProjectId,
													SiteId = p.SiteId,
													Name = p.Name,
													Description = p.Description,
													Fqdn = p.Fqdn,
													Code = p.Code,
													PreferredUrlTypeId = p.PreferredUrlTypeId,
													UserTypeId = p.UserTypeId,
													AllowAnonymousDataEntry = p.AllowAnonymousDataEntry,
													AllowRegistration = p.AllowRegistration,
													SendEncounterDueNotifications = p.SendEncounterDueNotifications,
													RowVersion = p.RowVersion,
												})
												.FirstOrDefault());

			/// <summary>
			/// Yields the id of a portal flagged IsDefault for the project. Because the result is
			/// an int, FirstOrDefault gives 0 when the project has no default portal; callers treat
			/// 0 as "none".
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, int>> GetDefaultPortalIdQuery =
				CompiledQueryCache.Compile((PortalDataContext context, int projectId) =>
						(from p in context.Portals
						where p.ProjectId == projectId && p.IsDefault == true
						select p.PortalId).FirstOrDefault());

	
			/// <summary>
			/// Projects each mapped column into a new Portal rather than returning the table row
			/// itself, so the result carries only these fields and leaves IsDefault and
			/// BrokenReferences for the caller to fill.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, Portal>> GetByIdQuery =
				CompiledQueryCache.Compile((PortalDataContext context, int portalId) => 
						context.Portals.Where(p => p.PortalId == portalId)
										.Select(p => new Portal {
											PortalId = p.PortalId,
											ProjectId = p.ProjectId,
											SiteId = p.SiteId,
											Name = p.Name,
											Description = p.Description,
											Fqdn = p.Fqdn,
											Code = p.Code,
											PreferredUrlTypeId = p.PreferredUrlTypeId,
											UserTypeId = p.UserTypeId,
											AllowAnonymousDataEntry = p.AllowAnonymousDataEntry,
											AllowRegistration = p.AllowRegistration,
											SendEncounterDueNotifications = p.SendEncounterDueNotifications,
											RowVersion = p.RowVersion,
										}).FirstOrDefault());
		
			/// <summary>
			/// Matches on project and exact name together. With no ordering, FirstOrDefault returns
			/// whichever row the database yields first if several portals in the project share a
			/// name.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, string, Portal>> GetByNameQuery =
				CompiledQueryCache.Compile((PortalDataContext context, int projectId, string portalName) => 
						context.Portals.Where(p => p.ProjectId == projectId
													&& p.Name == portalName)
										.Select(p => new Portal {
											PortalId = p.PortalId,
											ProjectId = p.ProjectId,
											SiteId = p.SiteId,
											Name = p.Name,
											Description = p.Description,
											Fqdn = p.Fqdn,
											Code = p.Code,
											PreferredUrlTypeId = p.PreferredUrlTypeId,
											UserTypeId = p.UserTypeId,
											AllowAnonymousDataEntry = p.AllowAnonymousDataEntry,
											AllowRegistration = p.AllowRegistration,
											SendEncounterDueNotifications = p.SendEncounterDueNotifications,
											RowVersion = p.RowVersion,
										}).FirstOrDefault());
		
			/// <summary>
			/// Stays an IQueryable ordered by Name; nothing is fetched until the caller enumerates
			/// it, which GetListByProjectId does with ToList while the context is still open.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<Portal>>> GetListByProjectIdQuery =
				CompiledQueryCache.Compile((PortalDataContext context, int projectId) =>
						context.Portals.Where(p => p.ProjectId == projectId)
										.Select(p => new Portal {
											PortalId = p.PortalId,
											ProjectId = p.ProjectId,
											SiteId = p.SiteId,
											Name = p.Name,
											Description = p.Description,
											Fqdn = p.Fqdn,
											Code = p.Code,
											PreferredUrlTypeId = p.PreferredUrlTypeId,
											UserTypeId = p.UserTypeId,
											AllowAnonymousDataEntry = p.AllowAnonymousDataEntry,
											AllowRegistration = p.AllowRegistration,
											SendEncounterDueNotifications = p.SendEncounterDueNotifications,
											RowVersion = p.RowVersion,
										})
										.OrderBy(o => o.Name));
		
			/// <summary>
			/// SingleOrDefault returns null when the portal has no page of that type, and throws if
			/// more than one page matches.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, int, string>> GetPagePathByPageTypeQuery =
				CompiledQueryCache.Compile((PortalDataContext context, int portalId, int pageType) => 
						(from p in context.PortalPages
						where p.PortalId == portalId && p.PageTypeId == pageType 
						select p.Path).SingleOrDefault());

			/// <summary>
			/// SingleOrDefault throws when two portals share the fqdn, instead of picking one as
			/// the id and name lookups do.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, string, Portal>> GetByFqdnQuery =
				CompiledQueryCache.Compile((PortalDataContext context, string fqdn) =>
					context.Portals.Where(p => p.Fqdn == fqdn)
											.Select(p => new Portal {
												PortalId = p.PortalId,
												ProjectId = p.ProjectId,
												SiteId = p.SiteId,
												Name = p.Name,
												Description = p.Description,
												Fqdn = p.Fqdn,
												Code = p.Code,
												PreferredUrlTypeId = p.PreferredUrlTypeId,
												UserTypeId = p.UserTypeId,
												AllowAnonymousDataEntry = p.AllowAnonymousDataEntry,
												AllowRegistration = p.AllowRegistration,
												SendEncounterDueNotifications = p.SendEncounterDueNotifications,
												RowVersion = p.RowVersion,
											}).SingleOrDefault());

			/// <summary>
			/// Like GetByFqdnQuery, a duplicated code makes SingleOrDefault throw, and a missing
			/// code gives null.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, string, Portal>> GetByCodeQuery =
				CompiledQueryCache.Compile((PortalDataContext context, string code) =>
					context.Portals.Where(p => p.Code == code)
												.Select(p => new Portal {
													PortalId = p.PortalId,
													ProjectId = p.ProjectId,
													SiteId = p.SiteId,
													Name = p.Name,
													Description = p.Description,
													Fqdn = p.Fqdn,
													Code = p.Code,
													PreferredUrlTypeId = p.PreferredUrlTypeId,
													UserTypeId = p.UserTypeId,
													AllowAnonymousDataEntry = p.AllowAnonymousDataEntry,
													AllowRegistration = p.AllowRegistration,
													SendEncounterDueNotifications = p.SendEncounterDueNotifications,
													RowVersion = p.RowVersion,
												})
												.SingleOrDefault());

			/// <summary>
			/// Lists every page, across all portals of the project, whose path is null, blank after
			/// trimming, or the literal __n/a, producing one row per such page.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<PortalPageBrokenReferencesDisplay>>> GetInvalidPageCodesForAllPortal =
				CompiledQueryCache.Compile((PortalDataContext context, int projectId) =>
							from p in context.Portals
							join pp in context.PortalPages on p.PortalId equals pp.PortalId
							where p.ProjectId == projectId && (pp.Path == null || pp.Path.Trim() == "" || pp.Path == "__n/a")
							select new PortalPageBrokenReferencesDisplay {
								// PageName comes from the first SystemValues entry of the page's
								// type.
								PortalId = p.PortalId,
								PortalName = p.Name,
								PageName = pp.PageType.SystemValues.FirstOrDefault().LabelText,
							});

			/// <summary>
			/// Same broken-path test as GetInvalidPageCodesForAllPortal, narrowed to a single
			/// portal id instead of a whole project.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<PortalPageBrokenReferencesDisplay>>> GetInvalidPageNamesForOnePortal =
				CompiledQueryCache.Compile((PortalDataContext context, int portalId) =>
							from p in context.Portals
							join pp in context.PortalPages on p.PortalId equals pp.PortalId
							where (pp.Path == null || pp.Path.Trim() == "" || pp.Path == "__n/a") && p.PortalId == portalId
							select new PortalPageBrokenReferencesDisplay {
								PortalId = p.PortalId,
								PortalName = p.Name,
								PageName = pp.PageType.SystemValues.FirstOrDefault().LabelText,
							});
		}
		#region Generated Code
		
		/// <summary>
		/// Returns null for an unknown code. Otherwise a second query, on the same context, fills
		/// IsDefault before Reset runs.
		/// </summary>
		public static Portal GetByCode(string code, SqlContext context = null) { 
			using (var db = GetDataContextForSelect(context)) { 
				var entity = CompiledQueryExecutor.Execute(db, PortalDAO.LinqQuery.GetByCodeQuery, code); 
				if (entity == null) { 
					return null;
				} 
				// IsDefault is not projected by the lookup query, so it is derived here by
				// comparing against the project's default portal id.
				entity.IsDefault = IsDefaultPortal(db, entity.ProjectId, entity.PortalId);
				// Reset runs after IsDefault is assigned, the same call Save makes after writing,
				// so the returned entity starts from the state Save leaves behind.
				entity.Reset(); 
				return entity; 
			} 
		} 	
		
		/// <summary>
		/// Same steps as GetByCode, keyed by fqdn; duplicate fqdn rows surface as an exception from
		/// the query.
		/// </summary>
		public static Portal GetByFqdn(string fqdn, SqlContext context = null) { 
			using (var db = GetDataContextForSelect(context)) { 
				var entity = CompiledQueryExecutor.Execute(db, PortalDAO.LinqQuery.GetByFqdnQuery, fqdn); 
				if (entity == null) { 
					return null;
				} 
				entity.IsDefault = IsDefaultPortal(db, entity.ProjectId, entity.PortalId);
				entity.Reset(); 
				return entity; 
			} 
		} 	

		/// <summary>
		/// Broken page references are loaded only on request. When includeBrokenReferences is
		/// false, BrokenReferences is left as the projection created it.
		/// </summary>
		public static Portal GetById(int portalId, bool includeBrokenReferences, SqlContext context = null) { 
			using (var db = GetDataContextForSelect(context)) { 
				var entity = CompiledQueryExecutor.Execute(db, PortalDAO.LinqQuery.GetByIdQuery, portalId); 
				if (entity == null) { 
					return null;
				} 
				entity.IsDefault = IsDefaultPortal(db, entity.ProjectId, entity.PortalId);
				entity.Reset(); 
				if (includeBrokenReferences) {
					// ToList materializes the rows before the using block disposes the context; an
					// unevaluated query would otherwise be enumerated after disposal.
					var portalBrokenReferences = CompiledQueryExecutor.Execute(db, PortalDAO.LinqQuery.GetInvalidPageNamesForOnePortal, portalId).ToList();
					entity.BrokenReferences = portalBrokenReferences;
				}
				return entity; 
			} 
		} 	

		/// <summary>
		/// Unlike GetById, this returns the raw projection with IsDefault left unset and no Reset
		/// call. It also always opens its own context and accepts no SqlContext.
		/// </summary>
		public static Portal GetByKey(int portalId) { 
			using (var db = GetDataContextForSelect()) {
				return CompiledQueryExecutor.Execute(db, PortalDAO.LinqQuery.GetByKeyQuery, portalId); 
			} 
		} 	
		
		/// <summary>
		/// Same steps as GetByCode, keyed by project and name.
		/// </summary>
		public static Portal GetByName(int projectId, string portalName, SqlContext context = null) { 
			using (var db = GetDataContextForSelect(context)) { 
				var entity = CompiledQueryExecutor.Execute(db, PortalDAO.LinqQuery.GetByNameQuery, projectId, portalName); 
				if (entity == null) { 
					return null;
				} 
				entity.IsDefault = IsDefaultPortal(db, entity.ProjectId, entity.PortalId);
				entity.Reset(); 
				return entity; 
			} 
		} 	

		public static int? GetDefaultPortalId(int projectId, SqlContext context = null) { 
			using(var db = GetDataContextForSelect(context)) { 
				var portalId = CompiledQueryExecutor.Execute(db, PortalDAO.LinqQuery.GetDefaultPortalIdQuery, projectId); 
				// Maps the query's 0 for "no default portal" to null. Any non-positive id is
				// reported as null, so a caller never sees 0.
				return portalId > 0 ? portalId : (int?)null;
			} 
		} 	

		/// <summary>
		/// Runs three queries on one context: the portals, the default id and every broken page of
		/// the project. It then combines them in memory after the context is closed.
		/// </summary>
		public static List<Portal> GetListByProjectId(int projectId) {
			List<Portal> portals;
			int portalId;
			ILookup<int, PortalPageBrokenReferencesDisplay> brokenReferences;
			using (var db = GetDataContextForSelect()) { 
				// ToList, together with ToLookup below, fetches all rows while the context is
				// open; the loop further down works only on these in-memory results.
				portals = CompiledQueryExecutor.Execute(db, PortalDAO.LinqQuery.GetListByProjectIdQuery, projectId).ToList(); 
				// Stays 0 when the project has no default portal, so no portal is marked default
				// unless one has id 0.
				portalId = CompiledQueryExecutor.Execute(db, PortalDAO.LinqQuery.GetDefaultPortalIdQuery, projectId);
				// Grouping by PortalId lets each portal find its rows with one lookup instead of
				// another database call per portal.
				brokenReferences = CompiledQueryExecutor.Execute(db, PortalDAO.LinqQuery.GetInvalidPageCodesForAllPortal, projectId).ToLookup(p => p.PortalId);
			}
			foreach (var portal in portals) {
				// Indexing an ILookup with a missing key yields an empty sequence. Portals without
				// broken pages therefore get an empty list, never null.
				portal.BrokenReferences = brokenReferences[portal.PortalId].ToList<PortalPageBrokenReferencesDisplay>();
				// IsDefault is only ever set to true here; other portals keep the value the
				// projection gave them, and Reset is not called on these entities.
				if (portal.PortalId == portalId) {
					portal.IsDefault = true;
				}
			}
			return portals;
		} 
		
		/// <summary>
		/// The enum is cast to int to match the PageTypeId column. The result is null when the
		/// portal has no page of that type.
		/// </summary>
		public static string GetPagePathByPageType(int portalId, PortalPageType pageType) { 
			using(var db = GetDataContextForSelect()) { 
				return CompiledQueryExecutor.Execute(db, PortalDAO.LinqQuery.GetPagePathByPageTypeQuery, portalId, (int)pageType); 
			} 
		} 	

		/// <summary>
		/// Delegates the choice to the stored procedure. The PortalId output parameter starts null,
		/// and its returned value, which may stay null, is read back after execution.
		/// </summary>
		public static int? GetPortalIdForSiteOrDefault(int projectId, int siteId, SqlContext context) {
			var cmd = SqlUtil.CreateSqlCommand("dbo.PortalIdForSiteOrDefaultSelect"); 
			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("SiteId", siteId));
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("PortalId", null, isOutput: true));
			using(var sqlContext = new SqlContext(context)) {  
				sqlContext.IntializeCommand(cmd);
				cmd.ExecuteNonQuery(); 
				// Output parameters are readable only after ExecuteNonQuery returns, hence the
				// read comes after the call.
				return SqlUtil.GetNullableIntFromOutputParameter(cmd, "PortalId");
			} 
		} 
		
		/// <summary>
		/// An entity that is neither new nor modified causes no database call at all, but Reset
		/// still runs in every case once the branch is done.
		/// </summary>
		public static void Save(Portal portal, SqlContext context = null) {
			if (portal.IsInsert()) { 
				InsertPortal(portal, context);
			} else if (portal.IsModified) { 
				UpdatePortal(portal, context);
			} 
			portal.Reset();
		} 

		/// <summary>
		/// The command is built before SqlContext.Execute so the callback only has to bind it to
		/// the context's connection and run it.
		/// </summary>
		public static void Delete(int portalId, SqlContext context = null) { 
			var cmd = CreateDeleteCommand(portalId); 
			SqlContext.Execute(context, sqlContext => { 
				sqlContext.IntializeCommand(cmd);
				cmd.ExecuteNonQuery(); 
			}); 
		} 
		#endregion
			
		#region Common Methods
	
		/// <summary>
		/// The sourceMethod argument has no effect on the result; every caller gets the options for
		/// its depth.
		/// </summary>
		static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth) { 
			return GetDefaultLoadOptions(childDepth);
		} 		
		
		// Insert 
		static void InsertPortal(Portal portal, SqlContext context) { 
			// Command construction happens outside the try, so parameter-building errors are not
			// routed through HandleException.
			var cmd = CreateInsertCommand(portal);
			using(var sqlContext = new SqlContext(context)) {  
				sqlContext.IntializeCommand(cmd);
				try { 
					cmd.ExecuteNonQuery(); 
					// Copies the identity and row version the stored procedure assigned back onto
					// the entity, so a later Save takes the update path with current values.
					portal.PortalId = SqlUtil.GetIntFromOutputParameter(cmd, "PortalId");
					portal.RowVersion = SqlUtil.GetBinaryFromOutputParameter(cmd, "RowVersion");
				} catch (Exception ex) { 
					sqlContext.HandleException(ex);
				} 
			} 
		} 

		/// <summary>
		/// Costs one extra query per call. If the project has no default, the query gives 0 and the
		/// result is false unless portalId is also 0.
		/// </summary>
		static bool IsDefaultPortal(PortalDataContext context, int projectId, int portalId) {
			var defaultPortalId = CompiledQueryExecutor.Execute(context, PortalDAO.LinqQuery.GetDefaultPortalIdQuery, projectId);
			return defaultPortalId == portalId;
		}

		// Update 
		static void UpdatePortal(Portal portal, SqlContext context) { 
			// Sends the entity's current RowVersion to the procedure and, on success, replaces it
			// with the value the procedure returns, so consecutive updates each carry the latest
			// version.
			var cmd = CreateUpdateCommand(portal);
			using(var sqlContext = new SqlContext(context)) {  
				sqlContext.IntializeCommand(cmd);
				try { 
					cmd.ExecuteNonQuery(); 
					portal.RowVersion = SqlUtil.GetBinaryFromOutputParameter(cmd, "RowVersion");
				} catch (Exception ex) { 
					sqlContext.HandleException(ex);
				} 
			}
		} 

		// Defaults 
		static DataLoadOptions GetDefaultLoadOptions(int childDepth) { 
			// Any positive depth is clamped to 0, so all positive depths share one cache entry;
			// negative depths pass through and get separate entries.
			if (childDepth > 0) { 
				childDepth = 0;
			}
			// See if we've already constructed this 
			var options = LoadOptionsCache.Get("PortalDAO", childDepth);
			// A cache hit returns the shared instance. Because the options carry no load rules,
			// every depth resolves to an empty DataLoadOptions.
			if (options != null) { 
				return options;
			} 
			// One time construction 
			options = new DataLoadOptions();
			// Save it 
			options = LoadOptionsCache.Add("PortalDAO", childDepth, options);
			// Returns whatever LoadOptionsCache.Add gave back rather than the local instance,
			// keeping callers on the cache's copy.
			return options;
		} 
	
		// Contexts 
		static PortalDataContext GetDataContextForUpdate() { 
			var db = new PortalDataContext(); 
			// Deferred loading is off, so related entities are never fetched lazily through this
			// context; only explicitly queried data is available.
			db.DeferredLoadingEnabled = false;
			return db;
		}

		/// <summary>
		/// When an SqlContext is given, the data context reuses its open connection and
		/// transaction, so its work joins that transaction; otherwise a default context is created.
		/// </summary>
		static PortalDataContext GetDataContextForUpdate(SqlContext sqlContext) {
			if (sqlContext == null) {
				return GetDataContextForUpdate();
			} else {
				var db = new PortalDataContext(sqlContext.Connection);
				db.Transaction = sqlContext.Transaction;
				db.DeferredLoadingEnabled = false;
				return db;
			}
		} 

		static PortalDataContext GetDataContextForSelect() { 
			var db = new PortalDataContext();
			// Object tracking is off, so entities from this context are not change-tracked; this
			// matches the read-only use of every query in the class.
			db.ObjectTrackingEnabled = false;
			return db;
		}

		/// <summary>
		/// Sharing the caller's connection and transaction lets these reads see rows written
		/// earlier in the same uncommitted transaction.
		/// </summary>
		static PortalDataContext GetDataContextForSelect(SqlContext sqlContext) {
			if (sqlContext == null) {
				return GetDataContextForSelect();
			} else {
				var db = new PortalDataContext(sqlContext.Connection);
				db.Transaction = sqlContext.Transaction;
				db.ObjectTrackingEnabled = false;
				return db;
			}
		}

		// SQL Commands 
		static SqlCommand CreateInsertCommand(Portal entity) { 
			// Varchar sizes are fixed per column: 80 for Name, 500 for Description, 255 for Fqdn
			// and Code.
			var cmd = SqlUtil.CreateSqlCommand("dbo.PortalInsert"); 
			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("SiteId", entity.SiteId));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Name", 80, entity.Name));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, entity.Description));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Fqdn", 255, entity.Fqdn));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Code", 255, entity.Code));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("PreferredUrlTypeId", entity.PreferredUrlTypeId));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("UserTypeId", entity.UserTypeId));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("AllowAnonymousDataEntry", entity.AllowAnonymousDataEntry));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("AllowRegistration", entity.AllowRegistration));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("SendEncounterDueNotifications", entity.SendEncounterDueNotifications));
			// IsDefault is sent with the rest of the row, so saving a portal also writes its
			// default flag as held on the entity.
			cmd.Parameters.Add(SqlUtil.CreateBitParam("IsDefault", entity.IsDefault));
			cmd.Parameters.Add(SqlUtil.CreateTimestampParam("RowVersion", entity.RowVersion));
			// PortalId is sent as an output parameter; InsertPortal reads the new value from it
			// after the procedure runs.
			cmd.Parameters.Add(SqlUtil.CreateIntParam("PortalId", entity.PortalId, isOutput: true)); 
			return cmd; 		
		} 

		/// <summary>
		/// Same column list as the insert command plus the PortalId key, but without output
		/// parameters apart from RowVersion, which UpdatePortal reads back.
		/// </summary>
		static SqlCommand CreateUpdateCommand(Portal entity) { 
			var cmd = SqlUtil.CreateSqlCommand("dbo.PortalUpdate"); 
			cmd.Parameters.Add(SqlUtil.CreateIntParam("PortalId", entity.PortalId));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("SiteId", entity.SiteId));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Name", 80, entity.Name));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, entity.Description));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Fqdn", 255, entity.Fqdn));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Code", 255, entity.Code));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("PreferredUrlTypeId", entity.PreferredUrlTypeId));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("UserTypeId", entity.UserTypeId));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("AllowAnonymousDataEntry", entity.AllowAnonymousDataEntry));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("AllowRegistration", entity.AllowRegistration));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("SendEncounterDueNotifications", entity.SendEncounterDueNotifications));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("IsDefault", entity.IsDefault));
			cmd.Parameters.Add(SqlUtil.CreateTimestampParam("RowVersion", entity.RowVersion));
			return cmd; 		
		} 

		/// <summary>
		/// Only the id is passed; the procedure decides how related rows are handled.
		/// </summary>
		static SqlCommand CreateDeleteCommand(int portalId) { 
			var cmd = SqlUtil.CreateSqlCommand("dbo.PortalDelete"); 
			cmd.Parameters.Add(SqlUtil.CreateIntParam("PortalId", portalId));
			return cmd; 		
		} 
	
		#endregion
	} 
}

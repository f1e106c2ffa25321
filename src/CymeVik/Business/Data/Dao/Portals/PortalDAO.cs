/*
 * Loads and saves portal records: reads run compiled LINQ to SQL queries on a PortalDataContext,
 * and writes and deletes run stored procedures built as SqlCommands. Most public methods take an
 * optional SqlContext; when one is given, the data context or command uses its connection and
 * transaction, otherwise a new context is built. The single-portal getters other than GetByKey
 * recompute IsDefault through the project's default-portal query and then call Reset on the
 * entity. Save chooses insert or update from the entity's change state. After a write, the new
 * identity and row version are copied back from output parameters.
 */
using System;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Data.Core;

#pragma warning disable 1591

namespace CymeVik.Business.Data.Dao.Portals
{
	/// <summary>
	/// Holds no instance state: each call builds its own context or command, and calls share only
	/// the static compiled queries and the load options cache.
	/// </summary>
	public static class PortalDAO
	{
		/// <summary>
		/// LinqQuery holds the LINQ to SQL queries used by this class
		/// </summary>
		private static class LinqQuery
		{
			/// <summary>
			/// SingleOrDefault yields null when no row has this PortalId and throws if more than
			/// one does. GetByKey returns this result as is, without the IsDefault pass.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, CymeVik.Business.Portals.Portal>> GetByKeyQuery =
				PortalDataContext.CompileQuery((PortalDataContext context, int portalId) =>
					(from portal in context.Portal
					where portal.PortalId == portalId
					select portal)
					.SingleOrDefault());
			/// <summary>
			/// Sorting IsDefault descending puts a flagged portal first, because true sorts above
			/// false. For example, with portals 5 (not flagged) and 9 (flagged), the result is 9.
			/// With none flagged, the query sets no order among the rest. A project with no portals
			/// gives 0, the default for int.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, int>> GetDefaultPortalIdQuery =
				PortalDataContext.CompileQuery((PortalDataContext context, int projectId) =>
					(from portal in context.Portal
					 where portal.ProjectId == projectId
					 orderby portal.IsDefault descending
					 select portal.PortalId)
					 .FirstOrDefault());
			internal static readonly Expression<Func<PortalDataContext, int, CymeVik.Business.Portals.Portal>> GetByIdQuery =
				PortalDataContext.CompileQuery((PortalDataContext context, int portalId) =>
					(from portal in context.Portal
					where portal.PortalId == portalId
					select portal)
					.SingleOrDefault());
			/// <summary>
			/// The name is matched only within the project. SingleOrDefault throws if two portals
			/// in one project share a name.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, string, CymeVik.Business.Portals.Portal>> GetByNameQuery =
				PortalDataContext.CompileQuery((PortalDataContext context, int projectId, string portalName) =>
					(from portal in context.Portal
					 where portal.ProjectId == projectId
					   && portal.Name == portalName
					 select portal)
					 .SingleOrDefault());
			/// <summary>
			/// The inner join to Site drops any portal whose SiteId has no site row. Ordering by
			/// SiteId after SiteName keeps portals of two same-named sites from interleaving.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<CymeVik.Business.Portals.Portal>>> GetListByProjectIdQuery =
				PortalDataContext.CompileQuery((PortalDataContext context, int projectId) =>
					from portal in context.Portal
					join site in context.Site on portal.SiteId equals site.SiteId
					where portal.ProjectId == projectId
					orderby site.SiteName, site.SiteId, portal.Name
					select portal);
			/// <summary>
			/// Returns null when the portal has no page of this type. If several pages match, the
			/// query gives no order, so any one of their paths may come back.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, int, string>> GetPagePathByPageTypeQuery =
				PortalDataContext.CompileQuery((PortalDataContext context, int portalId, int pageType) =>
					(from page in context.PortalPage
					 where page.PortalId == portalId
					 && page.PageTypeId == pageType
					 select page.Path)
					.FirstOrDefault());
			/// <summary>
			/// Unlike the name lookup, FirstOrDefault does not throw when several portals share an
			/// FQDN; it returns one of them.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, string, CymeVik.Business.Portals.Portal>> GetByFqdnQuery =
				PortalDataContext.CompileQuery((PortalDataContext context, string fqdn)=>
					(from portal in context.Portal
					where portal.Fqdn == fqdn
					select portal).
					FirstOrDefault());
			/// <summary>
			/// As with the FQDN lookup, a duplicate code returns one match rather than throwing.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, string, CymeVik.Business.Portals.Portal>> GetByCodeQuery =
				PortalDataContext.CompileQuery((PortalDataContext context, string code) =>
					(from portal in context.Portal
					 where portal.Code == code
					 select portal).
					FirstOrDefault());
			/// <summary>
			/// One row per stored broken reference (a code a page refers to that names no page) on
			/// the pages of every portal in the project.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<CymeVik.Business.Portals.PortalPageBrokenReferencesDisplay>>> GetInvalidPageCodesForAllPortal =
				PortalDataContext.CompileQuery((PortalDataContext context, int projectId) =>
					from broken in context.PortalPageBrokenReference
					join page in context.PortalPage on broken.PortalPageId equals page.PortalPageId
					join portal in context.Portal on page.PortalId equals portal.PortalId
					where portal.ProjectId == projectId
					select new CymeVik.Business.Portals.PortalPageBrokenReferencesDisplay(page.PortalId, page.PortalPageId, page.Code, broken.ReferencedPortalPageCode));
			/// <summary>
			/// Same as GetInvalidPageCodesForAllPortal, but limited to a single portal's pages
			/// instead of every portal in the project.
			/// </summary>
			internal static readonly Expression<Func<PortalDataContext, int, IQueryable<CymeVik.Business.Portals.PortalPageBrokenReferencesDisplay>>> GetInvalidPageNamesForOnePortal =
				PortalDataContext.CompileQuery((PortalDataContext context, int portalId) =>
					from broken in context.PortalPageBrokenReference
					join page in context.PortalPage on broken.PortalPageId equals page.PortalPageId
					where page.PortalId == portalId
					select new CymeVik.Business.Portals.PortalPageBrokenReferencesDisplay(page.PortalId, page.PortalPageId, page.Code, broken.ReferencedPortalPageCode));
		};

		/// <summary>
		/// Gets the default <see cref="DataLoadOptions"/> by child depth.
		/// </summary>
		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
			// Any positive depth is clamped to 0. A negative depth passes through unchanged and
			// gets its own cache entry.
			if (childDepth > 0) // only first level of children supported
				childDepth = 0;

			// Entries are cached by class name and depth, so repeat calls reuse one options
			// instance.
			DataLoadOptions loadOptions = LoadOptionsCache.Get("PortalDAO", childDepth);
			if (loadOptions != null)
				return loadOptions;

			// The new options carry no LoadWith or AssociateWith rules.
			loadOptions = new DataLoadOptions();

			// The instance returned by Add is the one handed back, not necessarily the local just
			// built.
			loadOptions = LoadOptionsCache.Add("PortalDAO", childDepth, loadOptions);

			return loadOptions;
		}

		private static PortalDataContext GetDataContextForUpdate()
		{
			// Object tracking stays on so the context can track changes. Turning off deferred
			// loading means related entities are not fetched lazily on access.
			PortalDataContext context =
				new PortalDataContext
				{
					DeferredLoadingEnabled = false,
				};

			return context;
		}

		private static PortalDataContext GetDataContextForUpdate(SqlContext sqlContext)
		{
			if (sqlContext == null)
			{
				return GetDataContextForUpdate();
			}

			// Binding to the caller's connection and transaction lets this work take part in the
			// caller's unit of work.
			PortalDataContext context =
				new PortalDataContext(sqlContext.Connection)
				{
					Transaction = sqlContext.Transaction,
					DeferredLoadingEnabled = false,
				};

			return context;
		}

		private static PortalDataContext GetDataContextForSelect()
		{
			// With object tracking off, the context is read-only and deferred loading is also off,
			// so entities it returns cannot be saved through it.
			PortalDataContext context =
				new PortalDataContext
				{
					ObjectTrackingEnabled = false,
				};

			return context;
		}

		private static PortalDataContext GetDataContextForSelect(SqlContext sqlContext)
		{
			if (sqlContext == null)
			{
				return GetDataContextForSelect();
			}

			// Read-only like the parameterless overload, but it runs on the caller's connection
			// and within the caller's transaction.
			PortalDataContext context =
				new PortalDataContext(sqlContext.Connection)
				{
					Transaction = sqlContext.Transaction,
					ObjectTrackingEnabled = false,
				};

			return context;
		}

		/// <summary>
		/// The last argument of each parameter helper is the output flag. InsertPortal reads
		/// PortalId and RowVersion back by these exact names after the procedure runs.
		/// </summary>
		private static SqlCommand CreateInsertCommand(CymeVik.Business.Portals.Portal entity)
		{
			SqlCommand cmd =
				SqlUtil.CreateSqlCommand(
					"dbo.PortalInsert");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId, false));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("SiteId", entity.SiteId, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Name", 80, entity.Name, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, entity.Description, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Fqdn", 255, entity.Fqdn, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Code", 255, entity.Code, false));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("PreferredUrlTypeId", entity.PreferredUrlTypeId, false));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("UserTypeId", entity.UserTypeId, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("AllowAnonymousDataEntry", entity.AllowAnonymousDataEntry, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("AllowRegistration", entity.AllowRegistration, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("SendEncounterDueNotifications", entity.SendEncounterDueNotifications, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("EnableSubjectPortal", entity.EnableSubjectPortal, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("SubjectPortalPath", 255, entity.SubjectPortalPath, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("BootstrapThemeUrl", 255, entity.BootstrapThemeUrl, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("IsDefault", entity.IsDefault, false));
			cmd.Parameters.Add(SqlUtil.CreateTimestampParam("RowVersion", entity.RowVersion));

			// PortalId is the only parameter here flagged as output; its value comes back from the
			// insert procedure.
			cmd.Parameters.Add(SqlUtil.CreateIntParam("PortalId", entity.PortalId, true));

			return cmd;
		}

		/// <summary>
		/// Unlike insert, PortalId is passed as an input that identifies the row. UpdatePortal
		/// reads the new RowVersion back by name afterwards.
		/// </summary>
		private static SqlCommand CreateUpdateCommand(CymeVik.Business.Portals.Portal entity)
		{
			SqlCommand cmd =
				SqlUtil.CreateSqlCommand(
					"dbo.PortalUpdate");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("PortalId", entity.PortalId, false));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", entity.ProjectId, false));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("SiteId", entity.SiteId, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Name", 80, entity.Name, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Description", 500, entity.Description, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Fqdn", 255, entity.Fqdn, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("Code", 255, entity.Code, false));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("PreferredUrlTypeId", entity.PreferredUrlTypeId, false));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("UserTypeId", entity.UserTypeId, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("AllowAnonymousDataEntry", entity.AllowAnonymousDataEntry, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("AllowRegistration", entity.AllowRegistration, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("SendEncounterDueNotifications", entity.SendEncounterDueNotifications, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("EnableSubjectPortal", entity.EnableSubjectPortal, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("SubjectPortalPath", 255, entity.SubjectPortalPath, false));
			cmd.Parameters.Add(SqlUtil.CreateVarcharParam("BootstrapThemeUrl", 255, entity.BootstrapThemeUrl, false));
			cmd.Parameters.Add(SqlUtil.CreateBitParam("IsDefault", entity.IsDefault, false));
			cmd.Parameters.Add(SqlUtil.CreateTimestampParam("RowVersion", entity.RowVersion));

			return cmd;
		}

		private static SqlCommand CreateDeleteCommand(int portalId)
		{
			SqlCommand cmd =
				SqlUtil.CreateSqlCommand(
					"dbo.PortalDelete");

			cmd.Parameters.Add(SqlUtil.CreateIntParam("PortalId", portalId, false));

			return cmd;
		}

		public static void Delete(int portalId, CymeVik.Data.Core.SqlContext context = null)
		{
			// The command is built before Execute so the delegate only needs to attach it to the
			// SqlContext it is given and run it.
			SqlCommand command = CreateDeleteCommand(portalId);

			SqlContext.Execute(context, (SqlContext sqlContext) =>
			{
				sqlContext.InitializeCommand(command);
				command.ExecuteNonQuery();
			});
		}

		/// <summary>
		/// Gets the <see cref="CymeVik.Business.Portals.Portal"/> using the Code.
		/// </summary>
		/// <returns>a <see cref="CymeVik.Business.Portals.Portal"/> object or null</returns>
		public static CymeVik.Business.Portals.Portal GetByCode(string code, CymeVik.Data.Core.SqlContext context = null)
		{
			using (PortalDataContext context_ = GetDataContextForSelect(context))
			{
				CymeVik.Business.Portals.Portal item = CompiledQueryExecutor.Execute( context_, LinqQuery.GetByCodeQuery, code);
				if (item == null)
				{
					return null;
				}

				// IsDefault comes from the default-portal query rather than the stored flag alone.
				// So when no portal in the project is flagged, the portal that query happens to
				// pick is reported as default.
				item.IsDefault = IsDefaultPortal(context_, item.ProjectId, item.PortalId);

				// Reset runs after IsDefault is assigned, so that assignment is not left looking
				// like a pending change if the entity is passed to Save.
				item.Reset();
				return item;
			}
		}

		/// <summary>
		/// Gets the <see cref="CymeVik.Business.Portals.Portal"/> using the FQDN.
		/// </summary>
		/// <returns>a <see cref="CymeVik.Business.Portals.Portal"/> object or null</returns>
		public static CymeVik.Business.Portals.Portal GetByFqdn(string fqdn, CymeVik.Data.Core.SqlContext context = null)
		{
			using (PortalDataContext context_ = GetDataContextForSelect(context))
			{
				// Follows the same lookup, IsDefault and Reset steps as GetByCode, keyed by FQDN
				// instead.
				CymeVik.Business.Portals.Portal item = CompiledQueryExecutor.Execute(context_, LinqQuery.GetByFqdnQuery, fqdn);
				if (item == null)
				{
					return null;
				}

				item.IsDefault = IsDefaultPortal(context_, item.ProjectId, item.PortalId);

				item.Reset();
				return item;
			}
		}

		/// <summary>
		/// Gets the <see cref="CymeVik.Business.Portals.Portal"/> using the unique key primary key field(s).
		/// </summary>
		/// <returns>a <see cref="CymeVik.Business.Portals.Portal"/> object or null</returns>
		public static CymeVik.Business.Portals.Portal GetById(int portalId, bool includeBrokenReferences, CymeVik.Data.Core.SqlContext context = null)
		{
			using (PortalDataContext context_ = GetDataContextForSelect(context))
			{
				CymeVik.Business.Portals.Portal item = CompiledQueryExecutor.Execute(context_, LinqQuery.GetByIdQuery, portalId);
				if (item == null)
				{
					return null;
				}

				item.IsDefault = IsDefaultPortal(context_, item.ProjectId, item.PortalId);

				item.Reset();
				// Broken references are attached after Reset. ToList materialises them while the
				// data context is still open, before the using block disposes it.
				if (includeBrokenReferences)
				{
					var portalPageBrokenReferencesDisplay = CompiledQueryExecutor.Execute(context_, LinqQuery.GetInvalidPageNamesForOnePortal, portalId).ToList();
					item.BrokenReferences = portalPageBrokenReferencesDisplay;
				}

				return item;
			}
		}

		/// <summary>
		/// Gets the <see cref="CymeVik.Business.Portals.Portal"/> using the unique key primary key field(s).
		/// </summary>
		/// <returns>a <see cref="CymeVik.Business.Portals.Portal"/> object or null</returns>
		public static CymeVik.Business.Portals.Portal GetByKey(int portalId)
		{
			using (PortalDataContext context = GetDataContextForSelect())
			{
				// Returns the row as loaded: IsDefault is not recomputed and Reset is not called,
				// unlike GetById. It always runs on a new context because it takes no SqlContext.
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetByKeyQuery, portalId);
			}
		}

		/// <summary>
		/// Gets the <see cref="CymeVik.Business.Portals.Portal"/> using the unique key name and project.
		/// </summary>
		/// <returns>a <see cref="CymeVik.Business.Portals.Portal"/> object or null</returns>
		public static CymeVik.Business.Portals.Portal GetByName(int projectId, string portalName, CymeVik.Data.Core.SqlContext context = null)
		{
			using (PortalDataContext context_ = GetDataContextForSelect(context))
			{
				// Portal names are unique only per project, so both the project and the name are
				// needed to find one portal.
				CymeVik.Business.Portals.Portal item = CompiledQueryExecutor.Execute(context_, LinqQuery.GetByNameQuery, projectId, portalName);
				if (item == null)
				{
					return null;
				}

				item.IsDefault = IsDefaultPortal(context_, item.ProjectId, item.PortalId);

				item.Reset();

				return item;
			}
		}

		/// <summary>Gets the default id of the portal for a given project.</summary>
		public static int? GetDefaultPortalId(int projectId, SqlContext context = null)
		{
			using (PortalDataContext context_ = GetDataContextForSelect(context))
			{
				// first portal wins if default not set
				int portalId = CompiledQueryExecutor.Execute( context_, LinqQuery.GetDefaultPortalIdQuery, projectId);
				// The query yields 0 when the project has no portals, and that becomes null. For
				// example, project 3 with no portals gives null, not 0.
				return portalId <= 0 ? null : (int?)portalId;
			}
		}

		/// <summary>
		/// Gets the <see cref="CymeVik.Business.Portals.Portal"/>.
		/// </summary>
		/// <returns>a list of <see cref="CymeVik.Business.Portals.Portal"/> objects</returns>
		public static System.Collections.Generic.List<CymeVik.Business.Portals.Portal> GetListByProjectId(int projectId)
		{
			System.Collections.Generic.List<CymeVik.Business.Portals.Portal> portals;
			int defaultPortalId;
			ILookup<int, CymeVik.Business.Portals.PortalPageBrokenReferencesDisplay> portalPageBrokenReferencesDisplayGrouped;
			using (PortalDataContext context = GetDataContextForSelect())
			{
				// All three queries run and are materialised inside the using block, because the
				// lists are read after the context is disposed.
				portals = CompiledQueryExecutor.Execute(context, LinqQuery.GetListByProjectIdQuery, projectId).ToList();
				defaultPortalId = CompiledQueryExecutor.Execute(context, LinqQuery.GetDefaultPortalIdQuery, projectId);
				// Broken references are grouped by portal. Looking up a key with no entries
				// returns an empty sequence, so a portal without broken references gets an empty
				// list, not null.
				portalPageBrokenReferencesDisplayGrouped = CompiledQueryExecutor.Execute(context, LinqQuery.GetInvalidPageCodesForAllPortal, projectId).ToLookup(p => p.PortalId);
			}

			foreach (CymeVik.Business.Portals.Portal portal in portals)
			{
				portal.BrokenReferences = portalPageBrokenReferencesDisplayGrouped[portal.PortalId].ToList();
				// Only the matching portal is set to true; the others keep IsDefault as loaded. If
				// defaultPortalId is 0, no portal matches. Reset is not called on any entity in
				// this list.
				if (portal.PortalId == defaultPortalId)
				{
					portal.IsDefault = true;
				}
			}

			return portals;
		}

		/// <summary>Gets the path of the page by page type</summary>
		public static string GetPagePathByPageType(int portalId, CymeVik.Business.Portals.PortalPageType pageType)
		{
			using (PortalDataContext context = GetDataContextForSelect())
			{
				// The enum is cast to int because the compiled query compares against the integer
				// PageTypeId column.
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetPagePathByPageTypeQuery, portalId, (int)pageType);
			}
		}

		/// <summary>Gets the portal ID for a site, or the project's default portal</summary>
		public static int? GetPortalIdForSiteOrDefault(int projectId, int siteId, SqlContext context)
		{
			// The choice between the site's portal and the project default is made inside the
			// stored procedure; this method only passes ids in and reads the result back.
			SqlCommand cmd =
				SqlUtil.CreateSqlCommand(
					"dbo.PortalIdForSiteOrDefaultSelect");
			cmd.Parameters.Add(SqlUtil.CreateIntParam("ProjectId", projectId, false));
			cmd.Parameters.Add(SqlUtil.CreateIntParam("SiteId", siteId, false));
			// The output parameter starts as null, so a procedure that sets no value leaves
			// portalIdOut null.
			cmd.Parameters.Add(SqlUtil.CreateNullableIntParam("PortalId", null, true));

			int? portalIdOut;
			using (SqlContext sqlContext = new SqlContext(context))
			{
				sqlContext.InitializeCommand(cmd);

				cmd.ExecuteNonQuery();

				// The output value is read before the SqlContext is disposed.
				portalIdOut = SqlUtil.GetNullableIntFromOutputParameter(cmd, "PortalId");
			}

			return portalIdOut;
		}

		/// <summary>
		/// Saves a <see cref="CymeVik.Business.Portals.Portal"/>.
		/// </summary>
		public static void Save(CymeVik.Business.Portals.Portal portal, CymeVik.Data.Core.SqlContext context = null)
		{
			// An entity that is neither new nor modified causes no database call, yet Reset still
			// runs on it.
			if (portal.IsInsert())
			{
				InsertPortal(portal, context);
			}
			else if (portal.IsModified)
			{
				UpdatePortal(portal, context);
			}
			// Reset runs after the identity and row version have been copied back, so the entity
			// then reflects the stored row.
			portal.Reset();
		}

		private static DataLoadOptions GetLoadOptions(String sourceMethod, int childDepth)
		{
			return GetDefaultLoadOptions(childDepth);
		}

		private static void InsertPortal(CymeVik.Business.Portals.Portal portal, SqlContext context)
		{
			SqlCommand cmd = CreateInsertCommand(portal);

			using (SqlContext sqlContext = new SqlContext(context))
			{
				sqlContext.InitializeCommand(cmd);

				try
				{
					// Output parameters are read only after ExecuteNonQuery returns. Any exception
					// from running the command or reading its outputs goes to HandleException, and
					// that method decides whether the call fails.
					cmd.ExecuteNonQuery();
					// Set the new simple identity field value(s) on the business entity instance
					portal.PortalId = SqlUtil.GetIntFromOutputParameter(cmd, "PortalId");
					// Set the new timestamp field value(s) on the business entity instance
					portal.RowVersion = SqlUtil.GetBinaryFromOutputParameter(cmd, "RowVersion");
				}
				catch (Exception e)
				{
					sqlContext.HandleException(e);
				}
			}
		}

		private static bool IsDefaultPortal(PortalDataContext context,
			int projectId, int portalId)
		{
			// Runs one extra query per call. Example: if the project's default-portal query
			// returns 9, portal 5 gets false and portal 9 gets true.
			int defaultPortalId =
				CompiledQueryExecutor.Execute(context, LinqQuery.GetDefaultPortalIdQuery, projectId);
			return (defaultPortalId == portalId);
		}

		private static void UpdatePortal(CymeVik.Business.Portals.Portal portal, SqlContext context)
		{
			SqlCommand cmd = CreateUpdateCommand(portal);

			using (SqlContext sqlContext = new SqlContext(context))
			{
				sqlContext.InitializeCommand(cmd);

				try
				{
					// Only RowVersion is read back; PortalId already identifies the row and does
					// not change on update.
					cmd.ExecuteNonQuery();
					// Set the new simple timestamp field value(s) on the business entity instance
					portal.RowVersion = SqlUtil.GetBinaryFromOutputParameter(cmd, "RowVersion");
				}
				catch (Exception e)
				{
					sqlContext.HandleException(e);
				}
			}
		}
	}
}
#pragma warning restore 1591

using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;

using CymeVik.Data.Core;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;

namespace CymeVik.Business.Data.Dao.Security
{
	public static class SiteDAO
	{

		#region "Read methods"

		public static Guid GetGlobalId(int customerId, string siteCode)
		{
			using (SecurityDataContext db = GetDataContextForSelect())
			{
				// FirstOrDefault on a Guid projection yields Guid.Empty when no site matches the
				// customer and site code, so callers get no null and no exception for an unknown
				// code.
				return CompiledQueryExecutor.Execute(db, LinqQuery.GetGlobalIdQuery, customerId, siteCode);
			}
		}

		#endregion



		#region "CRUD methods"

		private static bool DeleteCustom(Int32 siteId)
		{
			return false;
		}

		private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
		{
			return GetDefaultLoadOptions(childDepth);
		}

		private static bool SaveCustom(Site obj)
		{
			return false;
		}

		/// <summary>
		/// Delete datahas and all its child data
		/// </summary>
		public static void Delete(Int32 siteId)
		{
			// A true result from DeleteCustom skips the standard delete entirely.
			if (DeleteCustom(siteId))
			{
				return;
			}

			//get Site from the key
			Site obj = GetByKey(siteId, int.MaxValue);

			// A key with no matching site is a silent no-op, not an error.
			if (obj == null)
			{
				return;
			}

			//initialize list with child entities for deletion
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

			//add all child entities related to Site
			DeleteSite(obj, deletedEntities);

			//delete the data in a transaction
			SqlConnection conn = SqlConnectionFactory.Instance.Connection;
			conn.Open();

			SqlTransaction trans = conn.BeginTransaction();

			try
			{
				//prepare the data context for delete
				using (SecurityDataContext db = GetDataContextForUpdate(conn, trans))
				{
					DeleteEntityList(db, deletedEntities);
				}

				trans.Commit();

			}
			catch (Exception ex)
			{
				// Rollback runs before conflict handling so the connection holds no open
				// transaction when the exception leaves this method.
				trans.Rollback();
				// Conflicts go to SqlUtil first, then the original exception is rethrown, so
				// callers still see the failure.
				if (ex is ChangeConflictException)
				{
					SqlUtil.HandleSqlException((ChangeConflictException)ex);
				}
				throw;
			}
			finally
			{
				// The connection is closed on every path, including after a rollback.
				conn.Close();
			}
		}

		/// <summary>
		/// Delete datahas and all its child data
		/// </summary>
		/// <param name="obj">Entity to delete from the database</param>
		public static void Delete(Site obj)
		{
			//initialize list with child entities for deletion
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

			//add all child entities related to Site
			DeleteSite(obj, deletedEntities);

			//delete the data in a transaction
			SqlConnection conn = SqlConnectionFactory.Instance.Connection;
			conn.Open();

			SqlTransaction trans = conn.BeginTransaction();

			try
			{
				//prepare the data context for delete
				using (SecurityDataContext db = GetDataContextForUpdate(conn, trans))
				{
					DeleteEntityList(db, deletedEntities);
				}

				trans.Commit();

			}
			catch (Exception ex)
			{
				trans.Rollback();
				if (ex is ChangeConflictException)
				{
					SqlUtil.HandleSqlException((ChangeConflictException)ex);
				}
				throw;
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Deletes a list of Sites
		/// </summary>
		/// <param name="list">List of Sites to delete</param>
		/// <param name="deletedEntities">List of entities to delete</param>
		/// <remarks>Could contain cascade deletion entities</remarks>
		public static void DeleteSiteList(SecurityDataContext context, EntitySet<Site> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var obj in list)
			{
				DeleteSite(obj, deletedEntities);
			}
		}

		internal static void DeleteSite(Site obj, List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(obj);
		}

		/// <summary>
		/// Persist to Datahas to the database
		/// </summary>
		/// <param name="obj">Entity to save in the database</param>
		public static void Save(Site obj)
		{
			// A true result from SaveCustom skips the standard transactional save entirely.
			if (SaveCustom(obj))
			{
				return;
			}

			//initialize list with child entities for deletion
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

			//save the data in a transaction
			SqlConnection conn = SqlConnectionFactory.Instance.Connection;
			conn.Open();

			SqlTransaction trans = conn.BeginTransaction();

			try
			{
				//prepare the data context for update
				using (SecurityDataContext db = GetDataContextForUpdate(conn, trans))
				{
					SaveSite(db, obj, deletedEntities);

					// Inserts and updates are submitted before the queued child deletes, so
					// deletes run after the saved rows exist.
					db.SubmitChanges();

					//actually delete the child entities
					DeleteEntityList(db, deletedEntities);
				}

				trans.Commit();

				//reset all dirty flags
				obj.Reset();
			}
			catch (Exception ex)
			{
				trans.Rollback();
				if (ex is ChangeConflictException)
				{
					SqlUtil.HandleSqlException((ChangeConflictException)ex);
				}
				throw;
			}
			finally
			{
				conn.Close();
			}
		}

		/// <summary>
		/// Saves a List(Of Site)
		/// </summary>
		public static void SaveSiteList(SecurityDataContext context, EntitySet<Site> list, List<PersistenceBase> deletedEntities)
		{
			foreach (var obj in list)
			{
				SaveSite(context, obj, deletedEntities);
			}
		}

		internal static void SaveSite(SecurityDataContext context, Site obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				//insert new object
				context.Site.InsertOnSubmit(obj);
			}
			else
			{
				//attach the existing object
				context.Site.Attach(obj, obj.IsModified);
			}
		}

		/// <summary>
		/// deletes a list of entities
		/// </summary>
		internal static void DeleteEntityList(SecurityDataContext context, List<PersistenceBase> deletedEntities)
		{
			foreach (var obj in deletedEntities)
			{
				//attach it as unmodified
				context.GetTable(obj.GetEntityType()).Attach(obj, false);

				context.GetTable(obj.GetEntityType()).DeleteOnSubmit(obj);

				// SubmitChanges runs once per entity, so deletes reach the database in list order,
				// one statement batch at a time; a failure part way leaves earlier deletes to the
				// caller's transaction rollback.
				context.SubmitChanges();
			}
		}
		#endregion



		#region "Read by primary key"
		/// <summary>
		/// Retrieve an object by its key from the database
		/// </summary>
		/// <param name="childDepth">Indicate to populate child objects</param>
		public static Site GetByKey(Int32 siteId, Int32 childDepth)
		{
			using (SecurityDataContext db = GetDataContextForSelect())
			{
				db.LoadOptions = GetLoadOptions("GetByKey", childDepth);
				return CompiledQueryExecutor.Execute(db, LinqQuery.GetByKey, siteId);
			}
		}
		#endregion



		#region "Data load options"

		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
			//set the level of child entity population
			if (childDepth >= 1)
			{
				childDepth = 1;
			}

			// childDepth is clamped to at most 1 above, so the cache holds at most one entry per
			// depth of 1 or below; any larger depth shares the depth-1 entry.
			DataLoadOptions loadOptions = LoadOptionsCache.Get("SiteDAO", childDepth);

			if (loadOptions != null)
			{
				return loadOptions;
			}

			//nothing in cache so lets create it
			loadOptions = new DataLoadOptions();

			// The value returned by the cache is used rather than the local instance, so callers
			// get whatever the cache holds for this key.
			return LoadOptionsCache.Add("SiteDAO", childDepth, loadOptions);
		}


		#endregion



		#region "SqlCommand and data context preparation for Insert/Update/Delete"

		private static SecurityDataContext GetDataContextForUpdate()
		{
			SecurityDataContext db = new SecurityDataContext();
			// Deferred loading is off so lazy child queries do not run against the transaction.
			db.DeferredLoadingEnabled = false;
			return db;
		}

		private static SecurityDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
		{
			// The context shares the caller's connection and transaction so every submit joins
			// that transaction.
			SecurityDataContext db = new SecurityDataContext(connection);
			db.Transaction = transaction;
			db.DeferredLoadingEnabled = false;
			return db;
		}

		#endregion



		#region "SqlCommand and data context preparation for Select"

		private static SecurityDataContext GetDataContextForSelect()
		{
			SecurityDataContext db = new SecurityDataContext();
			// Tracking is off for reads, so entities returned here are detached and must be
			// attached before saving.
			db.ObjectTrackingEnabled = false;
			return db;
		}

		private static SecurityDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
		{
			SecurityDataContext db = new SecurityDataContext(connection);
			// A null transaction leaves the context running outside any transaction.
			if (transaction != null)
			{
				db.Transaction = transaction;
			}
			db.ObjectTrackingEnabled = false;
			return db;
		}

		#endregion



		#region "Compiled queries"

		private static class LinqQuery
		{
			#region "Declarations"

			internal static readonly Expression<Func<SecurityDataContext, Int32, String, Guid>> GetGlobalIdQuery = (SecurityDataContext db, Int32 customerId, String siteCode) => db.Site.Where(s => s.CustomerId == customerId && s.SiteCode == siteCode).Select(s => s.GlobalId).FirstOrDefault();

			/// <summary>
			/// SingleOrDefault returns null for a missing key and throws if more than one row
			/// matches.
			/// </summary>
			internal static readonly Expression<Func<SecurityDataContext, Int32, Site>> GetByKey = (SecurityDataContext db, Int32 siteId) => db.Site.SingleOrDefault(alias => alias.SiteId == siteId);

			#endregion
		}
		#endregion
	}
}

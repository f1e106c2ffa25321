/*
 * Reads, saves and deletes Query rows through LINQ to SQL data contexts. Reads use a non-tracking
 * context and run the compiled expressions in LinqQuery through CompiledQueryExecutor. Saves and
 * deletes open a connection from SqlConnectionFactory, begin a transaction and work through an
 * update context bound to it. Entities to delete are first gathered into a list by DeleteQuery,
 * then removed by DeleteEntityList. If anything inside the transaction throws, it is rolled back,
 * change conflicts are passed to SqlUtil.HandleSqlException, the exception is rethrown, and the
 * connection is closed either way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using System.Data.SqlClient;
using CymeVik.Business.Queries;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Linq.Expressions;
using CymeVik.Data.Core;
using CymeVik.Business.Base;
using CymeVik.Business.Data.DataContexts;
using System.Diagnostics.CodeAnalysis;
	
namespace CymeVik.Business.Data.Dao.Queries
{
	[SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification="Methods are sorted by use case.")]
    [SuppressMessage("StyleCop.CSharp.OrderingRules", "SA1202:ElementsMustBeOrderedByAccess", Justification = "Ordered by use case.")]	
	[SuppressMessage("Microsoft.Readability", "CA1506:AvoidExcessiveClassCoupling")]
	public static class QueryDAO
	{
		#region Read Methods
		
      public static IList<QueryForDisplay> GetList( int projectId )
      {
         using( var c = GetDataContextForSelect() )
         {
            // ToList runs the query before the using block disposes the context; a deferred
            // sequence would be enumerated after disposal.
            return CompiledQueryExecutor.Execute( c, LinqQuery.GetQueryList, projectId ).ToList();
         }
      }

		private static class LinqQuery
		{
         /// <summary>
         /// Returns the project's rows newest DownloadDate first, each wrapped in a
         /// QueryForDisplay.
         /// </summary>
         internal static readonly Expression<Func<QueryDataContext, int, IQueryable<QueryForDisplay>>> GetQueryList = ( c, projectId ) => from t in c.Query
            where t.Project.ID == projectId
            orderby t.DownloadDate descending
            select new QueryForDisplay( t );

			/// <summary>
			/// SingleOrDefault yields null when no row matches and throws if more than one does.
			/// </summary>
			internal static readonly Expression<Func<QueryDataContext, int, Query>> GetByKey =
				( c, queryId ) => c.Query.SingleOrDefault( t => t.QueryID == queryId );
		}		
		
		#endregion
		#region Delete Methods

		/// <summary>
		/// Returning true here would make Delete return before any lookup or database work.
		/// </summary>
		private static bool DeleteCustom( int queryId )
		{
			return false;
		}

		private static DataLoadOptions GetLoadOptions( string sourceMethod, int childDepth )
		{
		    return GetDefaultLoadOptions( childDepth );
		}

		public static void Delete( int queryId )
		{			
			if( DeleteCustom( queryId ) )
				return;
			
			// Passing int.MaxValue asks for the deepest load; GetDefaultLoadOptions clamps it to
			// 1.
			var obj = GetByKey( queryId, int.MaxValue );
			
			// A missing row is not an error: nothing is deleted and no connection is opened.
			if( obj == null )
				return;
			
			var deletedEntities = new List<PersistenceBase>();
			
			DeleteQuery( obj, deletedEntities );
			
			var connection = SqlConnectionFactory.Instance.Connection;

			connection.Open();
			var transaction = connection.BeginTransaction();
			
			try
			{
				using( var context = GetDataContextForUpdate( connection, transaction ) )
				{ 
					// Every deletion runs on the same connection and transaction, so the commit or
					// rollback below covers all of them together.
					DeleteEntityList( context, deletedEntities );
				}

				transaction.Commit();
			}
			catch( Exception ex )
			{
				transaction.Rollback();
				if( ex is ChangeConflictException )
				    SqlUtil.HandleSqlException( ( ChangeConflictException )ex );
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Unlike the overload taking a key, this one skips DeleteCustom and the lookup and deletes
		/// the given object directly.
		/// </summary>
		public static void Delete( Query obj )
		{
			var deletedEntities = new List<PersistenceBase>();
			
			DeleteQuery( obj, deletedEntities );
			
			var connection = SqlConnectionFactory.Instance.Connection;

			connection.Open();
			var transaction = connection.BeginTransaction();

			try
			{
				using( var context = GetDataContextForUpdate( connection, transaction ) )
				{
					DeleteEntityList( context, deletedEntities );
				}

				transaction.Commit();
			}
			catch( Exception ex )
			{
				transaction.Rollback();
                if( ex is ChangeConflictException )
                    SqlUtil.HandleSqlException( ( ChangeConflictException )ex );
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

		/// <summary>
		/// Only collects the entities; nothing is removed until DeleteEntityList runs.
		/// </summary>
		public static void DeleteQueryList( QueryDataContext context, EntitySet<Query> list, List<PersistenceBase> deletedEntities )
		{
			foreach( var obj in list )
			{
				DeleteQuery( obj, deletedEntities );
			}
		}

		internal static void DeleteQuery( Query obj, List<PersistenceBase> deletedEntities )
		{
			deletedEntities.Add( obj );
		}
		#endregion Delete Methods

		#region Save Methods

		private static bool SaveCustom( Query obj )
		{
			return false;
		}

		public static void Save( Query obj )
		{
			if( SaveCustom( obj ) )
				return;
			
			var deletedEntities = new List<PersistenceBase>();
			var connection = SqlConnectionFactory.Instance.Connection;

			connection.Open();
			var transaction = connection.BeginTransaction();
			
			try
			{			
				using( var context = GetDataContextForUpdate( connection, transaction ) )
				{
					SaveQuery( context, obj, deletedEntities );

					// Inserts and updates are written before any collected deletions are
					// processed.
					context.SubmitChanges();

					DeleteEntityList( context, deletedEntities );
				}

				transaction.Commit();
				// Reset is called only after a successful commit, never after a rollback.
				obj.Reset();
			}
			catch( Exception ex )
			{
				transaction.Rollback();
                if( ex is ChangeConflictException )
                    SqlUtil.HandleSqlException( ( ChangeConflictException )ex );
				throw;
			}
			finally
			{
				connection.Close();
			}
		}

		public static void SaveQueryList( QueryDataContext context, EntitySet<Query> list, 
			List<PersistenceBase> deletedEntities )
		{
			foreach( var obj in list )
			{
				SaveQuery( context, obj, deletedEntities );
			}
		}

		internal static void SaveQuery( QueryDataContext context, Query obj, List<PersistenceBase> deletedEntities )
		{
			// IsInsert chooses between a new row and an existing one; an existing row is attached
			// as modified only when IsModified is true, otherwise SubmitChanges sends no update
			// for it.
			if( obj.IsInsert() )
				context.Query.InsertOnSubmit( obj );
			else
				context.Query.Attach( obj, obj.IsModified );
		}
		#endregion Save Methods
		
		#region Utility Method

		internal static void DeleteEntityList( QueryDataContext context, List<PersistenceBase> deletedEntities )
		{
			foreach( var entity in deletedEntities )
			{
				// Attaching as unchanged lets this context track an entity that was loaded
				// elsewhere, so that DeleteOnSubmit can accept it.
				context.GetTable( entity.GetEntityType() ).Attach( entity, false );
				context.GetTable( entity.GetEntityType() ).DeleteOnSubmit( entity );
				// Submitting inside the loop sends one delete per entity, in list order.
				context.SubmitChanges();
			}
		}      
		#endregion
		
		#region Retrieves Using The Key...

		public static Query GetByKey( int queryId, int childDepth )
		{
				using( var c = GetDataContextForSelect() )
				{
					// Load options must be set before the first query runs on this context.
					c.LoadOptions = GetLoadOptions( "GetByKey", childDepth );
					return CompiledQueryExecutor.Execute( c, LinqQuery.GetByKey, queryId );
				}
		}
				

		private static DataLoadOptions GetDefaultLoadOptions( int childDepth )
		{
			// Any depth of 1 or more becomes 1, so 5 and int.MaxValue share one cache entry, while
			// 0 is left as it is.
			if( childDepth >= 1 )
			    childDepth = 1;

			var loadOptions = LoadOptionsCache.Get( "QueryDAO", childDepth );

			if( loadOptions != null )
				return loadOptions;

			loadOptions = new DataLoadOptions();

			// The instance returned by Add is the one used, not the local one.
			loadOptions = LoadOptionsCache.Add( "QueryDAO", childDepth, loadOptions );

			return loadOptions;
		}
		#endregion

		#region Implementations In Generated DAO...

		private static QueryDataContext GetDataContextForUpdate()
		{
            // With deferred loading off, related entities are not lazily fetched while updating.
            return new QueryDataContext { DeferredLoadingEnabled = false };
		}

		private static QueryDataContext GetDataContextForUpdate( SqlConnection connection, SqlTransaction transaction )
		{
            return new QueryDataContext( connection ) { Transaction = transaction, DeferredLoadingEnabled = false };
		}

		private static QueryDataContext GetDataContextForSelect()
		{
				// Without object tracking the context is read-only and cannot submit changes.
				return new QueryDataContext { ObjectTrackingEnabled = false };
		}
		private static QueryDataContext GetDataContextForSelect( SqlConnection connection, SqlTransaction transaction )
		{
			var context = new QueryDataContext( connection );

	 		// When transaction is null, the context's Transaction is left unset.
	 		if( transaction != null )
				context.Transaction = transaction;

			context.ObjectTrackingEnabled = false;

			return context;
		}
		#endregion
	}
}

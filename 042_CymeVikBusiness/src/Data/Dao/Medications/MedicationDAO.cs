using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Linq;
using CymeVik.Business.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Medications;
using System.Data.SqlClient;
using CymeVik.Data.Core;
using System.Data;
using System.Linq.Expressions;
using CymeVik.Business.Queries;
using STS = CymeVik.Business;

namespace CymeVik.Business.Data.Dao.Medications
{
	/// <summary>
	/// Static data access for Medication rows. Every write runs in one SQL transaction on a fresh
	/// connection, and deletes are gathered into a list first and submitted last.
	/// </summary>
	public static class MedicationDAO
	{

		public static Guid GetGlobalId(int customerId, string tradeName)
		{
			using (MedicationDataContext context = GetDataContextForSelect())
			{
				// Returns Guid.Empty when no row matches the customer and trade name, because
				// FirstOrDefault yields the default of Guid. When several rows match, the first
				// one the database returns wins.
				return CompiledQueryExecutor.Execute<MedicationDataContext, int, string, Guid>(
					context, LinqQuery.GetGlobalIdQuery, customerId, tradeName);
			}
		}

		#region Delete Methods

		private static bool DeleteCustom(int medicationId)
		{

			return false;
		}

		#endregion

		#region Get Methods

		private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
		{
			return GetDefaultLoadOptions(childDepth);
		}
		#endregion

		#region Save Methods

		private static bool SaveCustom(Medication obj)
		{

			return false;
		}

		#endregion

		#region Public Delete and Get Methods

		/// <summary>
		/// Delete Medication.
		/// </summary>
		/// <param name="medicationId">Medication Id.</param>
		public static void Delete(Int32 medicationId)
		{

			// DeleteCustom always returns false here, so the generic delete path below always
			// runs.
			if (DeleteCustom(medicationId))
			{
				return;
			}

			//create the object to delete
			Medication obj = GetByKey(medicationId, Int32.MaxValue);

			//make sure object exists
			if (obj == null)
			{
				// A missing id is a silent no-op and does not raise an error.
				return;
			}

			//create list of objects to delete
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

			//add entities to deleted entities
			DeleteMedication(obj, deletedEntities);

			//get a connection
			SqlConnection cxn = SqlConnectionFactory.Instance.Connection;
			cxn.Open();
			// BeginTransaction must come after Open, because the transaction is bound to this open
			// connection and is handed to the context.
			SqlTransaction trans = cxn.BeginTransaction();
			try
			{
				//update the database
				using (MedicationDataContext context = GetDataContextForUpdate(cxn, trans))
				{
					//delete the list (must be last operation
					DeleteEntityList(context, deletedEntities);
				}
				//commit transaction
				trans.Commit();
			}
			catch (System.Exception ex)
			{
				//rollback transaction
				trans.Rollback();
				// A change conflict is passed to SqlUtil before it is rethrown, and only after the
				// rollback has already run.
				if (ex is ChangeConflictException)
				{
					SqlUtil.HandleSqlException((ChangeConflictException)ex);
				}
				// A bare throw keeps the original stack trace.
				throw;
			}
			finally
			{
				// Close runs even when Rollback itself throws, so the connection is never left
				// open by this method.
				cxn.Close();
			}

		}

		/// <summary>
		/// Delete Medication.
		/// </summary>
		/// <param name="obj">Medication object.</param>
		public static void Delete(Medication obj)
		{

			//create list of objects to delete
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

			//add entities to deleted entities
			DeleteMedication(obj, deletedEntities);

			//get a connection
			SqlConnection cxn = SqlConnectionFactory.Instance.Connection;
			// Unlike Delete(int), this overload does no existence check. The object is attached as
			// it stands, so a row that no longer exists surfaces as an error from SubmitChanges.
			cxn.Open();
			SqlTransaction trans = cxn.BeginTransaction();
			try
			{
				//update the database
				using (MedicationDataContext context = GetDataContextForUpdate(cxn, trans))
				{
					//delete the list (must be last operation
					DeleteEntityList(context, deletedEntities);
				}
				//commit transaction
				trans.Commit();
			}
			catch (System.Exception ex)
			{
				//rollback transaction
				trans.Rollback();
				if (ex is ChangeConflictException)
				{
					SqlUtil.HandleSqlException((ChangeConflictException)ex);
				}
				throw;
			}
			finally
			{
				cxn.Close();
			}

		}


		#endregion
	
		#region Public Collection Methods

		/// <summary>
		/// Delete Medication for an EntitySet.
		/// </summary>
		/// <param name="list">List of Medication.</param>
		public static void DeleteMedicationList
			(MedicationDataContext context, EntitySet<Medication> list, List<PersistenceBase> deletedEntities)
		{
			foreach (Medication obj in list)
			{
				DeleteMedication(obj, deletedEntities);
			}

		}	//end: DeleteMedicationList

		#endregion


		#region Private/Internal Delete Methods
		
		/// <summary>
		/// This only queues the entity. Nothing reaches the database until DeleteEntityList submits
		/// it.
		/// </summary>
		internal static void DeleteMedication(Medication obj, List<PersistenceBase> deletedEntities)
		{

			deletedEntities.Add(obj);

		}	//end: DeleteMedication

		#endregion
		
		#region Public Save and Get Methods

		/// <summary>
		/// Save Medication.
		/// </summary>
		/// <param name="obj">Medication object.</param>
		public static void Save(Medication obj)
		{

			// SaveCustom always returns false, so every save takes the transactional path.
			if (SaveCustom(obj))
			{
				return;
			}

			//list of entities to delete
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();

			//get a connection
			SqlConnection cxn = SqlConnectionFactory.Instance.Connection;
			cxn.Open();
			SqlTransaction trans = cxn.BeginTransaction();
			try
			{
				//update the database
				using (MedicationDataContext context = GetDataContextForUpdate(cxn, trans))
				{
					//save children
					SaveMedication(context, obj, deletedEntities);

					//save
					context.SubmitChanges();

					//delete the list (must be last operation
					DeleteEntityList(context, deletedEntities);

				}
				//commit transaction
				trans.Commit();
				// Reset runs only after a successful commit. On rollback the object keeps its
				// insert or modified state, so it can be saved again.
				obj.Reset();
			}
			catch (System.Exception ex)
			{
				//rollback transaction
				trans.Rollback();
				if (ex is ChangeConflictException)
				{
					SqlUtil.HandleSqlException((ChangeConflictException)ex);
				}
				throw;
			}
			finally
			{
				cxn.Close();
			}
		
		}

		#endregion
	
		#region Public Collection Methods

		/// <summary>
		/// Save Medication for an EntitySet.
		/// </summary>
		/// <param name="list">List of Medication.</param>
		public static void SaveMedicationList
			(MedicationDataContext context, EntitySet<Medication> list, List<PersistenceBase> deletedEntities)
		{
			foreach (Medication obj in list)
			{
				SaveMedication(context, obj, deletedEntities);
			}

		}	//end: SaveMedicationList

		#endregion

		#region Private/Interal Save Methods
		
		/// <summary>
		/// deletedEntities is unused here. It is kept so the signature matches the collection
		/// helpers.
		/// </summary>
		internal static void SaveMedication
			(MedicationDataContext context, Medication obj, List<PersistenceBase> deletedEntities)
		{
			if (obj.IsInsert())
			{
				context.Medication.InsertOnSubmit(obj);
			}
			else
			{
				// Attach with IsModified true marks every column for update. With false the object
				// is tracked but no UPDATE is issued.
				context.Medication.Attach(obj, obj.IsModified);
			}

		}	//end: SaveMedication

		#endregion

		#region Private Helper Methods

		/// <summary>
		/// Each entity is submitted on its own. A failure part way through therefore leaves earlier
		/// deletes pending in the transaction, and the caller's rollback undoes them.
		/// </summary>
		internal static void DeleteEntityList(MedicationDataContext context, List<PersistenceBase> deletedEntities)
		{
			// this must be done last
			foreach (PersistenceBase obj in deletedEntities)
			{
				// The entity must be attached as unmodified before DeleteOnSubmit, because the
				// context used for updates has not loaded it.
				context.GetTable(obj.GetEntityType()).Attach(obj, false);
				context.GetTable(obj.GetEntityType()).DeleteOnSubmit(obj);
				context.SubmitChanges();
			}
		}

		/// <summary>
		/// The select context has tracking off, so the returned object is detached and can be
		/// attached to a later update context.
		/// </summary>
		public static Medication GetByKey(Int32 medicationId, Int32 childDepth)
		{
			using (MedicationDataContext context = GetDataContextForSelect())
			{

				context.LoadOptions = GetLoadOptions("GetByKey", childDepth);

				return CompiledQueryExecutor.Execute<MedicationDataContext, Int32, Medication>(
					context, LinqQuery.GetByKey, medicationId);
			}
		}
		#endregion

		#region DataLoadOptions

		/// <summary>
		/// Return a data load options object for the given child depth limit.
		/// </summary>
		/// <param name="childDepth">Child levels to retrieve.</param>
		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{

			// Any depth of 1 or more is treated as 1. Depths of 0 or below pass through unchanged
			// and get their own cache entry.
			if (childDepth >= 1) childDepth = 1;

			DataLoadOptions options = LoadOptionsCache
				.Get("MedicationDAO", childDepth);

			if (options != null)
			{
				return options;
			}

			else
			{
				// No LoadWith rules are added, so depth 0 and depth 1 produce options with the
				// same content.
				options = new DataLoadOptions();


				//add to cache
				options = LoadOptionsCache
					.Add("MedicationDAO", childDepth, options);
			}

			return options;

		}	//end: GetDefaultLoadOptions

		#endregion

		#region Context Methods

		/// <summary>
		/// Return the data context.
		/// </summary>
		private static MedicationDataContext GetDataContextForUpdate()
		{
			// No transaction is set on this context. It is separate from the overload used by Save
			// and Delete.
			return new MedicationDataContext()
			{
				DeferredLoadingEnabled = false
			};

		}	//end: GetDataContext

		/// <summary>
		/// Return the data context for updates.
		/// </summary>
		/// <param name="connection">SqlConnection object.</param>
		/// <param name="transaction">SqlTransaction object.</param>	
		private static MedicationDataContext GetDataContextForUpdate(SqlConnection
			connection, SqlTransaction transaction)
		{
			// Deferred loading is off so navigation properties do not issue lazy queries outside
			// the transaction.
			return new MedicationDataContext(connection)
			{
				Transaction = transaction,
				DeferredLoadingEnabled = false
			};

		}	//end: GetDataContext

		/// <summary>
		/// Return the data context for selects.
		/// </summary>
		private static MedicationDataContext GetDataContextForSelect()
		{
			return new MedicationDataContext()
			{
				ObjectTrackingEnabled = false
			};

		}	//end: GetDataContextForSelect

		/// <summary>
		/// Return the data context for selects.
		/// </summary>
		/// <param name="connection">SqlConnection object.</param>
		/// <param name="transaction">SqlTransaction object.</param>	
		private static MedicationDataContext GetDataContextForSelect(SqlConnection
			connection, SqlTransaction transaction)
		{
			// If transaction is null, the context runs on the connection without one.
			MedicationDataContext context = new MedicationDataContext(connection);

			//if transaction is null, there may be no connection
			if (transaction != null) context.Transaction = transaction;
			context.ObjectTrackingEnabled = false;
			return context;

		}	//end: GetDataContextForSelect

		#endregion

		#region Compiled Linq Queries
		/// <summary>
		/// Container for all queries that we compile and then store in memory to
		/// pull data faster
		/// </summary>
		/// <remarks>
		/// These must return a new context for select
		/// If this is refactored into separate files (one for each Query)
		/// then make sure to specify the load optoins.
		/// </remarks>
		static class LinqQuery
		{
			/// <summary>
			/// The tradeName comparison is translated to SQL, so matching follows the database
			/// collation.
			/// </summary>
			internal static readonly Expression<Func<MedicationDataContext, Int32, String, Guid>> GetGlobalIdQuery =
				(db, customerId, tradeName) =>
				db.Medication
				.Where(m => m.CustomerId == customerId && m.TradeName == tradeName)
				.Select(m => m.GlobalId)
				.FirstOrDefault();

			/// <summary>
			/// SingleOrDefault throws if more than one row shares the id, and returns null when
			/// none matches.
			/// </summary>
			internal static readonly Expression<Func<MedicationDataContext, Int32, Medication>> GetByKey =
				(db, medicationId) =>
					db.Medication
						.SingleOrDefault(alias => alias.MedicationId == medicationId);

		}
		#endregion

	}	//end class MedicationDAO

}	//end namespace CymeVik.Business.Data.Dao.Medications

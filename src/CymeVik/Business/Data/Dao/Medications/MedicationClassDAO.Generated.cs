/*
 * Reads and writes MedicationClass rows through LINQ to SQL MedicationDataContext instances. Saves
 * and deletes use update contexts built on a SqlContext's connection and transaction. Reads use
 * contexts with object tracking turned off and run compiled expressions held in LinqQuery. Deletes
 * first gather entities into a PersistenceBase list, which DeleteEntityList then attaches and
 * submits. The DeleteCustom and SaveCustom hooks run ahead of the built-in paths and end the call
 * when they return true.
 */
#region Using directives

using System;
using System.Data.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using CymeVik.Data.Core;
using CymeVik.Business.Core;
using CymeVik.Business.Medications;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Data.Core;

#endregion

namespace CymeVik.Business.Data.Dao.Medications
{
	/// -----------------------------------------------------------------------------
	/// <summary>
	///   This class is the dao implementation for the MedicationClass entity. 
	/// </summary>
	/// <remarks>
	/// Generator template: Business_Table_DAO
	/// </remarks>
	/// -----------------------------------------------------------------------------
	public static class MedicationClassDAO
	{
		#region Public methods

		#region Delete methods

		/// <summary>
		/// Looks the row up with GetByKey at depth int.MaxValue, which GetDefaultLoadOptions clamps
		/// to 0. If no row matches, the method returns without error.
		/// </summary>
		public static void Delete(int medicationClassId, SqlContext context = null)
		{
			if (DeleteCustom(
				medicationClassId,
				context))
			{
				return;
			}
			MedicationClass entity = GetByKey(
				medicationClassId,
				int.MaxValue);
			if (entity == null)
			{
				return;
			}
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			DeleteMedicationClass(entity, deletedEntities);
			// The data context inside this block is built on this SqlContext's connection and
			// transaction, so the delete runs within it.
			using (SqlContext sqlContext = new SqlContext(context, true))
			{
				try
				{
					using (MedicationDataContext context2 = GetDataContextForUpdate(sqlContext))
					{
						DeleteEntityList(context2, deletedEntities);
					}
				}
				catch (Exception ex)
				{
					sqlContext.HandleException(ex);
				}
			}
		}

		/// <summary>
		/// Unlike the key overload, this skips DeleteCustom and deletes the given instance as it
		/// is, without reloading it.
		/// </summary>
		public static void Delete(MedicationClass entity, SqlContext context = null)
		{
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			DeleteMedicationClass(entity, deletedEntities);
			using (SqlContext sqlContext = new SqlContext(context, true))
			{
				try
				{
					using (MedicationDataContext context2 = GetDataContextForUpdate(sqlContext))
					{
						DeleteEntityList(context2, deletedEntities);
					}
				}
				catch (Exception ex)
				{
					sqlContext.HandleException(ex);
				}
			}
		}

		#endregion

		#region Save methods

		/// <summary>
		/// The order of steps matters. SaveMedicationClass queues an insert or attach, the first
		/// SubmitChanges writes it, and then DeleteEntityList handles anything gathered in
		/// deletedEntities. SaveMedicationClass adds nothing to that list, so it stays empty here.
		/// </summary>
		public static void Save(MedicationClass entity, SqlContext context = null)
		{
			if (SaveCustom(
				entity,
				context))
			{
				return;
			}
			List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
			using (SqlContext sqlContext = new SqlContext(context, true))
			{
				try
				{
					using (MedicationDataContext context2 = GetDataContextForUpdate(sqlContext))
					{
						SaveMedicationClass(context2, entity, deletedEntities);
						context2.SubmitChanges();
						DeleteEntityList(context2, deletedEntities);
					}
					// Reset runs only if both the save submit and the delete pass finish without
					// throwing.
					entity.Reset();
				}
				catch (Exception ex)
				{
					sqlContext.HandleException(ex);
				}
			}
		}

		#endregion

		#region Find methods

		#region GetByKey

		/// <summary>
		/// childDepth only changes the load options, and any positive depth is clamped to 0. For
		/// example, a depth of 3 loads the same shape as a depth of 0. The context has tracking
		/// off, so the returned entity is not tracked by it.
		/// </summary>
		public static MedicationClass GetByKey(
			int medicationClassId, 
			int childDepth)
		{
			using (MedicationDataContext context = GetDataContextForSelect())
			{
				context.LoadOptions = GetLoadOptions("GetByKey", childDepth);
				return CompiledQueryExecutor.Execute(
					context,
					LinqQuery.GetByKey,
					medicationClassId);
			}
		}


		#endregion

		private static class LinqQuery
		{
			/// <summary>
			/// SingleOrDefault returns null when no row has the id and throws when more than one
			/// does.
			/// </summary>
			internal static readonly Expression<Func<MedicationDataContext, int, MedicationClass>> GetByKey =
				(db, medicationClassId) => 
					db.MedicationClass.SingleOrDefault(alias => 
						alias.MedicationClassId == medicationClassId);
			internal static readonly Expression<Func<MedicationDataContext, int, IQueryable<MedicationClass>>> GetAllInCustomer =
				(db, customerId) =>
					db.MedicationClass.Where(m =>
						m.CustomerId == customerId);
			
			/// <summary>
			/// Joins each link row to its class, keeps the links whose class has the given
			/// CustomerId, and builds a new object that also carries the class name.
			/// </summary>
			internal static readonly Expression<Func<MedicationDataContext, int, IQueryable<MedicationClassMedication>>> GetClassesForAllInCustomerQuery =
				(db, customerId) =>
					from mcm in db.MedicationClassMedication
					join mc in db.MedicationClass on mcm.MedicationClassId equals mc.MedicationClassId
					where mc.CustomerId == customerId
					select MedicationClassMedication.Create(mcm.MedicationId, 
						mcm.MedicationClassId,
						mc.MedicationClassName);
		}

		#endregion

		#region Defaults

		/// <summary>
		/// Positive depths become 0, while negative depths pass through and get their own cache
		/// entry. The options object returned by LoadOptionsCache.Add is the one handed back, not
		/// necessarily the new one.
		/// </summary>
		private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
		{
			if (childDepth > 0)
			{
				childDepth = 0;
			}
			DataLoadOptions options = LoadOptionsCache.Get("MedicationClassDAO", childDepth);
			if (options != null)
			{
				return options;
			}
			options = new DataLoadOptions();
			options = LoadOptionsCache.Add("MedicationClassDAO", childDepth, options);
			return options;
		}

		private static MedicationDataContext GetDataContextForUpdate()
		{
			// With deferred loading off, related entities are not fetched lazily through this
			// update context.
			return new MedicationDataContext() { DeferredLoadingEnabled = false };
		}

		private static MedicationDataContext GetDataContextForUpdate(SqlContext sqlContext)
		{
			if (sqlContext == null)
			{
				return GetDataContextForUpdate();
			}
			return new MedicationDataContext(sqlContext.Connection) { Transaction = sqlContext.Transaction, DeferredLoadingEnabled = false };
		}


		private static MedicationDataContext GetDataContextForSelect()
		{
			// With object tracking off, entities read through this context cannot be submitted
			// back through it.
			return new MedicationDataContext() { ObjectTrackingEnabled = false };
		}

		/// <summary>
		/// Given a SqlContext, reads share its connection and transaction, so they see changes
		/// already made in that transaction.
		/// </summary>
		private static MedicationDataContext GetDataContextForSelect(SqlContext sqlContext)
		{
			if (sqlContext == null)
			{
				return GetDataContextForSelect();
			}
			return new MedicationDataContext(sqlContext.Connection) { Transaction = sqlContext.Transaction, ObjectTrackingEnabled = false };
		}

		#endregion

		#region Custom Methods

		/// <summary>
		/// Returning true would make Delete(int) return before its default path runs.
		/// </summary>
		private static bool DeleteCustom(
			int medicationClassId,
			SqlContext context)
		{
			return false;
		}

		public static List<MedicationClass> GetAllForCustomer(int customerId)
		{
			using (MedicationDataContext context = GetDataContextForSelect())
			{
				// ToList runs the query before the context is disposed.
				return CompiledQueryExecutor.Execute(context, LinqQuery.GetAllInCustomer, customerId).ToList();
			}
		}

		public static List<MedicationClassMedication> GetAllMedicationClassMedicationsForCustomer(
			int customerId, 
			SqlContext context = null)
		{
			using (MedicationDataContext dataContext = GetDataContextForSelect(context))
			{
				return CompiledQueryExecutor.Execute(dataContext, LinqQuery.GetClassesForAllInCustomerQuery, customerId).ToList();
			}
		}

		/// <summary>
		/// sourceMethod is ignored, so every caller gets the same default options.
		/// </summary>
		private static DataLoadOptions GetLoadOptions(
			string sourceMethod,
			int childDepth)
		{
			return GetDefaultLoadOptions(childDepth);
		}

		private static bool SaveCustom(
			MedicationClass entity,
			SqlContext context)
		{
			return false;
		}

		#endregion

		#region Entity List methods

		public static void SaveMedicationClassList(
			MedicationDataContext context,
			EntitySet<MedicationClass> list,
			List<PersistenceBase> deletedEntities)
		{
			foreach (MedicationClass entity in list)
			{
				SaveMedicationClass(
					context,
					entity,
					deletedEntities);
			}
		}

		internal static void DeleteMedicationClassList(
			IEnumerable<MedicationClass> list,
			List<PersistenceBase> deletedEntities)
		{
			foreach (MedicationClass entity in list)
			{
				DeleteMedicationClass(
					entity,
					deletedEntities);
			}
		}

		#endregion

		#endregion

		#region Internal methods

		#region Save methods

		internal static void SaveMedicationClass(
			MedicationDataContext context,
			MedicationClass entity,
			List<PersistenceBase> deletedEntities)
		{
			// New entities are queued for insert. Existing ones are attached and flagged as
			// modified only when IsModified is true.
			if (entity.IsInsert())
			{
				context.MedicationClass.InsertOnSubmit(entity);
				return;
            }
            context.MedicationClass.Attach(entity, entity.IsModified);
        }

		#endregion

		#region Delete methods

		/// <summary>
		/// Each entity is attached as unmodified to the table for its runtime type, marked for
		/// deletion and submitted on its own. The deletes therefore run one SubmitChanges call at a
		/// time, in list order.
		/// </summary>
		internal static void DeleteEntityList(
			MedicationDataContext context,
			List<PersistenceBase> deletedEntities)
		{
			foreach (PersistenceBase entity in deletedEntities)
			{
				context.GetTable(entity.GetEntityType()).Attach(entity, false);
				context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
				context.SubmitChanges();
			}
		}

		/// <summary>
		/// This only records the entity. Nothing is removed from the database until
		/// DeleteEntityList runs.
		/// </summary>
		internal static void DeleteMedicationClass(
			MedicationClass entity,
			List<PersistenceBase> deletedEntities)
		{
			deletedEntities.Add(entity);
		}

		#endregion

		#endregion

	}
}

/*
 * Loads and stores application-wide settings kept as attribute/value rows, and offers single-row
 * get, save and delete for those rows. Reads use data contexts with object tracking off. Writes
 * open the factory connection, begin a transaction, build a tracking context on that connection
 * and transaction, submit, then commit or roll back, and close the connection in a finally block.
 * PopulateCymeVikDbSettings and SaveCymeVikDbSettings are a pair and must use the same key
 * strings. Rows are found by attribute name through LINQ expressions run by CompiledQueryExecutor,
 * and Delete and Save gather entities in a list before DeleteEntityList removes them.
 */
using CymeVik.Business.Core;
using CymeVik.Business.Data.Core;
using CymeVik.Business.Data.DataContexts;
using CymeVik.Business.Security;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;
using CymeVik.Data.Core;
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;

namespace CymeVik.Business.Data.Dao.Security
{
	#region CymeVikSystemDAO Definition

	/// <summary>
	/// Reads and writes system settings stored as attribute/value rows in the CymeVikSystem
	/// table, one row per attribute name.
	/// </summary>
	public static class CymeVikSystemDAO
	{
		/// <summary>
		/// Attribute name of the row whose value GetDatabaseVersion returns.
		/// </summary>
		private const string DbVersionAttributeName = "DbVersion";

		#region CompiledQueries

		/// <summary>
		/// GetAttribute and GetByKey select the same single row by attribute name; SingleOrDefault
		/// yields null when no row matches but throws if two rows share that name.
		/// </summary>
		private static class LinqQuery
		{
			internal static readonly Expression<Func<SecurityDataContext, string, CymeVikSystem>> GetAttribute =
				(db, attribute) => db.CymeVikSystem.SingleOrDefault(s => s.Attribute == attribute);
			/// <summary>
			/// Returns the whole table unfiltered; PopulateCymeVikDbSettings turns it into a
			/// dictionary.
			/// </summary>
			internal static readonly Expression<Func<SecurityDataContext, IQueryable<CymeVikSystem>>> GetAllAttributes =
				db => db.CymeVikSystem;
			internal static readonly Expression<Func<SecurityDataContext, string, CymeVikSystem>> GetByKey =
				(db, attribute) => db.CymeVikSystem.SingleOrDefault(alias => alias.Attribute == attribute);
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Reads the version on a connection the caller supplies, without a transaction, and
		/// returns an empty string rather than null when no DbVersion row exists.
		/// </summary>
		public static string GetDatabaseVersion(SqlConnection connection)
		{
			// Checked only in debug builds.
			Debug.Assert(connection != null);

			// A null transaction leaves the context's Transaction unset, and tracking is off
			// because the row is only read.
			using (SecurityDataContext db = GetDataContextForSelect(connection, null))
			{
				CymeVikSystem setting = CompiledQueryExecutor.Execute(db, LinqQuery.GetAttribute, DbVersionAttributeName);
				return setting == null ? "" : setting.Value;
			}
		}

		#endregion

		#region CymeVikDbSettings

		/// <summary>
		/// Reads every row once into a dictionary, so each key lookup below needs no further query.
		/// Int and bool values go through TypeConvert.ChangeType with the object's current value as
		/// the second argument, and most string keys also fall back to the current value. Help.Url,
		/// ExternalServerAddress, LastBatchNotRunningCheckTime and LogDirectory use the
		/// two-argument GetSetting instead, so a missing row yields an empty string.
		/// </summary>
		public static void PopulateCymeVikDbSettings(ICymeVikDbSettings cymeVikDbSettings)
		{
			Dictionary<string, string> settings;

			using (SecurityDataContext db = GetDataContextForSelect())
			{
				var queryResult = CompiledQueryExecutor.Execute(db, LinqQuery.GetAllAttributes);
				// ToDictionary throws an ArgumentException if two rows share an attribute name, so
				// attribute names must stay unique in the table.
				settings = queryResult.ToDictionary(s => s.Attribute, s => s.Value);
			}

			// A missing row gives an empty string here, replacing whatever value the object held.
			cymeVikDbSettings.ApplicationHelpUrl           = GetSetting(settings, "Help.Url");
			cymeVikDbSettings.ExternalServerAddress        = GetSetting(settings, "ExternalServerAddress");
			// A missing row hands an empty string to ParseNeutralDateTime; stored text is expected
			// in the neutral format that SaveCymeVikDbSettings writes.
			cymeVikDbSettings.LastBatchNotRunningCheckTime = DateUtils.ParseNeutralDateTime(GetSetting(settings, "LastBatchNotRunningCheckTime"));
			cymeVikDbSettings.LogDirectory                 = GetSetting(settings, "LogDirectory");
			// If there is no LongQueryTimeoutSeconds row, ChangeType receives an empty string
			// along with the object's existing value as its second argument.
			cymeVikDbSettings.LongQueryTimeoutSeconds      = TypeConvert.ChangeType<int>(GetSetting(settings, "LongQueryTimeoutSeconds"), cymeVikDbSettings.LongQueryTimeoutSeconds);
			cymeVikDbSettings.ResetPasswordFromEmailAddress = GetSetting(settings, "ResetPasswordFromEmailAddress", cymeVikDbSettings.ResetPasswordFromEmailAddress);
			cymeVikDbSettings.ResetPasswordValidHours      = TypeConvert.ChangeType<int>(GetSetting(settings, "ResetPasswordValidHours"), cymeVikDbSettings.ResetPasswordValidHours);
			cymeVikDbSettings.SendErrorsToGalriNex      = TypeConvert.ChangeType<bool>(GetSetting(settings, "SendErrorsToGalriNex"), cymeVikDbSettings.SendErrorsToGalriNex);
			cymeVikDbSettings.SmtpConfig.AreSettingsValid  = TypeConvert.ChangeType<bool>(GetSetting(settings, "Mail.Settings.Valid"), cymeVikDbSettings.SmtpConfig.AreSettingsValid);
			cymeVikDbSettings.SmtpConfig.Domain            = GetSetting(settings, "Mail.Domain", cymeVikDbSettings.SmtpConfig.Domain);
			cymeVikDbSettings.SmtpConfig.Password          = GetSetting(settings, "Mail.Password", cymeVikDbSettings.SmtpConfig.Password);
			cymeVikDbSettings.SmtpConfig.Port              = TypeConvert.ChangeType<int>(GetSetting(settings, "Mail.Port"), cymeVikDbSettings.SmtpConfig.Port);
			cymeVikDbSettings.SmtpConfig.Server            = GetSetting(settings, "Mail.SmtpServer", cymeVikDbSettings.SmtpConfig.Server);
			cymeVikDbSettings.SmtpConfig.Username          = GetSetting(settings, "Mail.Username", cymeVikDbSettings.SmtpConfig.Username);
			cymeVikDbSettings.TempDirectory                = GetSetting(settings, "TempDirectory", cymeVikDbSettings.TempDirectory);
			cymeVikDbSettings.TimeoutMinutes               = TypeConvert.ChangeType<int>(GetSetting(settings, "TimeoutMinutes"), cymeVikDbSettings.TimeoutMinutes);
			cymeVikDbSettings.UserNotificationIntervalString = GetSetting(settings, "UserNotification.Interval", cymeVikDbSettings.UserNotificationIntervalString);
			cymeVikDbSettings.UserNotificationStartTimeString = GetSetting(settings, "UserNotification.StartTime", cymeVikDbSettings.UserNotificationStartTimeString);
			cymeVikDbSettings.UserNotificationsEnabled     = TypeConvert.ChangeType<bool>(GetSetting(settings, "UserNotification.Enabled"), cymeVikDbSettings.UserNotificationsEnabled);
		}

		/// <summary>
		/// Writes every setting back, inserting rows that do not yet exist; the key names must
		/// match those read in PopulateCymeVikDbSettings.
		/// </summary>
		public static void SaveCymeVikDbSettings(ICymeVikDbSettings cymeVikSettings)
		{
			// Every key is sent, including unchanged ones; Update skips rows whose stored value
			// already matches.
			var settings = new Dictionary<string, string>();
			settings["Help.Url"]          = cymeVikSettings.ApplicationHelpUrl;
			settings["ExternalServerAddress"] = cymeVikSettings.ExternalServerAddress;
            // Stored in the neutral format so PopulateCymeVikDbSettings can parse it back with
            // ParseNeutralDateTime.
            settings["LastBatchNotRunningCheckTime"] = DateUtils.GetNeutralDateTime(cymeVikSettings.LastBatchNotRunningCheckTime);
			settings["LogDirectory"]      = cymeVikSettings.LogDirectory;
			// Numbers and booleans are stored as their ToString text, which the matching
			// TypeConvert.ChangeType calls in PopulateCymeVikDbSettings read back.
			settings["LongQueryTimeoutSeconds"] = cymeVikSettings.LongQueryTimeoutSeconds.ToString();
			settings["ResetPasswordFromEmailAddress"] = cymeVikSettings.ResetPasswordFromEmailAddress;
			settings["ResetPasswordValidHours"]     = cymeVikSettings.ResetPasswordValidHours.ToString();
			settings["SendErrorsToGalriNex"]     = cymeVikSettings.SendErrorsToGalriNex.ToString();
			settings["Mail.Settings.Valid"] = cymeVikSettings.SmtpConfig.AreSettingsValid.ToString();
			settings["Mail.Domain"]       = cymeVikSettings.SmtpConfig.Domain;
			settings["Mail.Password"]     = cymeVikSettings.SmtpConfig.Password;
			settings["Mail.Port"]         = cymeVikSettings.SmtpConfig.Port.ToString();
			settings["Mail.SmtpServer"]   = cymeVikSettings.SmtpConfig.Server;
			settings["Mail.Username"]     = cymeVikSettings.SmtpConfig.Username;
			settings["TempDirectory"]     = cymeVikSettings.TempDirectory;
			settings["TimeoutMinutes"]    = cymeVikSettings.TimeoutMinutes.ToString();
			settings["UserNotification.Interval"] = cymeVikSettings.UserNotificationIntervalString;
			settings["UserNotification.StartTime"] = cymeVikSettings.UserNotificationStartTimeString;
			settings["UserNotification.Enabled"]  = cymeVikSettings.UserNotificationsEnabled.ToString();
			Update(settings);
		}

		/// <summary>
		/// Upserts each pair inside one transaction on the factory connection: a missing row is
		/// inserted, a changed row gets the new value, and an equal value is skipped. Changes are
		/// submitted pair by pair but only become permanent at the commit, so a SqlException on any
		/// pair sends the transaction to SqlUtil.RollbackTransaction before anything is committed.
		/// </summary>
		private static void Update (Dictionary<string, string> settings)
		{
			SqlConnection connection = SqlConnectionFactory.Instance.Connection;
            // Declared outside the try so the catch block can reach it.
            SqlTransaction trans = null;
			connection.Open();
			try
			{
                trans = connection.BeginTransaction();
				using (SecurityDataContext db = GetDataContextForUpdate(connection, trans))
				{
					foreach (KeyValuePair<string, string> pair in settings)
					{
						string attribute = pair.Key;
						string value     = pair.Value;

						// Runs on the update context, so the returned row is tracked and a value
						// assigned below is picked up by SubmitChanges.
						CymeVikSystem setting = CompiledQueryExecutor.Execute(db, LinqQuery.GetAttribute, attribute);
						if (setting == null)
						{
							// Queues the new row; the SubmitChanges at the end of the loop body
							// writes it.
							db.CymeVikSystem.InsertOnSubmit(new CymeVikSystem(attribute, value));
						}
						else
						{
							// The comparison is case-sensitive, so a value that differs only in letter
							// case is written back.
							if (string.Equals(setting.Value, value, StringComparison.Ordinal))
							{
								// Setting has not changed
								continue;
							}
							// A change to a tracked row, written by the SubmitChanges that
							// follows.
							setting.Value = value;
						}
						// Save the changes to this setting
						db.SubmitChanges();
					}
				}
                SqlUtil.CommitTransaction(trans);
			}
			catch (SqlException e)
			{
			    SqlUtil.RollbackTransaction(trans);
                SqlUtil.HandleSqlException(e);
			}
			finally
			{
				// Runs whether the commit succeeded or not, so the connection is closed after
				// every call that got past Open.
				connection.Close();
			}
		}

		/// <summary>
		/// Returns an empty string for a missing key.
		/// </summary>
		private static string GetSetting(Dictionary<string, string> settings, string key)
		{
			string setting;
			return settings.TryGetValue(key, out setting) ? setting : "";
		}

		/// <summary>
		/// Same lookup, but the caller chooses the value returned for a missing key.
		/// </summary>
		private static string GetSetting(Dictionary<string, string> settings, string key, string defaultValue)
		{
			string setting;
			return settings.TryGetValue(key, out setting) ? setting : defaultValue;
		}
		#endregion

		#region Delete/Save Methods

        #region Delete CymeVikSystem
        /// <summary>
        /// Always returns false, so Delete(string) always goes on to the standard delete.
        /// </summary>
        private static bool DeleteCustom(string attribute)
        {
            return false;
        }
        #endregion

        #region DataLoadOptions

        /// <summary>
        /// Options depend only on childDepth; the method name passed in does not affect the result.
        /// </summary>
        private static DataLoadOptions GetLoadOptions(string sourceMethod, int childDepth)
        {
            return GetDefaultLoadOptions(childDepth);
        }

        #endregion

        #region Save CymeVikSystem
        /// <summary>
        /// Always returns false, so Save never returns early.
        /// </summary>
        private static bool SaveCustom(CymeVikSystem obj)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Loads the row by attribute, returns quietly if none exists, then deletes it in its own
        /// transaction. Any exception is rolled back and rethrown; a ChangeConflictException is
        /// also passed to SqlUtil.HandleSqlException first.
        /// </summary>
        public static void Delete(string attribute)
        {
            if (DeleteCustom(attribute))
                return;
            // Int32.MaxValue is clamped to 1 in GetDefaultLoadOptions; the row is loaded on a
            // separate non-tracking context, outside the delete transaction.
            CymeVikSystem objToDelete = GetByKey(attribute, Int32.MaxValue);
            if (objToDelete == null) return;

            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteCymeVikSystem(objToDelete, deletedEntities);

            SqlConnection dbConnection = SqlConnectionFactory.Instance.Connection;
            dbConnection.Open();
            SqlTransaction trans = dbConnection.BeginTransaction();
            try
            {
                using (SecurityDataContext context = GetDataContextForUpdate(dbConnection, trans))
                {
                    DeleteEntityList(context, deletedEntities);
                }
                trans.Commit();
            }
            catch (Exception ex)
            {
                trans.Rollback();
                if (ex is ChangeConflictException)
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);
                throw;
            }
            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Deletes an object the caller already holds without loading its row first, with the same
        /// transaction and error handling as Delete(string).
        /// </summary>
        public static void Delete(CymeVikSystem obj)
        {
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            DeleteCymeVikSystem(obj, deletedEntities);
            SqlConnection dbConnection = SqlConnectionFactory.Instance.Connection;
            dbConnection.Open();
            SqlTransaction trans = dbConnection.BeginTransaction();
            try
            {
                using (SecurityDataContext context = GetDataContextForUpdate(dbConnection, trans))
                {
                    DeleteEntityList(context, deletedEntities);
                }
                trans.Commit();
            }
            catch (Exception ex)
            {
                trans.Rollback();
                if (ex is ChangeConflictException)
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);
                throw;
            }
            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Only gathers the entities into deletedEntities; nothing is submitted until the list
        /// reaches DeleteEntityList.
        /// </summary>
        public static void DeleteCymeVikSystemList(SecurityDataContext context, EntitySet<CymeVikSystem> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var _obj in list)
            {
                DeleteCymeVikSystem(_obj, deletedEntities);
            }
        }

        internal static void DeleteCymeVikSystem(CymeVikSystem obj, List<PersistenceBase> deletedEntities)
        {
            deletedEntities.Add(obj);
        }

        /// <summary>
        /// Inserts or attaches the object and submits, then runs DeleteEntityList, all in one
        /// transaction. obj.Reset runs only after the commit, so a rolled-back save does not reach
        /// it.
        /// </summary>
        public static void Save(CymeVikSystem obj)
        {
            if (SaveCustom(obj)) 
                return;
            List<PersistenceBase> deletedEntities = new List<PersistenceBase>();
            SqlConnection dbConnection = SqlConnectionFactory.Instance.Connection;
            dbConnection.Open();
            SqlTransaction trans = dbConnection.BeginTransaction();
            try
            {
                using (SecurityDataContext context = GetDataContextForUpdate(dbConnection, trans))
                {
                    SaveCymeVikSystem(context, obj, deletedEntities);
                    context.SubmitChanges();
                    DeleteEntityList(context, deletedEntities);
                }
                trans.Commit();
                obj.Reset();
            }
            catch (Exception ex)
            {
                trans.Rollback();
                if (ex is ChangeConflictException)
                    SqlUtil.HandleSqlException((ChangeConflictException)ex);
                throw;
            }
            finally
            {
                dbConnection.Close();
            }
        }

        /// <summary>
        /// Queues every element for insert or attach on the given context without submitting.
        /// </summary>
        public static void SaveCymeVikSystemList(SecurityDataContext context, EntitySet<CymeVikSystem> list, List<PersistenceBase> deletedEntities)
        {
            foreach (var _obj in list)
            {
                SaveCymeVikSystem(context, _obj, deletedEntities);
            }
        }

        /// <summary>
        /// New objects are queued for insert. Others are attached and marked modified only when
        /// IsModified is true, so SubmitChanges writes an update only for objects flagged as
        /// changed.
        /// </summary>
        internal static void SaveCymeVikSystem(SecurityDataContext context, CymeVikSystem obj, List<PersistenceBase> deletedEntities)
        {
            if (obj.IsInsert())
            {
                context.CymeVikSystem.InsertOnSubmit(obj);
            }
            else 
            {
                context.CymeVikSystem.Attach(obj, obj.IsModified);
            }
        }

        /// <summary>
        /// Each entity is first attached as unmodified, so a context that never loaded it can
        /// accept the delete. SubmitChanges runs per entity, so rows are removed in list order.
        /// </summary>
        internal static void DeleteEntityList(SecurityDataContext context, List<PersistenceBase> deletedEntities)
        {
            foreach (var entity in deletedEntities)
            {
                context.GetTable(entity.GetEntityType()).Attach(entity, false);
                context.GetTable(entity.GetEntityType()).DeleteOnSubmit(entity);
                context.SubmitChanges();
            }
        }

        #endregion

        #region Get Methods Section
        /// <summary>
        /// Uses its own non-tracking context, so the returned object is not tracked; changes to it
        /// are written through Save. Returns null when no row has that attribute.
        /// </summary>
        public static CymeVikSystem GetByKey(string attribute, int childDepth)
        {
            using (SecurityDataContext db = GetDataContextForSelect())
            {
                db.LoadOptions = GetLoadOptions("GetByKey", childDepth);
                return CompiledQueryExecutor.Execute(db, LinqQuery.GetByKey, attribute);
            }
        }

        #endregion

        #region Load Options

        /// <summary>
        /// A childDepth of 1 or more is clamped to 1, e.g. Int32.MaxValue from Delete(string)
        /// becomes 1, so all positive depths share one cache entry. Every depth gets an empty
        /// DataLoadOptions, since no related data is loaded.
        /// </summary>
        private static DataLoadOptions GetDefaultLoadOptions(int childDepth)
        {
            if (childDepth >= 1)
                childDepth = 1;

            DataLoadOptions loadOptions = LoadOptionsCache.Get("CymeVikSystemDAO", childDepth);
            if (loadOptions != null)
                return loadOptions;

            // Create a load options for an object with no child dependencies.
            loadOptions = new DataLoadOptions();

            // The instance returned by Add is used rather than the local one, so callers share
            // whatever the cache holds for this key.
            loadOptions = LoadOptionsCache.Add("CymeVikSystemDAO", childDepth, loadOptions);
            return loadOptions;
        }

        #endregion

        /// <summary>
		/// A utility function to create a data context to update the database.
		/// </summary>
		private static SecurityDataContext GetDataContextForUpdate()
		{
			return new SecurityDataContext { DeferredLoadingEnabled = false };
		}

		/// <summary>
		/// A utility function to create a data context to for update using the specified connection.
		/// <para>Inserts, updates and deletes can be supported with this data context.</para>
		/// </summary>
		/// <param name="connection">The connection to use for the data context</param>
		private static SecurityDataContext GetDataContextForUpdate(SqlConnection connection, SqlTransaction transaction)
		{
			// Tracking stays on so inserts, updates and deletes can be submitted; deferred loading
			// is off, so related rows are not fetched lazily.
			return new SecurityDataContext(connection) { Transaction = transaction, DeferredLoadingEnabled = false };
		}

		/// <summary>
		/// A utility function to create a data context to select data, but not update data, from the database.
		/// <para>Any call to the datacontext's SubmitChanges function will throw an InvalidOperationException because the ObjectTracking is disabled.</para>
		/// </summary>
		private static SecurityDataContext GetDataContextForSelect()
		{
			return new SecurityDataContext { ObjectTrackingEnabled = false };
		}

		/// <summary>
		/// A utility function to create a data context to select data, but not update data, from the database using the specifed connection and transaction.
		/// <para>Any call to the datacontext's SubmitChanges function will throw an InvalidOperationException because the ObjectTracking is disabled.</para>
		/// </summary>
		/// <param name="connection">The connection to use for the data context</param>
		/// <param name="transaction">The transaction to use for the statements cassed through the data context</param>
		private static SecurityDataContext GetDataContextForSelect(SqlConnection connection, SqlTransaction transaction)
		{
			var datacontext = new SecurityDataContext(connection);
			if (transaction != null)
			{
				datacontext.Transaction = transaction;
			}
			// LINQ to SQL accepts this setting only before the context runs its first query, so it
			// is set here before the context is handed out.
			datacontext.ObjectTrackingEnabled = false;
			return datacontext;
		}
	} // end of class CymeVikSystemDAO
	#endregion
}

/*
 * Holds every session's state in one process-wide dictionary keyed by session id and guarded by a
 * reader-writer lock. Adding, reading, listing and the expiry sweep wait up to 15 seconds for the
 * lock; on timeout they log and give up, and reads return null. Each successful lookup refreshes
 * the session's last access time and authorization context. A timer fires every 20 seconds and
 * removes sessions that have been idle past the configured sessionState timeout, or past one
 * minute if they are unauthenticated. The timeout and cookie mode come from the
 * system.web/sessionState section when the single instance is built.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Reflection;
using System.Threading;
using System.Web;
using System.Web.Configuration;
using CymeVik.Common.Core;

namespace CymeVik.Web.UI.Core.SessionManagement
{
	/// <summary>
	///     Static store of all session state.
	/// </summary>
	public sealed class CymeVikSessionStateStore
	{
		/// <summary>
		/// Lock waits are passed in milliseconds, so each wait is 15 * 1000 = 15000 ms.
		/// </summary>
		private const int LockWaitSeconds = 15;
		private const int MillisecondsInOneSecond = 1000;
		/// <summary>
		/// Idle minutes before an unauthenticated session is swept, whatever the configured timeout
		/// is.
		/// </summary>
		private const int MinutesUnauthenticatedSessionsCanLive = 1;
		/// <summary>
		/// Used as both the first delay and the period of the expiry timer: 20 * 1000 = 20000 ms.
		/// </summary>
		private const int RemoveExpiredSessionItemsTimerSeconds = 20;

		/// <summary>
		/// The one shared instance; its constructor reads configuration and starts the timer.
		/// </summary>
		private static readonly CymeVikSessionStateStore _instance = new CymeVikSessionStateStore();

		/// <summary>
		/// Replaced in the constructor by the configured cookieless setting.
		/// </summary>
		private readonly HttpCookieMode _cookieMode = HttpCookieMode.UseCookies;

		private readonly ReaderWriterLockSlim _dataStoreLock = new ReaderWriterLockSlim();

		// Session state data store; the Key is the Session Id, the Value is the SessionStateData.
		private readonly IDictionary<string, SessionStateData> _sessionStateDataStore =
			new Dictionary<string, SessionStateData>();

		private readonly int _timeOut;
		/// <summary>
		/// Kept in a field so the expiry timer stays referenced for as long as the store exists.
		/// </summary>
		private readonly Timer _timer;

		private CymeVikSessionStateStore()
		{
			var sessionStateSection =
				(SessionStateSection) ConfigurationManager.GetSection("system.web/sessionState");
			// The cast truncates to whole minutes, so 20.5 minutes becomes 20.
			_timeOut = (int) sessionStateSection.Timeout.TotalMinutes;
			_cookieMode = sessionStateSection.Cookieless;
			_timer = new Timer(CheckForExpiredSessionsCallback, null,
				RemoveExpiredSessionItemsTimerSeconds * MillisecondsInOneSecond,
				RemoveExpiredSessionItemsTimerSeconds * MillisecondsInOneSecond);
		}

		public HttpCookieMode CookieMode
		{
			get { return _cookieMode; }
		}

		public int TimeOut
		{
			get { return _timeOut; }
		}

		internal static CymeVikSessionStateStore Instance
		{
			get { return _instance; }
		}

		/// <summary>
		///     Add a session, if the session already exists overwrite it.
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="sessionStateData"></param>
		internal void AddSessionStateData(string sessionId, SessionStateData sessionStateData)
		{
			// On a lock timeout the data is not stored, and the caller gets no signal beyond the
			// logged error.
			if (!_dataStoreLock.TryEnterWriteLock(LockWaitSeconds * MillisecondsInOneSecond))
			{
				LogTimeoutGettingLock(MethodBase.GetCurrentMethod().Name);
				return;
			}
			try
			{
				// The indexer overwrites an existing entry with the same id instead of throwing.
				_sessionStateDataStore[sessionId] = sessionStateData;
			}
			catch (Exception exception)
			{
				LogException(exception);
			}
			finally
			{
				_dataStoreLock.ExitWriteLock();
			}
		}

		internal SessionStateData GetSessionData(string sessionId)
		{
			if (!_dataStoreLock.TryEnterReadLock(LockWaitSeconds * MillisecondsInOneSecond))
			{
				LogTimeoutGettingLock(MethodBase.GetCurrentMethod().Name);
				return null;
			}
			try
			{
				SessionStateData sessionStateData;
				// An unknown id falls through to the null return after the lock is released.
				if (_sessionStateDataStore.TryGetValue(sessionId, out sessionStateData))
				{
					// Each hit refreshes LastAccessTime, which keeps the session out of the next
					// sweep.
					SetSessionDetails(sessionStateData);
					return sessionStateData;
				}
			}
			catch (Exception exception)
			{
				LogException(exception);
			}
			finally
			{
				_dataStoreLock.ExitReadLock();
			}
			return null;
		}

		internal List<SessionStateDetails> GetSessionDetailsList()
		{
			if (!_dataStoreLock.TryEnterReadLock(LockWaitSeconds * MillisecondsInOneSecond))
			{
				LogTimeoutGettingLock(MethodBase.GetCurrentMethod().Name);
				return null;
			}
			try
			{
				// The list is built while the read lock is held, so the dictionary cannot change
				// during enumeration.
				return CreateDetailsList(_sessionStateDataStore);
			}
			catch (Exception exception)
			{
				LogException(exception);
			}
			finally
			{
				_dataStoreLock.ExitReadLock();
			}
			return null;
		}

		private static List<SessionStateDetails> CreateDetailsList(
			IEnumerable<KeyValuePair<string, SessionStateData>> dataStore)
		{
			var list = new List<SessionStateDetails>();
			foreach (var pair in dataStore)
			{
				var sessionStateData = pair.Value;
				var sessionId = pair.Key;
				var details = sessionStateData.Details;
				// The id is copied onto the details object so each list entry carries its own key.
				details.SessionId = sessionId;
				list.Add(details);
			}
			// Sorts with the default comparer of SessionStateDetails; if that type cannot be
			// compared, Sort throws, and the caller gets null after logging.
			list.Sort();
			return list;
		}

		private static void LogException(Exception exception)
		{
			var errorLogger = LogFactory.GetErrorLogger(LogType.Web);
			errorLogger.LogAndEmail(exception, "");
		}

		private static void LogTimeoutGettingLock(string location)
		{
			var exception =
				new Exception("CymeVikSessionStateStore: Timeout getting lock for session store: " + location);
			LogException(exception);
		}

		internal void RemoveSession(string sessionId)
		{
			// Unlike the other operations, this waits for the write lock with no timeout.
			_dataStoreLock.EnterWriteLock();
			try
			{
				// Removing an id that is not present is not an error; Remove just returns false.
				_sessionStateDataStore.Remove(sessionId);
			}
			catch (Exception exception)
			{
				LogException(exception);
			}
			finally
			{
				_dataStoreLock.ExitWriteLock();
			}
		}

		/// <summary>
		/// Copies the item stored under AuthorizationContext into the details, so the details list
		/// shows the latest context.
		/// </summary>
		private static void SetSessionDetails(SessionStateData sessionStateData)
		{
			// Update last access time.
			sessionStateData.Details.LastAccessTime = DateTime.Now;

			// Update authorizationContext with most recent.
			sessionStateData.Details.AuthorizationContext =
				(AuthorizationContext2) sessionStateData.Items["AuthorizationContext"];
		}

		/// <summary>
		/// Runs on a timer thread. The upgradeable lock lets ordinary readers continue during the
		/// scan but keeps writers out until the upgrade.
		/// </summary>
		private void CheckForExpiredSessionsCallback(object state)
		{
			// UpgradableReadLock guarantees that we can update the current datastore atomically.
			if (!_dataStoreLock.TryEnterUpgradeableReadLock(LockWaitSeconds * MillisecondsInOneSecond))
			{
				LogTimeoutGettingLock(MethodBase.GetCurrentMethod().Name + ", TryEnterUpgradeableReadLock");
				return;
			}
			try
			{
				var expiredSessionIds = GetExpiredSessionIdList(_sessionStateDataStore);
				// Returning here still runs the finally that releases the upgradeable lock.
				if (expiredSessionIds.Count == 0)
				{
					return;
				}
				if (_dataStoreLock.TryEnterWriteLock(LockWaitSeconds * MillisecondsInOneSecond))
				{
					try
					{
						RemoveExpiredSessionData(expiredSessionIds);
					}
					catch (Exception exception)
					{
						LogException(exception);
					}
					finally
					{
						_dataStoreLock.ExitWriteLock();
					}
				}
				else
				{
					// If the upgrade times out, nothing is removed; still-idle sessions are found
					// again on a later tick.
					LogTimeoutGettingLock(MethodBase.GetCurrentMethod().Name + ", TryEnterWriteLock");
				}
			}
			catch (Exception exception)
			{
				LogException(exception);
			}
			finally
			{
				_dataStoreLock.ExitUpgradeableReadLock();
			}
		}

		/// <summary>
		///     We must do two level of check. Authenticated sessions last based on timeout in web.config. Unauthenticated sessions
		///     are a fixed amount.
		/// </summary>
		/// <param name="dataStore"></param>
		/// <returns></returns>
		private IList<string> GetExpiredSessionIdList(IEnumerable<KeyValuePair<string, SessionStateData>> dataStore)
		{
			// Example: with a 20-minute timeout at 10:30, a session last accessed at or before
			// 10:10 expires, and an unauthenticated one expires if last accessed at or before
			// 10:29.
			var authenticatedSessionExpireTime = DateTime.Now.AddMinutes(-1*_timeOut);
			var unAuthenticatedSessionExpireTime = DateTime.Now.AddMinutes(-1*
			                                                               MinutesUnauthenticatedSessionsCanLive);
			var expiredSessionIds = new List<string>();
			foreach (var pair in dataStore)
			{
				var sessionStateData = pair.Value;
				var lastAccessTime = sessionStateData.Details.LastAccessTime;
				var isAuthenticated = sessionStateData.Details.IsAuthenticated;
				// Authenticated sessions are tested only against the configured timeout;
				// unauthenticated ones fail at whichever cutoff comes first.
				if (lastAccessTime <= authenticatedSessionExpireTime ||
				    (!isAuthenticated && lastAccessTime <= unAuthenticatedSessionExpireTime))
				{
					expiredSessionIds.Add(pair.Key);
				}
			}
			return expiredSessionIds;
		}

		private void RemoveExpiredSessionData(IEnumerable<string> expiredSessionIds)
		{
			
			// Called only from the sweep while it holds the write lock.
			foreach (var sessionId in expiredSessionIds)
			{
				_sessionStateDataStore.Remove(sessionId);
			}
		}
	}
}

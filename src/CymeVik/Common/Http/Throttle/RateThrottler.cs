using System;
using System.Collections.Concurrent;
using CymeVik.Business.Config;

namespace CymeVik.Common.Http.Throttle
{
	/// <summary>
	/// Counts the requests of each caller (a session or an IP address) to each controller action
	/// in one-minute windows; a window starts with the caller's first request after the previous
	/// window has expired.
	/// </summary>
	public class RateThrottler
	{
		public sealed class ThrottleInfo
		{
			public ThrottleInfo() {
				// A new entry counts the request that created it.
				Reset();
			}

			public DateTime ExpirationDate { get; set; }

			public int RequestCount { get; set; }

			public void Reset() {
				ExpirationDate = DateTime.Now.AddMinutes( 1 );
				RequestCount = 1;
			}
		}

		public static RateThrottler Instance { get; } = new RateThrottler();

		/// <summary>
		/// Read once from settings when the class is first used, so changing the setting needs a
		/// restart.
		/// </summary>
		public static int RequestsPerMinuteAllowed { get; } = ApplicationContext.CymeVikSettings.ApiRequestsPerMinuteAllowed;

		private readonly ConcurrentDictionary<string, ThrottleInfo> _cache = new ConcurrentDictionary<string, ThrottleInfo>();

		/// <summary>
		/// Counts the request; false when the caller has made more than RequestsPerMinuteAllowed
		/// requests to the action in the current window.
		/// </summary>
		public bool RecordRequestAndVerifyWithinLimit( string controllerName, string methodName, string callerId ) {
			var info = _cache.AddOrUpdate( GetKey( controllerName, methodName, callerId ),
				key => new ThrottleInfo(),
				( key, existing ) => {
					lock( existing ) {
						if( existing.ExpirationDate < DateTime.Now )
							existing.Reset();
						else
							existing.RequestCount = existing.RequestCount + 1;
					}
					return existing;
				} );

			return info.RequestCount <= RequestsPerMinuteAllowed;
		}

		/// <summary>
		/// Null when the caller has made no request to the action since the entry was cleaned.
		/// </summary>
		public ThrottleInfo GetThrottleInfoFromCache( string controllerName, string methodName, string callerId ) {
			_cache.TryGetValue( GetKey( controllerName, methodName, callerId ), out var info );
			return info;
		}

		/// <summary>
		/// Drops the windows that expired more than the given number of minutes ago.
		/// </summary>
		public void Clean( int minutes ) {
			var oldest = DateTime.Now.AddMinutes( -minutes );
			foreach( var entry in _cache ) {
				if( entry.Value.ExpirationDate < oldest )
					_cache.TryRemove( entry.Key, out _ );
			}
		}

		private static string GetKey( string controllerName, string methodName, string callerId ) {
			return controllerName + "/" + methodName + "/" + callerId;
		}
	}
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace CymeVik.Common.Http.Throttle
{
	/// <summary>
	/// Keeps the start times of the requests of each session to each controller action that are
	/// still running, so an expensive action can be limited to a number of concurrent calls.
	/// </summary>
	public class ConcurrencyThrottler
	{
		public static ConcurrencyThrottler Instance { get; } = new ConcurrencyThrottler();

		private readonly ConcurrentDictionary<string, List<DateTime>> _running = new ConcurrentDictionary<string, List<DateTime>>();

		/// <summary>
		/// Records the start of a request. Returns true when it makes more requests of the session
		/// to the action run at once than concurrentCallsAllowed: the caller then ends it again
		/// (RecordRequestEnd) and refuses it.
		/// </summary>
		public bool RecordRequestAndVerifyWithinLimit( string controllerName, string actionName, int sessionId, int concurrentCallsAllowed ) {
			var starts = _running.GetOrAdd( GetKey( controllerName, actionName, sessionId ), key => new List<DateTime>() );
			lock( starts ) {
				starts.Add( DateTime.Now );
				return starts.Count > concurrentCallsAllowed;
			}
		}

		/// <summary>
		/// Ends the oldest running request of the session to the action; nothing when none runs.
		/// </summary>
		public void RecordRequestEnd( string controllerName, string actionName, int sessionId ) {
			if( !_running.TryGetValue( GetKey( controllerName, actionName, sessionId ), out var starts ) )
				return;

			lock( starts ) {
				if( starts.Count > 0 )
					starts.RemoveAt( 0 );
			}
		}

		/// <summary>
		/// Drops requests that started more than the given number of minutes ago and never ended
		/// (their end was not recorded), and the sessions with no running request.
		/// </summary>
		public void Clean( int minutes ) {
			var oldest = DateTime.Now.AddMinutes( -minutes );
			foreach( var entry in _running ) {
				lock( entry.Value ) {
					entry.Value.RemoveAll( start => start < oldest );
					if( entry.Value.Count == 0 )
						_running.TryRemove( entry.Key, out _ );
				}
			}
		}

		private static string GetKey( string controllerName, string actionName, int sessionId ) {
			return controllerName + "/" + actionName + "/" + sessionId;
		}
	}
}

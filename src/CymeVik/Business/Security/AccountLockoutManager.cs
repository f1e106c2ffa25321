/*
 * Counts failed logins per username and portal code in memory and decides whether an account is
 * locked at five failures. Increment adds to a shared count, IsLocked reads either the stored
 * count on a known user login or this in-memory count, and the Reset methods remove counts. Keys
 * match usernames case-insensitively and treat null and empty portal codes as one portal.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using CymeVik.Business.UserNS;

namespace CymeVik.Business.Security {
	public class AccountLockoutManager {
		/// <summary>
		/// One shared instance, so counts recorded by one caller are seen by every caller that uses
		/// it.
		/// </summary>
		public static AccountLockoutManager Instance = new AccountLockoutManager();

		/// <summary>
		/// The dictionary uses Key's own Equals and GetHashCode overrides, so Increment("Alice",
		/// "") and Increment("ALICE", null) both add to one entry, which then holds 2.
		/// </summary>
		readonly ConcurrentDictionary<Key, int> _invalidUsernameFailureCounts = new ConcurrentDictionary<Key, int>();

		public void Increment(string username, string portalCode) {
			var cacheKey = CreateKey(username, portalCode);

			_invalidUsernameFailureCounts.AddOrUpdate(cacheKey, 1, (key, value) => {
				return value + 1;
			});
		}

		public bool IsLocked(string username, string portalCode, UserLogin login) {
			if (string.IsNullOrEmpty(username)) {
				return false;
			}

			// A known login is judged only by its stored FailedLoginAttempts, never by the
			// in-memory count; 4 is unlocked and 5 is locked.
			if (login != null) {
				return login.FailedLoginAttempts >= 5;
			}

			var cacheKey = CreateKey(username, portalCode);
			if (!_invalidUsernameFailureCounts.TryGetValue(cacheKey, out var value)) {
				return false;
			}
			return value >= 5;
		}

		/// <summary>
		/// Removes the username's counts under every portal code, matched case-insensitively;
		/// matching keys are gathered first and removed in a second pass.
		/// </summary>
		public void ResetForUsername(string username) {
			var listToRemove = new List<Key>();
			foreach (var kvp in _invalidUsernameFailureCounts) {
				if (string.Equals(username, kvp.Key.Username, StringComparison.InvariantCultureIgnoreCase)) {
					listToRemove.Add(kvp.Key);
				}
			}

			foreach (var key in listToRemove) {
				_invalidUsernameFailureCounts.TryRemove(key, out var removedValue);
			}
		}

		public void Reset(string username, string portalCode) {
			var cacheKey = CreateKey(username, portalCode);

			_invalidUsernameFailureCounts.TryRemove(cacheKey, out var value);
		}

		internal int GetAttemptCount(string username, string portalCode) {
			var cacheKey = CreateKey(username, portalCode);

			// An absent key leaves value at 0, so a name that was never counted reports 0
			// attempts.
			_invalidUsernameFailureCounts.TryGetValue(cacheKey, out var value);

			return value;
		}

		internal void Reset() {
			_invalidUsernameFailureCounts.Clear();
		}

		static Key CreateKey(string username, string portalCode) {
			return new Key(username, portalCode);
		}

		public class Key : IEqualityComparer<Key> {
			public string Username { get; }
			public string PortalCode { get; }

			public Key(string username, string portalCode) {
				Username = username;
				PortalCode = portalCode;
			}

			public override bool Equals(object other) {
				return Equals(this, (Key) other);
			}

			protected bool Equals(Key other) {
				return string.Equals(Username, other.Username) && string.Equals(PortalCode, other.PortalCode);
			}

			public bool Equals(Key key1, Key key2) {
				if (key1 == null || key2 == null)
					return false;

				// null and empty portal codes are treated as the same
				var portal1 = string.IsNullOrEmpty(key1.PortalCode) ? null : key1.PortalCode;
				var portal2 = string.IsNullOrEmpty(key2.PortalCode) ? null : key2.PortalCode;

				return string.Equals(key1.Username, key2.Username, StringComparison.InvariantCultureIgnoreCase) && portal1 == portal2;
			}

			public override int GetHashCode() {
				return GetHashCode(this);
			}

			public int GetHashCode(Key key) {
				return (key.Username != null ? StringComparer.InvariantCultureIgnoreCase.GetHashCode(key.Username) : 0) * 397 + (!string.IsNullOrEmpty(key.PortalCode) ? key.PortalCode.GetHashCode() : 0);
			}

		}
	}
}

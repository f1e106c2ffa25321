/*
 * Counts failed sign-ins per username and portal code for names that have no login record, and
 * reports a lockout once five failures are reached. A single shared Instance holds the counts in a
 * ConcurrentDictionary, so Increment, IsLocked and the reset methods can be called from several
 * threads at once. Callers record failures with Increment and check them with IsLocked, which uses
 * a passed login's persisted count instead when one exists. Reset clears one portal's entry,
 * ResetForUsername clears every portal for a name, and the parameterless Reset clears everything.
 */
using CymeVik.Business.UserNS;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace CymeVik.Business.Security
{
    public class AccountLockoutManager
    {
        public static AccountLockoutManager Instance = new AccountLockoutManager();

        /// <summary>
        /// Built without a custom comparer, so lookups use Key's overridden Equals and GetHashCode;
        /// ("Bob", "") and ("bob", null) land on the same entry.
        /// </summary>
        private readonly ConcurrentDictionary<Key, int> _invalidUsernameFailureCounts = new ConcurrentDictionary<Key, int>();

        public class Key : IEqualityComparer<Key>
        {
            public string Username { get; }

            public string PortalCode { get; }

            public Key(string username, string portalCode)
            {
                Username = username;
                PortalCode = portalCode;
            }

            public override bool Equals(object other)
            {
                return Equals(this, (Key)other);
            }

            protected bool Equals(Key other)
            {
                return string.Equals(Username, other.Username) && string.Equals(PortalCode, other.PortalCode);
            }

            /// <summary>
            /// Usernames match case-insensitively and an empty portal code counts as null, so ""
            /// and null are the same portal, while other portal codes compare case-sensitively; a
            /// null key on either side gives false.
            /// </summary>
            public bool Equals(Key key1, Key key2)
            {
                if (key1 == null || key2 == null)
                {
                    return false;
                }

                var portalCode1 = string.IsNullOrEmpty(key1.PortalCode) ? null : key1.PortalCode;
                var portalCode2 = string.IsNullOrEmpty(key2.PortalCode) ? null : key2.PortalCode;

                return string.Equals(key1.Username, key2.Username, StringComparison.InvariantCultureIgnoreCase) && portalCode1 == portalCode2;
            }

            public override int GetHashCode()
            {
                return GetHashCode(this);
            }

            public int GetHashCode(Key key)
            {
                // Kept consistent with the two-key Equals: the username hash ignores case, and
                // both empty and null portal codes contribute 0, so equal keys always hash alike.
                return StringComparer.InvariantCultureIgnoreCase.GetHashCode(key.Username)*397 + (!string.IsNullOrEmpty(key.PortalCode) ? key.PortalCode.GetHashCode() : 0);
            }
        }

        public void Increment(string username, string portalCode)
        {
            var key = CreateKey(username, portalCode);
            // Inserts 1 for a new key or adds 1 to the existing count atomically; under contention
            // the update delegate may run more than once, which is harmless because it only reads
            // its argument.
            _invalidUsernameFailureCounts.AddOrUpdate(key, 1, (key1, value) =>
                                              {
                                                  return value + 1;
                                              });

        }

        public bool IsLocked(string username, string portalCode, UserLogin login)
        {
            // A blank username is never locked, and returning here means no key is built from it.
            if (string.IsNullOrEmpty(username))
            {
                return false;
            }

            // With a stored login, its persisted FailedLoginAttempts decides and the in-memory
            // counter is ignored; five or more locks.
            if (login != null)
            {
                return login.FailedLoginAttempts >= 5;
            }

            int failureCount;
            var key = CreateKey(username, portalCode);
            // Unknown usernames rely on the in-memory counter: after four Increment calls the
            // count is 4 and this returns false, and the fifth call makes it 5 and locks.
            if (_invalidUsernameFailureCounts.TryGetValue(key, out failureCount) &&
                failureCount >= 5)
            {
                return true;
            }

            return false;            
        }

        /// <summary>
        /// Reset the failure count for all portal codes of a username
        /// </summary>
        /// <param name="username"></param>
        public void ResetForUsername(string username)
        {
            // Matches on username alone with Key's case-insensitive rule, so the entry for every
            // portal code of that name is collected first and removed in a second pass.
            var removalKeys = new List<Key>();
            foreach (var kvp in _invalidUsernameFailureCounts)
            {
                if (string.Equals(username, kvp.Key.Username, StringComparison.InvariantCultureIgnoreCase))
                {
                    removalKeys.Add(kvp.Key);
                }
            }

            foreach (var key in removalKeys)
            {
                int value;
                _invalidUsernameFailureCounts.TryRemove(key, out value);
            }                            
        }

        public void Reset(string username, string portalCode)
        {
            var key = CreateKey(username, portalCode);
            int value = 0;
            _invalidUsernameFailureCounts.TryRemove(key, out value);
        }

        internal int GetAttemptCount(string username, string portalCode)
        {
            var key = CreateKey(username, portalCode);
            // Yields 0 when no entry exists, because TryGetValue leaves the default value on a
            // miss.
            int value = 0;
            _invalidUsernameFailureCounts.TryGetValue(key, out value);
            return value;
        }

        internal void Reset()
        {
            // Drops every username and portal code at once.
            _invalidUsernameFailureCounts.Clear();
        }

        private static Key CreateKey(string username, string portalCode)
        {
            return new Key(username, portalCode);
        }
    }
}

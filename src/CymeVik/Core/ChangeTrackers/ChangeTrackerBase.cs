/*
 * Caches one DateTime per id for each tracker instance, loading misses through the abstract
 * GetValueFromDatabase that each subclass supplies. Lookups run under the instance's read lock; a
 * miss releases it, loads the value without a lock, then stores it under the write lock.
 * ClearValue, visible only inside this assembly, removes one id so the next GetValue reloads it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CymeVik.Common.Core.Entities;

namespace CymeVik.Core.ChangeTrackers
{
    public abstract class ChangeTrackerBase
    {
        private const int LockWaitSeconds = 15;
        private const int MillisecondsInOneSecond = 1000;

        private readonly ReaderWriterLockSlim _lockObject = new ReaderWriterLockSlim();
        private readonly IDictionary<int, DateTime> _cache = new Dictionary<int, DateTime>();

        protected abstract DateTime GetValueFromDatabase(int id);

        internal void ClearValue(int id)
        {
            _lockObject.EnterReadLock();
            try
            {
                if (_cache.ContainsKey(id) == false)
                    return;
            }
            finally
            {
                _lockObject.ExitReadLock();
            }

            _lockObject.EnterWriteLock();
            try
            {
                _cache.Remove(id);
            }
            finally
            {
                _lockObject.ExitWriteLock();
            }
        }

        public DateTime GetValue(int id)
        {
            // Ids that EntityIdManager does not accept as persisted return DateTime.MinValue
            // without touching the lock or the cache.
            if (EntityIdManager.IsIdForPersistedEntity(id) == false)
                return DateTime.MinValue;

            if (_lockObject.TryEnterReadLock(LockWaitSeconds * MillisecondsInOneSecond) == false)
                throw new Exception("Could not get a read lock.");

            try
            {
                DateTime value;
                if (_cache.TryGetValue(id, out value))
                    return value;
            }
            finally
            {
                _lockObject.ExitReadLock();
            }

            return AddToCache(id);
        }

        private DateTime AddToCache(int id)
        {
            // The load runs outside any lock, so other readers of this tracker are not blocked
            // while it runs.
            DateTime value = GetValueFromDatabase(id);

            if (_lockObject.TryEnterWriteLock(LockWaitSeconds * MillisecondsInOneSecond) == false)
                throw new Exception("Could not get a write lock.");

            try
            {
                // The indexer overwrites instead of throwing when another thread stored the same
                // id first.
                _cache[id] = value;
            }
            finally
            {
                _lockObject.ExitWriteLock();
            }

            return value;
        }
    }
}

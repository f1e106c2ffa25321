/*
 * Keeps a process-wide, in-memory map from customer id to CustomerValue, filled lazily from
 * ICustomerServices obtained through ServiceLocator. All access goes through one
 * ReaderWriterLockSlim: lookups run under the read lock, and a miss releases it before the write
 * lock is taken to store the fetched value. GetValue and GetValues load one id at a time, while
 * GetValueList gathers every miss in one read-locked pass and then fetches and stores them
 * together under a single write lock. ClearValue drops one entry so the next read reloads it from
 * the service.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CymeVik.Business.Customers;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Core.Caches
{
    public static class CustomerCache
    {
        /// <summary>
        /// Each timed lock attempt waits 15 * 1000 = 15000 ms before giving up with an exception.
        /// </summary>
        private const int LockWaitSeconds = 15;
        private const int MillisecondsInOneSecond = 1000;

        private static readonly ReaderWriterLockSlim LockObject = new ReaderWriterLockSlim();
        private static readonly IDictionary<int, CustomerValue> Cache = new Dictionary<int, CustomerValue>();

        public static void ClearValue(int customerId)
        {
            LockObject.EnterReadLock();
            try
            {
                // Checking under the shared read lock lets the common case of an absent id return
                // without taking the exclusive write lock.
                if (Cache.ContainsKey(customerId) == false)
                    return;
            }
            finally
            {
                LockObject.ExitReadLock();
            }

            // The read lock has to be released first: under the default no-recursion policy,
            // entering the write lock while holding the read lock throws LockRecursionException.
            LockObject.EnterWriteLock();
            try
            {
                Cache.Remove(customerId);
            }
            finally
            {
                LockObject.ExitWriteLock();
            }
        }

        public static CustomerValue GetValue(int customerId)
        {
            // Ids below 100 are never looked up or cached and yield null at once.
            if (customerId < 100)
                return null;

            if (LockObject.TryEnterReadLock(LockWaitSeconds * MillisecondsInOneSecond) == false)
                throw new Exception("Could not get a read lock to get the CustomerValue from the cache.");

            try
            {
                CustomerValue value;
                if (Cache.TryGetValue(customerId, out value))
                    return value;
            }
            finally
            {
                LockObject.ExitReadLock();
            }

            // Reached only on a miss, after the read lock is released, so the service call in
            // AddToCache runs outside any lock.
            return AddToCache(customerId);
        }

        public static IEnumerable<CustomerValue> GetValues(IEnumerable<int> customerIds)
        {
            var result = new List<CustomerValue>();
            foreach(int id in customerIds)
            {
                // Calling GetValue per id gives one element per input, in input order, with null
                // for ids under 100.
                result.Add(GetValue(id));
            }
            return result;
        }

        private static CustomerValue AddToCache(int customerId)
        {
            // The service call happens before the write lock is taken, so readers are not blocked
            // while it runs; two threads missing the same id may both fetch it.
            CustomerValue value = ServiceLocator<ICustomerServices>.Instance.GetCustomerValue(customerId);

            if (LockObject.TryEnterWriteLock(LockWaitSeconds * MillisecondsInOneSecond) == false)
                throw new Exception("Could not get a write lock to add the CustomerValue from the cache.");

            try
            {
                // The indexer overwrites instead of throwing if another thread stored this id in
                // the meantime; a null from the service is stored too, so later GetValue calls
                // return it without asking the service again.
                Cache[customerId] = value;
            }
            finally
            {
                LockObject.ExitWriteLock();
            }

            return value;
        }

        public static IList<CustomerValue> GetValueList(IEnumerable<int> customerIds)
        {
            var result = new List<CustomerValue>();
            var customersNotInCache = new List<int>();

            if (LockObject.TryEnterReadLock(LockWaitSeconds * MillisecondsInOneSecond) == false)
                throw new Exception("Could not get a read lock to get the CustomerValue List from the cache.");

            try
            {
                // Example: ids [150, 42, 300] with only 150 cached leave result [v150] and misses
                // [300]; 42 is dropped because it is under 100.
                GetValuesFromCacheNoLock(customerIds, result, customersNotInCache);
            }
            finally
            {
                LockObject.ExitReadLock();
            }

            if (customersNotInCache.Count == 0)
                return result;

            if (LockObject.TryEnterWriteLock(LockWaitSeconds * MillisecondsInOneSecond) == false)
                throw new Exception("Could not get a write lock to add the ProjectValue from the cache.");
            try
            {
                // Fetched values are appended after the cached ones, so the list is hit order then
                // miss order, not input order: [v150, v300] in the example above.
                QueryListOfValuesNoLock(result, customersNotInCache);
            }
            finally
            {
                LockObject.ExitWriteLock();
            }

            return result;
        }

        private static void GetValuesFromCacheNoLock(IEnumerable<int> customerIds, ICollection<CustomerValue> values, ICollection<int> customersNotInCache)
        {
            foreach (int id in customerIds)
            {
                if (id < 100)
                    continue;

                CustomerValue value;
                if (Cache.TryGetValue(id, out value))
                    values.Add(value);
                else
                    customersNotInCache.Add(id);
            }
        }

        private static void QueryListOfValuesNoLock(ICollection<CustomerValue> values, IEnumerable<int> customersNotInCache)
        {
            foreach (int id in customersNotInCache)
            {
                CustomerValue customerValue = ServiceLocator<ICustomerServices>.Instance.GetCustomerValue(id);
                // Ids the service returns null for are neither cached nor returned here, so each
                // later GetValueList call queries them again.
                if (customerValue == null)
                    continue;

                // An id listed twice and missing is fetched and appended once per occurrence; the
                // indexer just overwrites the earlier entry.
                Cache[id] = customerValue;
                values.Add(customerValue);
            }
        }

    }
}

/*
 * Keeps a process-wide map from project id to ProjectValue, filled lazily from
 * ProjectManager.GetProjectValue and guarded by one ReaderWriterLockSlim. Single lookups check
 * under the read lock and, on a miss, release it, load the value without a lock and store it under
 * the write lock. GetValueList gathers hits and misses in one read-locked pass, then loads and
 * stores every miss under a single write lock. ClearValue removes one id so its next read reloads
 * it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CymeVik.Business.ProjectsNS;
using CymeVik.Core.Value;
using ProjectValue = CymeVik.Core.Value.ProjectValue;

namespace CymeVik.Core.Caches
{
    public static class ProjectValueCache
    {
        private const int LockWaitSeconds = 15;
        private const int MillisecondsInOneSecond = 1000;

        private static readonly ReaderWriterLockSlim LockObject = new ReaderWriterLockSlim();
        private static readonly IDictionary<int, ProjectValue> Cache = new Dictionary<int, ProjectValue>();

        public static void ClearValue(int projectId)
        {
            LockObject.EnterReadLock();
            try
            {
                // An absent id returns under the shared read lock, without ever taking the
                // exclusive write lock.
                if (Cache.ContainsKey(projectId) == false)
                    return;
            }
            finally
            {
                LockObject.ExitReadLock();
            }

            // Entered only after the read lock is released, since the default no-recursion policy
            // throws when the write lock is requested while the read lock is held.
            LockObject.EnterWriteLock();
            try
            {
                Cache.Remove(projectId);
            }
            finally
            {
                LockObject.ExitWriteLock();
            }
        }

        public static ProjectValue GetValue(int projectId)
        {
            // Ids below 100 are never looked up or cached and yield null.
            if (projectId < 100)
                return null;

            if (LockObject.TryEnterReadLock(LockWaitSeconds * MillisecondsInOneSecond) == false)
                throw new Exception("Could not get a read lock to get the ProjectValue from the cache.");

            try
            {
                ProjectValue value;
                if (Cache.TryGetValue(projectId, out value))
                    return value;
            }
            finally
            {
                LockObject.ExitReadLock();
            }

            // Only a miss reaches this point, and the read lock is already released, so the load
            // in AddToCache runs unlocked.
            return AddToCache(projectId);
        }

        public static List<ProjectValue> GetValueList(IEnumerable<int> projectIds)
        {
            var result = new List<ProjectValue>();
            var projectsNotInCache = new List<int>();

            if (LockObject.TryEnterReadLock(LockWaitSeconds * MillisecondsInOneSecond) == false)
                throw new Exception("Could not get a read lock to get the ProjectValue List from the cache.");

            try
            {
                // Example: ids [500, 7, 800] with only 500 cached give result [v500] and misses
                // [800]; 7 is skipped as under 100.
                GetValuesFromCacheNoLock(projectIds, result, projectsNotInCache);
            }
            finally
            {
                LockObject.ExitReadLock();
            }

            if (projectsNotInCache.Count == 0)
                return result;

            if (LockObject.TryEnterWriteLock(LockWaitSeconds * MillisecondsInOneSecond) == false)
                throw new Exception("Could not get a write lock to add the ProjectValue from the cache.");
            try
            {
                // Loaded values are appended after the cached ones, giving [v500, v800] above: hit
                // order then miss order, not input order.
                QueryListOfValuesNoLock(result, projectsNotInCache);
            }
            finally
            {
                LockObject.ExitWriteLock();
            }

            return result;
        }

        private static ProjectValue AddToCache(int projectId)
        {
            // Loaded outside any lock; a null result is still stored below, so GetValue keeps
            // returning null for that id without reloading it.
            ProjectValue value = ProjectManager.GetProjectValue(projectId);

            if (LockObject.TryEnterWriteLock(LockWaitSeconds * MillisecondsInOneSecond) == false)
                throw new Exception("Could not get a write lock to add the ProjectValue from the cache.");

            try
            {
                Cache[projectId] = value;
            }
            finally
            {
                LockObject.ExitWriteLock();
            }

            return value;
        }

        private static void GetValuesFromCacheNoLock(IEnumerable<int> projectIds, ICollection<ProjectValue> values, ICollection<int> projectsNotInCache)
        {
            foreach (int id in projectIds)
            {
                if (id < 100)
                    continue;

                ProjectValue value;
                if (Cache.TryGetValue(id, out value))
                {
                    // Entries stored as null by AddToCache are left out of the list and, being
                    // present in Cache, are not reloaded here either.
                    if (value != null)
                        values.Add(value);
                }
                else
                    projectsNotInCache.Add(id);
            }
        }

        private static void QueryListOfValuesNoLock(ICollection<ProjectValue> values, IEnumerable<int> projectsNotInCache)
        {
            foreach (int id in projectsNotInCache)
            {
                ProjectValue projectValue = ProjectManager.GetProjectValue(id);
                // Projects that load as null are not cached, so each later GetValueList call loads
                // them again.
                if (projectValue == null)
                    continue;

                Cache[id] = projectValue;
                values.Add(projectValue);
            }
        }
    }
}

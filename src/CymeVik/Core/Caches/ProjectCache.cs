/*
 * Keeps a process-wide map from project id to ProjectValue2. Missing entries are loaded through
 * ProjectDAO on first request and stay until ClearValue removes them. One ReaderWriterLockSlim
 * guards the dictionary: lookups run under the read lock, and inserts or removals run under the
 * write lock, which is taken only after the read lock has been released. GetValue handles one id
 * and falls back to AddToCache on a miss. GetValueList splits a batch into cached and uncached ids
 * with GetValuesFromCacheNoLock, then loads the rest with QueryListOfValuesNoLock under a single
 * write lock. Ids below 100 are never looked up or stored.
 */
namespace CymeVik.Core.Caches
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    using CymeVik.Core.Value;
    using CymeVik.Data.Dao;

    using ProjectValue = CymeVik.Business.ProjectsNS.ProjectValue;

    public static class ProjectCache
    {
        /// <summary>
        /// Shared by every member; the NoLock helpers rely on their callers already holding it.
        /// </summary>
        private static readonly ReaderWriterLockSlim LockObject = new ReaderWriterLockSlim();
        private static readonly IDictionary<int, ProjectValue2> Cache = new Dictionary<int, ProjectValue2>();
        /// <summary>
        /// Timed acquisitions wait 15 * 1000 = 15000 ms before throwing.
        /// </summary>
        private const int LockWaitSeconds = 15;
        private const int MillisecondsInOneSecond = 1000;

        /// <summary>
        /// Removes one entry so that the next GetValue reloads it from the DAO; an absent id
        /// returns after taking only the read lock.
        /// </summary>
        public static void ClearValue(int projectId)
        {
            // Waits without a timeout, unlike the other members.
            LockObject.EnterReadLock();

            try
            {
                if (!Cache.ContainsKey(projectId))
                {
                    return;
                }
            }
            finally
            {
                LockObject.ExitReadLock();
            }

            // The read lock is released first because ReaderWriterLockSlim, with its default
            // no-recursion policy, throws if a thread holding a read lock tries to enter the write
            // lock.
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

        public static ProjectValue2 GetValue(int projectId)
        {
            // Ids below 100 return null without touching the cache or the DAO.
            if (projectId < 100)
            {
                return null;
            }

            if (!LockObject.TryEnterReadLock(LockWaitSeconds * MillisecondsInOneSecond))
            {
                throw new Exception("Could not get a read lock to get the ProjectValue from the cache.");
            }

            try
            {
                ProjectValue2 value;

                // A stored null also counts as a hit, so a project for which the DAO returned null
                // stays null until it is cleared.
                if (Cache.TryGetValue(projectId, out value))
                {
                    return value;
                }
            }
            finally
            {
                LockObject.ExitReadLock();
            }

            // Reached on a miss, after the read lock has been released.
            return AddToCache(projectId);
        }

        /// <summary>
        /// The result holds cached values first, in input order, then freshly loaded ones, and it
        /// omits ids below 100; e.g. input ids 150, 50, 200 with only 200 cached gives [200, 150].
        /// </summary>
        public static List<ProjectValue2> GetValueList(ICollection<ProjectValue> projectValues)
        {
            var values = new List<ProjectValue2>(projectValues.Count);
            var projectsNotInCache = new List<int>();

            if (!LockObject.TryEnterReadLock(LockWaitSeconds * MillisecondsInOneSecond))
            {
                throw new Exception("Could not get a read lock to get the ProjectValue List from the cache.");
            }

            try
            {
                GetValuesFromCacheNoLock(projectValues, values, projectsNotInCache);
            }
            finally
            {
                LockObject.ExitReadLock();
            }

            // When every id was cached or skipped, no write lock is taken.
            if (projectsNotInCache.Count == 0)
            {
                return values;
            }

            if (!LockObject.TryEnterWriteLock(LockWaitSeconds * MillisecondsInOneSecond))
            {
                throw new Exception("Could not get a write lock to add the ProjectValue from the cache.");
            }

            try
            {
                // All misses are loaded in one write-lock section, so readers wait for every DAO
                // call in the batch.
                QueryListOfValuesNoLock(values, projectsNotInCache);
            }
            finally
            {
                LockObject.ExitWriteLock();
            }

            return values;
        }

        private static ProjectValue2 AddToCache(int projectId)
        {
            // The DAO is queried before the write lock is taken, so readers are not blocked during
            // the load.
            var projectValue = ProjectDAO.GetProjectValue2(projectId);

            if (!LockObject.TryEnterWriteLock(LockWaitSeconds * MillisecondsInOneSecond))
            {
                throw new Exception("Could not get a write lock to add the ProjectValue from the cache.");
            }

            try
            {
                // Indexer assignment overwrites any entry stored since the miss, rather than
                // throwing as Add would.
                Cache[projectId] = projectValue;
            }
            finally
            {
                LockObject.ExitWriteLock();
            }

            return projectValue;
        }

        /// <summary>
        /// The caller must hold at least the read lock; an id repeated in the input is added to
        /// whichever list once per occurrence.
        /// </summary>
        private static void GetValuesFromCacheNoLock(IEnumerable<ProjectValue> projectValues, ICollection<ProjectValue2> values, ICollection<int> projectsNotInCache)
        {
            ProjectValue2 value;

            foreach (var projectValue in projectValues)
            {
                if (projectValue.ProjectId < 100)
                {
                    continue;
                }

                if (Cache.TryGetValue(projectValue.ProjectId, out value))
                {
                    values.Add(value);
                }
                else
                {
                    projectsNotInCache.Add(projectValue.ProjectId);
                }
            }
        }

        /// <summary>
        /// The caller must hold the write lock because this writes to the dictionary; each id costs
        /// one DAO call, and its value is appended to values.
        /// </summary>
        private static void QueryListOfValuesNoLock(ICollection<ProjectValue2> values, IEnumerable<int> projectsNotInCache)
        {
            ProjectValue2 value;

            foreach (var projectId in projectsNotInCache)
            {
                value = ProjectDAO.GetProjectValue2(projectId);
                Cache[projectId] = value;
                values.Add(value);
            }
        }
    }
}

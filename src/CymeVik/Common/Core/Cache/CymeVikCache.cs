/*
 * Keeps objects in memory under arbitrary keys and drops each one once it has gone unused for the
 * configured number of seconds. Adds and reads share one reader-writer lock. A timer, started by
 * the first add, periodically collects stale keys and then removes them in a separate write-locked
 * step, and it is disposed whenever the cache empties. Reading an entry refreshes its access time,
 * so expiry counts from the last read or add.
 */
using System;
using System.Collections;
using System.Threading;

namespace CymeVik.Common.Core.Cache
{
    public class CymeVikCache : IDisposable
    {
        private readonly IDictionary _dataCache = new Hashtable();
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
        private readonly int _timeOutSeconds;
        private Timer _timer;

        public CymeVikCache(int timeOutSeconds)
        {
            _timeOutSeconds = timeOutSeconds;
        }

        public void AddData(object key, object value)
        {
            _lock.EnterWriteLock();

            try
            {
                _dataCache[key] = new DataWrapper(value);

                if (_timer == null)
                {
                    // The first tick comes one timeout after the timer starts, then every timeout,
                    // in milliseconds. Entries are only checked on ticks, so with 60 s an entry
                    // added 30 s into a period is 30 s old at the next tick and is removed only at
                    // the one after, 90 s after it was added.
                    _timer = new Timer(RemoveExpiredDataCallBack, null, _timeOutSeconds * 1000, _timeOutSeconds * 1000);
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        public object GetData(object key)
        {
            _lock.EnterReadLock();

            try
            {
                var dataWrapper = _dataCache[key] as DataWrapper;
                // A missing key and a stored null both return null; reading Data also stamps the
                // entry's access time.
                return dataWrapper == null ? null : dataWrapper.Data;
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        private void RemoveExpiredDataCallBack(object state)
        {
            IList removeKeys = new ArrayList();

            // Keys are only gathered under the read lock; removal needs the write lock, which
            // cannot be entered while the read lock is held, so it happens in RemoveData after
            // release.
            _lock.EnterReadLock();

            try
            {
                foreach (DictionaryEntry entry in _dataCache)
                {
                    if (((DataWrapper)entry.Value).IsExpired(_timeOutSeconds))
                    {
                        removeKeys.Add(entry.Key);
                    }
                }
            }
            finally
            {
                _lock.ExitReadLock();
            }

            if (removeKeys.Count != 0)
            {
                RemoveData(removeKeys);
            }
        }

        private void RemoveData(IList keyList)
        {
            _lock.EnterWriteLock();

            try
            {
                foreach (var key in keyList)
                {
                    _dataCache.Remove(key);
                }

                //Dispose of timer if no data remains.
                if (_dataCache.Count == 0 && _timer != null)
                {
                    _timer.Dispose();
                    // Clearing the field lets the next AddData start a fresh timer.
                    _timer = null;
                }
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        public void Dispose()
        {
            if( _timer != null )
            {
                _timer.Dispose();
            }
        }
        
        private sealed class DataWrapper
        {
            private readonly object _data;
            private DateTime _lastAccessTime;

            internal object Data
            {
                get
                {
                    _lastAccessTime = DateTime.Now;
                    return _data;
                }
            }

            internal DataWrapper(object data)
            {
                _data = data;
                _lastAccessTime = DateTime.Now;
            }

            internal bool IsExpired(int timeOutSeconds)
            {
                return DateTime.Now >= _lastAccessTime.AddSeconds(timeOutSeconds);
            }
        }
    }
}

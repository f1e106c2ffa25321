/*
 * Keeps key-value pairs in a hashtable guarded by a reader-writer lock, and drops each entry once
 * it has gone untouched for the configured number of seconds. AddData wraps each value with a
 * last-access time and starts a repeating timer on the first insert, and GetData refreshes that
 * time. The timer callback gathers expired keys, RemoveData deletes them, and the timer is
 * disposed when the table empties, so the next AddData starts a fresh one.
 */
using System;
using System.Collections;
using System.Threading;

namespace CymeVik.Common.Core.Cache
{
  /// <summary>
  /// Save off looked up entities that can then be accessed from anywhere on the site. When we need to mimic
  /// this in a mobile app, we can just copy and paste this code.  There is no UI or DB dependency.
  /// </summary>
  public class CymeVikCache : IDisposable
  {
    #region Fields

    /// <summary>
    /// How long to keep a cached item before it goes away.
    /// </summary>
    private readonly int _timeOutSeconds;
    private readonly IDictionary _dataCache = new Hashtable();
    private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
    private Timer _timer;

    #endregion

    #region Constructors

    public CymeVikCache(int timeOutSeconds)
    {
      _timeOutSeconds = timeOutSeconds;
    }

    #endregion

    #region Implementations

    public void AddData(object key, object value)
    {
      _lock.EnterWriteLock();
      try
      {
        _dataCache[key] = new DataWrapper(value);
        if (_timer == null)
        {
          // Due time and period both equal the timeout, so removal lags behind expiry: with 60
          // seconds, an entry added 10 seconds after the timer starts expires at 70, survives the
          // tick at 60 and is removed at 120.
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
        var wrapper = (DataWrapper)_dataCache[key];
        // A missing key gives null, the same result as a stored null value.
        return wrapper == null ? null : wrapper.Data;
      }
      finally
      {
        _lock.ExitReadLock();
      }
    }

    private void RemoveExpiredDataCallBack(object state)
    {
      IList keyList = new ArrayList();
      _lock.EnterReadLock();
      try
      {
        foreach (DictionaryEntry entry in _dataCache)
        {
          if (((DataWrapper)entry.Value).IsExpired(_timeOutSeconds))
          {
            keyList.Add(entry.Key);
          }
        }
      }
      finally
      {
        _lock.ExitReadLock();
      }
      // Removal needs a second pass because the table cannot change while it is being enumerated,
      // and the read lock is released first because entering the write lock while still holding it
      // would throw.
      if (keyList.Count != 0)
      {
        RemoveData(keyList);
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
        if (_dataCache.Count == 0 && _timer != null)
        {
          _timer.Dispose();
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
      if (_timer != null)
      {
        _timer.Dispose();
      }
    }

    private sealed class DataWrapper
    {
      #region Fields

      private readonly object _data;
      private DateTime _lastAccessTime;

      #endregion

      #region Properties

      internal object Data
      {
        get
        {
          _lastAccessTime = DateTime.Now;
          return _data;
        }
      }

      #endregion

      #region Constructors

      internal DataWrapper(object data)
      {
        _data = data;
        _lastAccessTime = DateTime.Now;
      }

      #endregion

      #region Implementations

      internal bool IsExpired(int timeOutSeconds)
      {
        // An entry counts as expired from the moment its last access plus the timeout is reached,
        // measured in local time.
        return DateTime.Now >= _lastAccessTime.AddSeconds(timeOutSeconds);
      }

      #endregion
    }

    #endregion
  }
}

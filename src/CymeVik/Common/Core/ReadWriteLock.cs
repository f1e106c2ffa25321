/*
 * Wraps a ReaderWriterLockSlim so callers pass a delegate that runs under a read, upgradeable-read
 * or write lock, and the lock is released in a finally block. Each acquisition waits at most
 * LockWaitTimeout milliseconds and throws a plain Exception on timeout instead of blocking
 * indefinitely. ConditionalWrite combines the upgradeable and write locks so a write runs only
 * when a condition still holds once the lock is taken.
 */
using System;
using System.Threading;

namespace CymeVik.Common.Core
{
    public class ReadWriteLock
    {
        #region Fields

        /// <summary>
        /// Created with the default no-recursion policy, so a delegate that re-enters this lock on
        /// the same thread throws LockRecursionException. The one exception is taking the write
        /// lock while holding the upgradeable lock.
        /// </summary>
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
        private const int LockWaitSeconds = 15;
        /// <summary>
        /// 15 seconds times 1000 gives 15000 milliseconds, the unit the TryEnter methods take.
        /// </summary>
        private const int LockWaitTimeout = LockWaitSeconds * 1000;

        #endregion

        #region Delegate

        public delegate void ReadWriteMethod();

        #endregion

        /// <summary>
        /// The write lock is taken while the upgradeable lock is still held. Write releases the
        /// write lock first, and the finally block then releases the upgradeable lock.
        /// </summary>
        public void ConditionalWrite(Func<bool> predicate, ReadWriteMethod method)
        {
            if (UpgradableReadLock(predicate))
            {
                try
                {
                    Write(method);
                }
                finally
                {
                    _lock.ExitUpgradeableReadLock();
                }
            }
        }
            
        public void Read(ReadWriteMethod method)
        {
            ReadLock();
            try
            {
                method();
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        public T Read<T>(Func<T> method)
        {
            ReadLock();
            try
            {
                return method();
            }
            finally
            {
                _lock.ExitReadLock();
            }
        }

        public void UpgradeableRead(ReadWriteMethod method)
        {
            UpgradeableReadLock();
            try
            {
                method();
            }
            finally
            {
                _lock.ExitUpgradeableReadLock();
            }
        }

        public T UpgradeableRead<T>(Func<T> method)
        {
            UpgradeableReadLock();
            try
            {
                return method();
            }
            finally
            {
                _lock.ExitUpgradeableReadLock();
            }
        }

        public void Write(ReadWriteMethod writeMethod)
        {
            WriteLock();
            try
            {
                writeMethod();
            }
            finally
            {
                _lock.ExitWriteLock();
            }
        }

        private void ReadLock()
        {
            if (!_lock.TryEnterReadLock(LockWaitTimeout))
            {
                // GetCurrentMethod names this private helper in the message, not the public method
                // that called it.
                throw new Exception(System.Reflection.MethodInfo.GetCurrentMethod().Name +
                    ", TryEnterReadLock timed out.");
            }
        }

        private bool UpgradableReadLock(Func<bool> predicate)
        {
            // The predicate is checked once without a lock, so no lock is taken when no write is
            // needed. It is checked again under the upgradeable lock because another thread may
            // have changed the state in between, and only a true second check returns with the
            // lock still held.
            if (predicate())
            {
                if (!_lock.TryEnterUpgradeableReadLock(LockWaitTimeout))
                {
                    throw new Exception(System.Reflection.MethodInfo.GetCurrentMethod().Name +
                        ", TryEnterUpgradeableReadLock timed out.");
                }
                if (predicate())
                {
                    return true;
                }
                // When the second check fails, the lock is released here, so a false result means
                // the caller holds no lock.
                _lock.ExitUpgradeableReadLock();
            }
            return false;
        }

        private void UpgradeableReadLock()
        {
            if (!_lock.TryEnterUpgradeableReadLock(LockWaitTimeout))
            {
                throw new Exception(System.Reflection.MethodInfo.GetCurrentMethod().Name +
                    ", TryEnterUpgradeableReadLock timed out.");
            }
        }

        private void WriteLock()
        {
            if (!_lock.TryEnterWriteLock(LockWaitTimeout))
            {
                throw new Exception(System.Reflection.MethodInfo.GetCurrentMethod().Name +
                                    ", TryEnterWriteLock timed out.");
            }
        }
    }
}

using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using NLog;

namespace CymeVik.Common.Core
{
    /// <summary>
    ///     Simple wrapper for a semi-generic lock scheme.  While this is "slimmer" than a Monitor, it has some 
    ///     downsides that prohibit broad applicability.  A few key insights are:
    ///     1.  No read locks can be taken after a write lock has been acquired.
    ///     2.  Only one upgradable read lock can be taken at a time.
    /// </summary>
    /// <remarks>
    ///     Supports "Upgradable Read Locks" which are "Read Locks" that can be upgraded to a "Write Lock" while other
    ///     "Read Locks" continue.  This facilitates waiting to see if the lock is required, and if so upgrading the lock.
    ///
    /// To "help" diagnose potential cases of lost locks, this code also does these things:
    /// - assumes there is an underlying IDisposable resources (which exist) and so will deal with it correctly (ExitLock...Lock() correctly) in the
    ///      presence of an exception.
    /// - has a reasonable reaction to an exception.  Either an "it's expected, so ignore it" or "it's not expected so log it".  False positives in the
    ///      log can occur.  Basically we KNOW the shutdown will cause an exception, and these are logged and can be safely ignored.  Pay attention to 
    ///      them at your peril.
    /// </remarks>
    public class CymeVikLock
    {
        private static readonly NLog.Logger Logger = LogManager.GetCurrentClassLogger();
        private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();

        public CymeVikLock(int timeoutMilliseconds, bool logExceptions)
        {
            TimeoutMilliseconds = timeoutMilliseconds;
            LogExceptions = logExceptions;
        }

        private int TimeoutMilliseconds { get; set; }

        private bool LogExceptions { get; set; }

        public void UpgradableReadLock(Action action, Action<Exception> exceptionHandler = null)
        {
            Lock(() => _lock.TryEnterUpgradeableReadLock(TimeoutMilliseconds),
                 () => _lock.ExitUpgradeableReadLock(),
                 action,
                 exceptionHandler);
        }

        public void ReadLock(Action action, Action<Exception> exceptionHandler = null)
        {
            Lock(() => _lock.TryEnterReadLock(TimeoutMilliseconds),
                 () => _lock.ExitReadLock(),
                 action,
                 exceptionHandler);
        }

        public void WriteLock(Action action, Action<Exception> exceptionHandler = null)
        {
            Lock(() => _lock.TryEnterWriteLock(TimeoutMilliseconds),
                 () => _lock.ExitWriteLock(),
                 action,
                 exceptionHandler);
        }

        /// <summary>
        /// A timeout skips the action silently apart from an optional log; the caller cannot tell
        /// that it did not run.
        /// </summary>
        public void Lock(Func<bool> acquireLock, Action releaseLock, Action action, Action<Exception> exceptionHandler = null)
        {
            var madeIt = acquireLock();
            if (!madeIt)
            {
                if (LogExceptions)
                {
                    // Frame 1 is the direct caller, so for the three wrappers this names the
                    // wrapper, not the original caller.
                    var stackFrame = new StackFrame(1);
                    Logger.FatalException("", new Exception("CymeVikSessionStateStore: Timeout getting lock for: " + stackFrame.GetMethod().Name));
                }

                return;
            }
            try
            {
                action();
            }
            catch (Exception ex)
            {
                if (exceptionHandler != null)
                {
                    exceptionHandler(ex);
                }

                if (LogExceptions)
                {
                    Logger.FatalException("", ex);
                }
            }
            finally
            {
                // Releases only when acquisition succeeded, since the timeout path has already
                // returned.
                releaseLock();
            }
        }
    }
}

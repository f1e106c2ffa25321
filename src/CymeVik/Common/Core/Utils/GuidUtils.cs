using System;
using System.Security.Cryptography;


namespace CymeVik.Common.Core.Utils
{
    public static class GuidUtils
    {
        private static readonly object LockObject = new object();

        /// <summary>
        /// The number of milliseconds from the start of the calendar to the start of 2000.
        /// </summary>
        private static readonly long EarliestTime = new DateTime(2000, 1, 1).Ticks / TimeSpan.TicksPerMillisecond;

        private static long _lastTime;

        public static string ShortGuid()
        {
            return NumberUtils.ToBase26(GetUniqueMilliseconds());
        }

        private static long GetUniqueMilliseconds()
        {
            lock (LockObject)
            {
                // The count runs on from the start of 2000, so values do not repeat from one day to the next.
                var currentTime = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond - EarliestTime;
                if (currentTime <= _lastTime)
                {
                    // We have 2 requests in less than a millisecond.  Holy!  Let's ensure the 2 requests don't get the same guid.
                    System.Threading.Thread.Sleep(1);
                    // Moving past the last value only separates calls within this process.
                    // It gives no uniqueness across processes.
                    currentTime = _lastTime + 1;
                }
                _lastTime = currentTime;
                return currentTime;
            }
        }
    }
}

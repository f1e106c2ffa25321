using System;
using System.Security.Cryptography;


namespace CymeVik.Common.Core.Utils
{
    public static class GuidUtils
    {
        private static readonly object LockObject = new object();

        /// <summary>
        /// This is only the time of day of that date, which is midnight, so the value is 0.
        /// </summary>
        private static readonly long EarliestTime = new DateTime(2000, 1, 1).TotalMilliseconds();

        private static long _lastTime;

        public static string ShortGuid()
        {
            return NumberUtils.ToBase26(GetUniqueMilliseconds());
        }

        private static long GetUniqueMilliseconds()
        {
            lock (LockObject)
            {
                // The count restarts every midnight, so values repeat from one day to the next.
                var currentTime = DateTime.Now.TotalMilliseconds() - EarliestTime;
                if (_lastTime == currentTime)
                {
                    // We have 2 requests in less than a millisecond.  Holy!  Let's ensure the 2 requests don't get the same guid.
                    System.Threading.Thread.Sleep(1);
                    // Sleeping then adding one only separates two calls that land in the same
                    // millisecond. It gives no uniqueness across processes or across days.
                    currentTime++;
                }
                _lastTime = currentTime;
                return currentTime;
            }
        }
    }
}

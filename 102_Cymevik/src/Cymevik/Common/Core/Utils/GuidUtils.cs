using System;
using System.Threading;

namespace CymeVik.Common.Core.Utils
{
    public static class GuidUtils
    {
        /// <summary>
        /// Creates the equivalent of a guid in only 8 chars.
        /// Does so by converting a number storing number of ticks to a 26 based number from A-Z
        /// ** WARNING - this isn't garanteed to be unique **
        /// </summary>
        /// <returns>the equivalent of a guid in 8 chars</returns>
        public static string ShortGuid()
        {
            // Mixes random numbers, the clock and a falling counter, so collisions are unlikely
            // but possible.
            return NumberUtils.ToBase26(GetUniqueNumber());
        }

        private static long GetUniqueNumber()
        {
            // Random is not thread-safe, so access is serialised here.
            lock (LockObject)
            {
                var t1 = RandomGenerator.Next() * 1000000L;
                var t2 = RandomGenerator.Next(1000000, Int32.MaxValue);
                // The counter starts at 20000000 and drops by one on each call, so calls in the
                // same millisecond still give different sums.
                var decrement = Interlocked.Decrement(ref _offset);
                return t1 + t2 + DateTime.Now.TotalMilliseconds() - decrement;
            }
        }

        private static readonly object LockObject = new object();
        private static volatile Int32 _offset = 20000000;
        private static readonly Random RandomGenerator = new Random();
    }
}

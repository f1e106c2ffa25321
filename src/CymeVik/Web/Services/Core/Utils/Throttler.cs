/*
 * Counts API requests per user id in one-minute windows and reports when a user goes over the
 * configured limit. Each user's ThrottleInfo lives in a concurrent dictionary. RecordRequest
 * starts or advances that entry, and GetThrottleInfoFromCache reads it back, returning null for a
 * user never recorded.
 */
using System;
using System.Collections.Concurrent;
using CymeVik.Business.Config;

namespace CymeVik.Web.Services.Core.Utils
{
    public class Throttler
    {
        public sealed class ThrottleInfo
        {
            public ThrottleInfo()
            {
                ExpirationDate = DateTime.Now.AddMinutes(1);
                RequestCount = 1;
            }

            public DateTime ExpirationDate { get; set; }

            public int RequestCount { get; set; }

            public void Reset()
            {
                ExpirationDate = DateTime.Now.AddMinutes(1);
                RequestCount = 1;
            }
        }

        /// <summary>
        /// Read from settings once, when the static property is first initialized; later changes to
        /// the settings are not picked up.
        /// </summary>
        public static int RequestsPerMinuteAllowed { get; } = ApplicationContext.CymeVikSettings.ApiRequestsPerMinuteAllowed;

        private readonly ConcurrentDictionary<int, ThrottleInfo> _cache = new ConcurrentDictionary<int, ThrottleInfo>();

        public bool RecordRequest(int userId)
        {
            return _cache.AddOrUpdate(userId,
                new ThrottleInfo(),
                (key, info) =>
                {
                    // An expired window restarts at a count of 1 for this request; otherwise the
                    // count grows. With a limit of 60, the 61st request inside one window makes
                    // RecordRequest return true.
                    if (info.ExpirationDate < DateTime.Now)
                        info.Reset();
                    else
                        info.RequestCount = info.RequestCount + 1;

                    return info;
                }).RequestCount > RequestsPerMinuteAllowed;
        }

        public ThrottleInfo GetThrottleInfoFromCache(int userId)
        {
            ThrottleInfo info;

            _cache.TryGetValue(userId, out info);

            return info;
        }
    }
}

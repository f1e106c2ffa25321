/*
 * Rate-limits per-session update actions. A shared concurrent map records when each session id
 * last ran its update, and the action runs only if the session is absent or its entry is at least
 * 60 seconds old. On a call made more than 60 minutes after the last cleaning, entries idle for 60
 * minutes or longer are purged.
 */
using System;
using System.Collections.Concurrent;

namespace CymeVik.Web.Services.Core.Utils
{
    public static class SessionUpdateThrottle
    {
        private const int CleanMapEntityAfterMinutes = 60;
        private const int UpdateIntervalSeconds = 60;
        internal static readonly ConcurrentDictionary<int, DateTime> Map = new ConcurrentDictionary<int, DateTime>(Environment.ProcessorCount * 2, 311);

        internal static DateTime LastMapCleaning = DateTime.Now;


        public static void PerformThrottledUpdate(int sessionId, Action updateMethod)
        {
            if (ShouldPerformUpdate(sessionId))
            {
                Update(sessionId, updateMethod);
            }
            if ((DateTime.Now - LastMapCleaning).TotalMinutes > CleanMapEntityAfterMinutes)
            {
                LastMapCleaning = DateTime.Now;

                CleanMap();
            }
        }

        internal static void CleanMap()
        {
            // An entry removed by another thread during the loop fails TryGetValue and is skipped.
            foreach (var sessionId in Map.Keys)
            {
                if (Map.TryGetValue(sessionId, out var lastUpdateTime))
                {
                    if ((DateTime.Now - lastUpdateTime).TotalMinutes >= CleanMapEntityAfterMinutes)
                    {
                        Map.TryRemove(sessionId, out var _);
                    }
                }
            }
        }

        private static bool ShouldPerformUpdate(int sessionId)
        {
            if (Map.TryGetValue(sessionId, out var lastUpdateTime))
            {
                if ((DateTime.Now - lastUpdateTime).TotalSeconds >= UpdateIntervalSeconds)
                {
                    return true;
                }
            }
            else
            {
                return true;
            }

            return false;
        }

        private static void Update(int sessionId, Action updateMethod)
        {
            // The timestamp is stored before the action runs, so if the action throws, the session
            // still waits a full interval before trying again.
            Map[sessionId] = DateTime.Now;
            updateMethod();
        }
    }
}

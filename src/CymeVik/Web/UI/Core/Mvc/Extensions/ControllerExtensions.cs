/*
 * Exposes SessionCacheManager's static cache operations as Controller extension methods, so
 * actions can call them through this. The controller argument is not used and every call is
 * forwarded unchanged.
 */
using System;
using System.Web.Mvc;
using CymeVik.Business.Services;
using CymeVik.Web.UI.Services;

namespace CymeVik.Web.UI.Core.Mvc.Extensions
{
    public static class ControllerExtensions
    {
        public static void ClearCache(this Controller controller)
        {
            SessionCacheManager.ClearCache();
        }

        /// <summary>
        /// The key plus a numeric or string data id identify the entry, and the callback is passed
        /// through for the manager to supply the value.
        /// </summary>
        public static TResult GetCachedObject<TResult>(this Controller controller, SessionCacheKey sessionCacheKey, int dataId, Func<TResult> serviceCallback)
        {
            return SessionCacheManager.GetCachedObject(sessionCacheKey, dataId, serviceCallback);
        }

        public static TResult GetCachedObject<TResult>(this Controller controller, SessionCacheKey sessionCacheKey, string dataId, Func<TResult> serviceCallback)
        {
            return SessionCacheManager.GetCachedObject(sessionCacheKey, dataId, serviceCallback);
        }

        public static void RemoveCachedObject(this Controller controller, SessionCacheKey sessionCacheKey)
        {
            SessionCacheManager.RemoveCachedObject(sessionCacheKey);
        }

    }
}

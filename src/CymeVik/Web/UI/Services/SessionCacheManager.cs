/*
 * Caches one value per SessionCacheKey in the per-user dictionary supplied by
 * ISessionCacheServices, alongside the data id the value was built for. Each entry uses two
 * dictionary keys: the key name, and the same name plus ".DataId". The add, remove and refresh
 * methods keep both keys in step.
 */
using System;
using System.Collections.Generic;
using System.Web;
using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;

namespace CymeVik.Web.UI.Services
{
    public static class SessionCacheManager
    {
        public static void AddCachedObject<TResult>(SessionCacheKey sessionCacheKey, object dataId, TResult value)
        {
            var cache = ServiceLocator<ISessionCacheServices>.Instance.GetCacheDictionary();
            var cacheKey = sessionCacheKey.ToString();

            // Adding never overwrites, so an existing entry must be removed first, as the
            // string-id GetCachedObject does before re-adding.
            if (cache.ContainsKey(cacheKey))
            {
                throw new Exception("Cache already contains a value for key: " + cacheKey + " dataId: " + (dataId != null ? dataId.ToString() : null));
            }

            string keyDataId = GetKeyDataId(cacheKey);
            cache[keyDataId] = dataId;
            cache[cacheKey] = value;
        }

        public static void ClearCache()
        {
            IDictionary<string, object> cache = ServiceLocator<ISessionCacheServices>.Instance.GetCacheDictionary();
            cache?.Clear();
        }

        public static TResult GetCachedObject<TResult>(SessionCacheKey sessionCacheKey)
        {
            var cache = ServiceLocator<ISessionCacheServices>.Instance.GetCacheDictionary();
            var cacheKey = sessionCacheKey.ToString();
            object cachedObject;
            cache.TryGetValue(cacheKey, out cachedObject);
            // A missing key yields null. That casts to null for reference or nullable types but
            // throws for a non-nullable value type.
            return (TResult)cachedObject;
        }

        /// <summary>
        /// This overload calls serviceCallback every time and neither reads nor writes the cache.
        /// </summary>
        public static TResult GetCachedObject<TResult>(SessionCacheKey sessionCacheKey, int dataId, Func<TResult> serviceCallback)
        {
            return serviceCallback();
        }

        public static TResult GetCachedObject<TResult>(SessionCacheKey sessionCacheKey, string dataId, Func<TResult> serviceCallback)
        {
            var cache = ServiceLocator<ISessionCacheServices>.Instance.GetCacheDictionary();
            var cacheKey = sessionCacheKey.ToString();
            string keyDataId = GetKeyDataId(cacheKey);
            object cachedDataId;
            cache.TryGetValue(keyDataId, out cachedDataId);
            // The value is rebuilt only when the requested id differs from the stored one.
            // Example: with "5" stored, a request for "6" removes both entries, calls
            // serviceCallback, and stores "6" with the new value. A request for "5" returns the
            // cached value without calling the callback.
            if (dataId != (string) cachedDataId)
            {
                RemoveCachedObject(sessionCacheKey);
                var value = serviceCallback();
                AddCachedObject(sessionCacheKey, dataId, value);
            }

            return (TResult)cache[cacheKey];
        }

        public static void RemoveCachedObject(SessionCacheKey sessionCacheKey)
        {
            var cache = ServiceLocator<ISessionCacheServices>.Instance.GetCacheDictionary();
            var cacheKey = sessionCacheKey.ToString();
            var keyDataId = GetKeyDataId(cacheKey);
            cache.Remove(keyDataId);
            cache.Remove(cacheKey);
        }

        private const string DataIdKey = ".DataId";

        public static string GetKeyDataId(string key)
        {
            return key + DataIdKey;
        }
    }
}

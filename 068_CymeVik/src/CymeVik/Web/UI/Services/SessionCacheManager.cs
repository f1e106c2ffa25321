/*
 * Keeps typed values in the per-session dictionary that ISessionCacheServices supplies, each
 * stored under the SessionCacheKey's string form. A companion entry under that string plus
 * ".DataId" records which data the value was built from. The string-id GetCachedObject overload
 * compares that recorded id with the caller's, and on a mismatch reloads through the callback
 * using RemoveCachedObject and then AddCachedObject.
 */
namespace CymeVik.Web.UI.Services
{
    using System;
    using System.Collections.Generic;
    using CymeVik.Business.Services;
using CymeVik.Business.Services.Locator;

    public static class SessionCacheManager
    {
        //constants
        private const string DataIdKey = ".DataId";

        //methods
        public static void AddCachedObject<TResult>(SessionCacheKey sessionCacheKey,
            object dataId, TResult value)
        {
            var cacheDictionary = ServiceLocator<ISessionCacheServices>.Instance.GetCacheDictionary();
            var key = sessionCacheKey.ToString();

            // Adding over an existing value throws instead of overwriting, so a caller replacing a
            // value must remove it first.
            if (cacheDictionary.ContainsKey(key))
            {
                throw new Exception("Cache already contains a value for key: " + key + " dataId: " + dataId);
            }
            var dataIdKey = GetKeyDataId(key);
            cacheDictionary[dataIdKey] = dataId;
            cacheDictionary[key] = value;
        }

        public static void ClearCache()
        {
            var cacheDictionary = ServiceLocator<ISessionCacheServices>.Instance.GetCacheDictionary();
            if (cacheDictionary != null)
            {
                cacheDictionary.Clear();
            }
        }

        public static TResult GetCachedObject<TResult>(SessionCacheKey sessionCacheKey)
        {
            var cacheDictionary = ServiceLocator<ISessionCacheServices>.Instance.GetCacheDictionary();
            var key = sessionCacheKey.ToString();

            object value;
            // A missing key leaves value null, so a reference type comes back as null rather than
            // throwing.
            cacheDictionary.TryGetValue(key, out value);
            
            return (TResult)value;
        }

        public static TResult GetCachedObject<TResult>(SessionCacheKey sessionCacheKey, int dataId,
            Func<TResult> serviceCallback)
        {
            // This overload returns the callback's result on every call and reads or writes no
            // cache entry.
            return serviceCallback();
        }

        public static TResult GetCachedObject<TResult>(SessionCacheKey sessionCacheKey, string dataId,
            Func<TResult> serviceCallback)
        {
            var cacheDictionary = ServiceLocator<ISessionCacheServices>.Instance.GetCacheDictionary();
            var key = sessionCacheKey.ToString();
            var dataIdKey = GetKeyDataId(key);

            object dataIdValue;
            cacheDictionary.TryGetValue(dataIdKey, out dataIdValue);

            // If the stored id is "A" and the request is for "B", serviceCallback runs and both
            // entries are replaced. A second request for "B" then returns the stored value without
            // calling it.
            if (dataId != (string)dataIdValue)
            {
                // Removal comes first because AddCachedObject throws while the key is still
                // present.
                RemoveCachedObject(sessionCacheKey); //remove it and add it again...
                AddCachedObject(sessionCacheKey, dataId, serviceCallback());
            }
            return (TResult)cacheDictionary[key];
        }

        public static void RemoveCachedObject(SessionCacheKey sessionCacheKey)
        {
            var cacheDictionary = ServiceLocator<ISessionCacheServices>.Instance.GetCacheDictionary();
            var key = sessionCacheKey.ToString();
            var dataIdKey = GetKeyDataId(key);
            cacheDictionary.Remove(dataIdKey);
            cacheDictionary.Remove(key);
        }

        public static string GetKeyDataId(string key)
        {
            return key + DataIdKey;
        }
    }
}

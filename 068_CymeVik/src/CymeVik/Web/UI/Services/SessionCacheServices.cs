/*
 * Supplies the cache dictionary for the current ASP.NET session. On first use it creates an empty
 * one under the session key "Cache", so later calls share the same instance. Outside an HTTP
 * request it returns null.
 */
namespace CymeVik.Web.UI.Services
{
    using System.Collections.Generic;
    using System.Web;
    using CymeVik.Business.Services;

    public class SessionCacheServices : ISessionCacheServices
    {
        private const string CacheKey = "Cache";

        public IDictionary<string, object> GetCacheDictionary()
        {
            if (HttpContext.Current == null)
            {
                return null;
            }

            var session = HttpContext.Current.Session;
            var cacheDictionary = (IDictionary<string, object>)session[CacheKey];

            if (cacheDictionary == null)
            {
                cacheDictionary = new Dictionary<string, object>();
                session[CacheKey] = cacheDictionary;
            }

            return cacheDictionary;
        }
    }
}

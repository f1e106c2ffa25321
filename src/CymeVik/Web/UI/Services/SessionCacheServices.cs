using System.Collections.Generic;
using System.Web;
using CymeVik.Business.Services;

namespace CymeVik.Web.UI.Services
{
    /// <summary>
    /// Provides session caching using HttpContext.Current.Session
    /// </summary>
    public class SessionCacheServices : ISessionCacheServices
    {
        /// <summary>Obtains the Session Cache dictionary.</summary>
        /// <returns>A dictionary which can be used as an object cache for CymeVik.</returns>
        public IDictionary<string, object> GetCacheDictionary()
        {
            IDictionary<string, object> cache;
            var context = HttpContext.Current;
            // Outside an HTTP request, this returns null instead of a dictionary.
            if (context == null) return null;
            var session = context.Session;
            cache = (IDictionary<string, object>) session[CacheKey];
            // The dictionary is created on first use and stored in the session under "Cache", so
            // later calls in the same session share it.
            if (cache == null)
            {
                cache = new Dictionary<string, object>();
                session[CacheKey] = cache;
            }
            return cache;
        }

        #region Constants and Fields

        private const string CacheKey = "Cache";

        #endregion
    }
}

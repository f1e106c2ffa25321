/*
 * Lets controllers reach the session cache through calls such as this.GetCachedObject(...); each
 * method forwards its arguments to the static SessionCacheManager and ignores the controller
 * instance.
 */
using System;
using System.Web.Mvc;
using CymeVik.Business.Services;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Exceptions;
using CymeVik.Web.UI.Services;
using CymeVik.Business.Exceptions;

namespace CymeVik.Web.UI.Core.Mvc.Extensions {
  public static class ControllerExtensions {
    public static void ClearCache(this Controller controller) {
      SessionCacheManager.ClearCache();
    }

    /// <summary>
    /// The int and string overloads differ only in the id type passed on; serviceCallback is handed
    /// over without being called here, and SessionCacheManager decides when it runs.
    /// </summary>
    public static TResult GetCachedObject<TResult>(this Controller controller, SessionCacheKey sessionCacheKey, int dataId, Func<TResult> serviceCallback) {
      return SessionCacheManager.GetCachedObject(sessionCacheKey, dataId, serviceCallback);
    }

    public static TResult GetCachedObject<TResult>(this Controller controller, SessionCacheKey sessionCacheKey, string dataId, Func<TResult> serviceCallback) {
      return SessionCacheManager.GetCachedObject(sessionCacheKey, dataId, serviceCallback);
    }

    public static void RemoveCachedObject(this Controller controller, SessionCacheKey sessionCacheKey) {
      SessionCacheManager.RemoveCachedObject(sessionCacheKey);
    }
  }
}

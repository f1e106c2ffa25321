/*
 * Clears the session data cache when an authenticated user opens a page that asks for a reset.
 * After session state is acquired, it hooks the page's PreInit event. At PreInit it clears the
 * cache unless the request is a postback or carries SaveCache=true.
 */
using System;
using System.Web;
using System.Web.UI;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

namespace CymeVik.Web.UI.HttpModules
{
    public class CacheManagementModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
            context.PostAcquireRequestState += HttpContext_PostAcquireRequestState;
        }

        private void HttpContext_PostAcquireRequestState(object sender, EventArgs e)
        {
            var httpContext = HttpContext.Current;

            if (SecurityUtils.IsAuthenticated())
            {
                var basePage = httpContext.Handler as BasePage;

                if (basePage != null)
                {
                    // The handler instance is known only at this point in the pipeline, so the
                    // hook is attached per request and fires when the page starts its own
                    // lifecycle.
                    basePage.PreInit += BasePage_PreInit;
                }
            }
        }

        private void BasePage_PreInit(object sender, EventArgs e)
        {
            var httpContext = HttpContext.Current;
            var basePage = httpContext.Handler as BasePage;
            bool isPostBack = ((Page) httpContext.Handler).IsPostBack;
            // Only a first load of a BasePage with ResetCache set clears the cache, and a
            // SaveCache value of exactly "true" keeps it.
            if (basePage != null && basePage.ResetCache && ! isPostBack && httpContext.Request["SaveCache"] != "true")
            {
                ContextManager.Current.SessionManager.DataCache.Clear();
            }
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
        }

        #endregion
    }
}

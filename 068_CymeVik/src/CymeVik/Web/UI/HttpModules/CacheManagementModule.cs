/*
 * Clears the session's data cache when an authenticated user opens a page that asks for it. The
 * module hooks every request after session state is acquired. When the handler is a BasePage, it
 * attaches a PreInit handler that does the clearing.
 */
using System;
using System.Web;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

namespace CymeVik.Web.UI.HttpModules
{
    public class CacheManagementModule : IHttpModule
    {
        #region IHttpModule Members
        public void Init(HttpApplication context)
        {
            // After this event session state is available and the handler is known, but the page
            // has not run yet, so its PreInit can still be hooked.
            context.PostAcquireRequestState
                += HttpContext_PreRequestHandlerExecute;
        }
        #endregion

        #region Event Handling
        private void HttpContext_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            var context = HttpContext.Current;
            if (SecurityUtils.IsAuthenticated())
            {
                var page = context.Handler as BasePage;
                if (page != null)
                    page.PreInit += BasePage_PreInit;
            }
        }

        private void BasePage_PreInit(object sender, EventArgs e)
        {
            var context = HttpContext.Current;
            var page = context.Handler as BasePage;
            bool isPostBack = ((System.Web.UI.Page)context.Handler).IsPostBack;
            if (page != null && page.ResetCache && !isPostBack)
            {
                // A SaveCache request value of exactly "true" keeps the cache; the comparison is
                // case-sensitive.
                if(context.Request["SaveCache"] != "true")
                    ContextManager.Current.SessionManager.DataCache.Clear();
            }
        }
        #endregion

        #region IHttpModule Members
        public void Dispose() { }
        #endregion
    }
}

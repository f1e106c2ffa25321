/*
 * An HTTP module that records page visits in the session's PageHistory. Once the handler is known
 * for a request, it subscribes to PreInit, but only for authenticated users whose handler is a
 * BasePage. On a page's first load, that handler may clear the history and then add the request
 * URL, as the page's own flags decide.
 */
using System;
using System.Web;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

namespace CymeVik.Web.UI.HttpModules
{
    public class PageHistoryModule : IHttpModule
    {
        public void Dispose()
        {            
        }

        public void Init(HttpApplication context)
        {
            // At PreRequestHandlerExecute the handler is already chosen but the page has not
            // started its life cycle, so PreInit can still be hooked.
            context.PreRequestHandlerExecute += HttpContext_PreRequestHandlerExecute;
        }


        private void HttpContext_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            HttpContext context = HttpContext.Current;

            if (SecurityUtils.IsAuthenticated())
            {
                var page = context.Handler as BasePage;

                if (page != null)
                {
                    page.PreInit += basePage_PreInit;
                }
            }
        }

        private void basePage_PreInit(object sender, EventArgs e)
        {
            HttpContext context = HttpContext.Current;
            var page = context.Handler as BasePage;

            // Postbacks are skipped so that posting back to the same page does not record it
            // again.
            if (page != null && !page.IsPostBack)
            {
                PageHistory history = ContextManager.Current.SessionManager.PageHistory;

                // Clearing runs before the add, so a page with both flags set starts a new history
                // with itself as the only entry.
                if (page.ResetPageHistory)
                {
                    history.Clear();
                }

                // The path is matched as a substring of the stored full URL. If the top entry ends
                // in /Edit.aspx?Id=3 and the path is /Edit.aspx, a visit with Id=4 is not added.
                // An empty history gives "", which does not contain a non-empty path, so the URL
                // is added.
                if (page.AddToHistory && !history.CurrentPage.Contains(context.Request.Path))
                {
                    history.Add(context.Request.Url.ToString());
                }
            }
        }
    }
}

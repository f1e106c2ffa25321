/*
 * Records visited pages in the per-session page history for authenticated users. Before the
 * handler runs, it attaches to the page's PreInit event. On a non-postback load it clears the
 * history when the page asks for that. It then appends the full request URL if the page is meant
 * to be listed and is not already the current entry.
 */
using System;
using System.Web;
using System.Web.UI;
using NLog;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Core.Pages;

namespace CymeVik.Web.UI.HttpModules
{
    public class PageHistoryModule : IHttpModule
    {
        #region Implementation of IDisposable

        public void Dispose()
        {
        }

        #endregion

        #region Implementation of IHttpModule

        public void Init(HttpApplication context)
        {
            context.PreRequestHandlerExecute += HttpContext_PreRequestHandlerExecute;
        }

        private void HttpContext_PreRequestHandlerExecute(object sender, EventArgs e)
        {
            var m_context = HttpContext.Current;

            if (SecurityUtils.IsAuthenticated())
            {
                var basePage = m_context.Handler as BasePage;

                if (basePage != null)
                {
                    basePage.PreInit += basePage_PreInit;
                }
            }
        }

        private void basePage_PreInit(object sender, EventArgs e)
        {
            var httpContext = HttpContext.Current;
            var basePage = httpContext.Handler as BasePage;

            if (basePage != null && ! basePage.IsPostBack)
            {
                var history = ContextManager.Current.SessionManager.PageHistory;
                if (basePage.ResetPageHistory)
                {
                    // Clearing comes before adding, so a page that both resets and adds to the
                    // history becomes its only entry.
                    history.Clear();
                }

                // Containment of the request path in the current entry is tested, so loading the
                // same page again does not add it a second time in a row.
                if (basePage.AddToHistory && ! (history.CurrentPage.Contains(httpContext.Request.Path)))
                {
                    history.Add(httpContext.Request.Url.ToString());
                }
            }
        }

        #endregion
    }
}

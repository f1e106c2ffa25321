/*
 * Rewrites incoming requests to portal pages at the start of the pipeline. BeginRequest builds a
 * PortalPageRequestContext from the request paths, Host header and portalAction parameter. It
 * stores the context as current even when null, then asks it for a RewriteContext. If plain HTTP
 * is disallowed, the browser is first sent to the HTTPS form of the URL. Otherwise the rewrite is
 * applied in place with RewritePath, or sent as a redirect when the context's flag asks for one.
 */
using System;
using System.Web;
using System.Web.UI;
using NLog;
using CymeVik.Business.Config;
using CymeVik.Business.Portals;
using CymeVik.Common.Core;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Navigation.Pages;
using CymeVik.Web.UI.Security;
using CymeVik.Web.UI.Utils;
using UrlUtils = CymeVik.Common.Core.Utils.UrlUtils;

namespace CymeVik.Web.UI.HttpModules
{
    public class PortalUrlRewriter : IHttpModule
    {
        #region Implementation of IHttpModule

        public void Dispose()
        {
        }

        public void Init(HttpApplication context)
        {
            context.BeginRequest += ContextOnBeginRequest;
        }

        private void ContextOnBeginRequest(object sender, EventArgs eventArgs)
        {
            HttpApplication application = ((HttpApplication) sender);
            HttpRequest request = application.Request;

            // Portal API requests pass true for ignoreInvalidConfiguration, so they get a context
            // even when the configuration status is not ready or valid.
            PortalPageRequestContext context = 
                PortalPageRequestContext.Create(ApplicationContext.ConfigurationStatus,
                    request.PhysicalApplicationPath,
                    request.ApplicationPath,
                    request.FilePath,
                    request.Headers["Host"],
                    request.Params["portalAction"],
                    WebApiUtils.IsPortalApiRequest(request));

            // Stored before any rewrite, so later modules and pages in the same request can read
            // it through PortalPageRequestContext.Current.
            PortalPageRequestContext.Current = context;

            if (context != null)
            {
                RewriteContext rewriteContext = context.GetRewriteContext(request.QueryString.ToString());
                if (rewriteContext != null)
                {
                    var url = application.Request.Url;
                    // Only requests that would be rewritten are forced to HTTPS. The scheme
                    // comparison is exact against "http".
                    if (url.Scheme == "http" && ApplicationContext.CymeVikSettings.AllowHttp == false)
                    {
                        RedirectToHttps(url, application);
                    }
                    else
                    {
                        if (rewriteContext.Redirect)
                        {
                            application.Response.Redirect(rewriteContext.CreateUrl());
                        }
                        else
                        {
                            application.Context.RewritePath(rewriteContext.FilePath, rewriteContext.PathInfo, rewriteContext.QueryString);
                        }
                    }
                }
            }
        }

        private static void RedirectToHttps(Uri uri, HttpApplication app)
        {
            string port = "";
            if (uri.Port != 80)
            {
                port = ":" + uri.Port;
            }
            string uriStr = "https://" + uri.Host + port + uri.PathAndQuery;
            app.Response.Redirect(uriStr);
        }
        
        #endregion
    }

    public class RewriteContext
    {
        #region Properties.

        public bool Redirect { get; set; }

        public string FilePath { get; set; }

        public string PathInfo { get; set; }

        public string QueryString { get; set; }

        #endregion

        #region Constructors.

        public RewriteContext(string filePath, string pathInfo, string queryString, bool redirect = false)
        {
            FilePath = filePath;
            PathInfo = pathInfo;
            QueryString = queryString;
            Redirect = redirect;
        }
        #endregion

        /// <summary>
        /// Example: FilePath "~/app/x", no PathInfo and QueryString "a=1" give "~/app/x?a=1". A
        /// query that already starts with "?" is appended as it is.
        /// </summary>
        public string CreateUrl()
        {
            var url = FilePath;
            if (!string.IsNullOrEmpty(PathInfo))
            {
                url = UrlUtils.Combine(FilePath, PathInfo);
            }
            if (!string.IsNullOrEmpty(QueryString))
            {
                if (!QueryString.StartsWith("?"))
                {
                    url += "?";
                }
                url += QueryString;
            }
            return url;
        }
    }
}

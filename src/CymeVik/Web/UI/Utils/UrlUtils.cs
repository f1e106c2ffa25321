using System.Web;
using System.Web.UI;
using System;
using CymeVik.Common.Core.Applications;
using CymeVik.Web.UI.Core;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Navigation;

namespace CymeVik.Web.UI.Utils
{
    /// <summary>
    /// Helper class used for more complex manipulations of URLs, etc.
    /// </summary>
    public static class UrlUtils
    {
        /// <summary>
        /// The base url is the url that points to the root of the application.
        /// </summary>
        /// <value>The application base URL.</value>
        public static string ApplicationBaseUrl
        {
            // "~" resolves to the application's virtual root, for example "/" at site root or
            // "/app/" when nested.
            get { return VirtualPathUtility.ToAbsolute("~"); }
        }

        /// <summary>
        /// Determines whether the url contains the specified uri information
        /// This is used to compare the current request against the referrer information
        /// stored in the context.
        /// </summary>
        /// <param name="uri">The URI.</param>
        /// <param name="urlCreator">The url parameters to be compared.</param>
        /// <returns>
        /// 	<c>true</c> if [is the same] [the specified uri]; otherwise, <c>false</c>.
        /// </returns>
        public static bool AreTheSame(Uri uri, UrlCreator urlCreator)
        {
            // The comparison is a case-insensitive prefix match on the path only, so query strings
            // are ignored, and deeper paths under the creator's path also match.
            return uri.AbsolutePath.ToLower().StartsWith(urlCreator.CreateNoParameters().ToLower());
        }

        /// <summary>
        /// Combines the URL with path in a Url protocol specific way.  It handles the presence/absence of /.
        /// </summary>
        /// <param name="url">The URL.</param>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public static string Combine(string url, string path)
        {
            // Exactly one slash separates the parts, for example ("a/", "/b") gives "a/b" and
            // ("a", "b") gives "a/b".
            if (url.EndsWith("/") && path.StartsWith("/"))
            {
                return url + path.Substring(1);
            }
            if (!url.EndsWith("/") && !path.StartsWith("/"))
            {
                return url + "/" + path;
            }

            return url + path;
        }

        /// <summary>
        /// Creates the application path URL.  Handles nexted applications and automatically loads
        /// the web.config file.
        /// </summary>
        /// <param name="relativeUrl">The relative URL.</param>
        /// <returns></returns>
        public static string CreateApplicationPathUrl(string relativeUrl)
        {
            return CreateApplicationPathUrl(relativeUrl, null, false);
        }

        /// <summary>
        /// Creates the application path URL.  Handles nexted applications and automatically loads
        /// the web.config file with the supplied collection of parameters.
        /// </summary>
        /// <param name="relativeUrl">The relative URL.</param>
        /// <param name="collection">The collection.</param>
        /// <returns></returns>
        public static string CreateApplicationPathUrl(string relativeUrl, ParameterCollection collection)
        {
            return CreateApplicationPathUrl(relativeUrl, collection, false);
        }

        /// <summary>
        /// Creates the application path URL.  Handles nexted applications and automatically loads
        /// the web.config file with the supplied collection of parameters.  
        /// </summary>
        /// <param name="relativeUrl">The relative URL.</param>
        /// <param name="collection">The collection.</param>
        /// <param name="makeExternal">if set to <c>true</c> the path.</param>
        /// <returns></returns>
        public static string CreateApplicationPathUrl(string relativeUrl, ParameterCollection collection, bool makeExternal)
        {
            if (makeExternal)
            {
                return CreateExternalUrl(relativeUrl, collection);
            }
            return CreateAbsoluteUrl(relativeUrl, collection);
        }

        /// <summary>
        /// Creates the an external URL with the host information in it.
        /// </summary>
        /// <param name="relativeUrl">The relative URL.</param>
        /// <returns></returns>
        public static string CreateExternalUrl(string relativeUrl)
        {
            return CreateExternalUrl(relativeUrl, null);
        }
        
        /// <summary>
        /// Creates the external URL with the host information.
        /// </summary>
        /// <param name="relativeUrl">The relative URL.</param>
        /// <param name="collection">The collection.</param>
        /// <returns></returns>
        public static string CreateExternalUrl(string relativeUrl, ParameterCollection collection)
        {
            string hostUrl = CreateHostUrl();
            string absoluteUrl = CreateAbsoluteUrl(relativeUrl, collection);

            return hostUrl + absoluteUrl;
        }

        /// <summary>
        /// The host URL is the protocol, domain name/ip address and port used to connect to this application from this client.
        /// </summary>
        /// <returns></returns>
        public static string CreateHostUrl()
        {
            HttpRequest httpRequest = HttpContext.Current.Request;
            string protocol = httpRequest.IsSecureConnection ? "https" : "http";
            // Default ports are omitted. Any other port is kept, for example ":8080". The port
            // check does not depend on the protocol.
            string port = httpRequest.Url.Port == 80 || httpRequest.Url.Port == 443
                              ? string.Empty
                              : ":" + httpRequest.Url.Port;

            // The result has no trailing slash, so appending an absolute path that starts with "/"
            // yields a well-formed URL.
            string hostUrl = string.Format("{0}://{1}{2}", protocol, httpRequest.Url.Host, port);
            
            return hostUrl;
        }

        /// <summary>
        /// Gets the path to the CSS file based on simplified syntax.
        /// </summary>
        /// <param name="relativePath">The relative path.</param>
        /// <returns></returns>
        public static string GetCssPath(string relativePath)
        {
            return "~/_content/css/" + relativePath;
        }

        /// <summary>
        /// Gets the path to a specific image.
        /// </summary>
        /// <param name="relativePath">The relative path.</param>
        /// <returns></returns>
        public static string GetImagePath(string relativePath)
        {
            return "~/_content/images/" + relativePath;
        }

        /// <summary>
        /// Gets the path to a specific JavaScript location.
        /// </summary>
        /// <param name="relativePath">The relative path.</param>
        /// <returns></returns>
        public static string GetJavaScriptPath(string relativePath)
        {
            return "~/_content/js/" + relativePath;
        }

        /// <summary>
        /// Gets the resolved CSS path to the CSS file based on simplified syntax.
        /// </summary>
        /// <param name="relativePath">The relative path.</param>
        /// <returns></returns>
        public static string GetResolvedCssPath(string relativePath)
        {
            return VirtualPathUtility.ToAbsolute(GetCssPath(relativePath));
        }

        /// <summary>
        /// Gets the resolved path to a specific image.
        /// </summary>
        /// <param name="relativePath">The relative path.</param>
        /// <returns></returns>
        public static string GetResolvedImagePath(string relativePath)
        {
            return VirtualPathUtility.ToAbsolute(GetImagePath(relativePath));
        }

        /// <summary>
        /// Gets the resolved path to a specific JavaScript location.
        /// </summary>
        /// <param name="relativePath">The relative path.</param>
        /// <returns></returns>
        public static string GetResolvedJavaScriptPath(string relativePath)
        {
            return VirtualPathUtility.ToAbsolute(GetJavaScriptPath(relativePath));
        }

        /// <summary>
        /// Creates the absolute URL.  This will be the route on the web server.
        /// </summary>
        /// <param name="relativeUrl">The relative URL.</param>
        /// <param name="collection">The collection of parameters.</param>
        /// <returns></returns>
        private static string CreateAbsoluteUrl(string relativeUrl, ParameterCollection collection)
        {
            // Soupify the url so that application base url determines the entire route.
            string bsRelativeUrl = relativeUrl;
            // Plain relative or root-relative input is rebased onto the application root, for
            // example "Pages/X.aspx" becomes "~/Pages/X.aspx".
            if (!bsRelativeUrl.StartsWith("~"))
            {
                if (!bsRelativeUrl.StartsWith("/"))
                {
                    bsRelativeUrl = "/" + bsRelativeUrl;
                }
                bsRelativeUrl = "~" + bsRelativeUrl;
            }
            
            string url = VirtualPathUtility.ToAbsolute(bsRelativeUrl);

            // The "?" is added only when there are parameters, so an empty collection yields a
            // bare path.
            if (collection != null && collection.Count > 0)
            {
                url = url + "?" + collection.ToParameter();
            }

            return url;
        }
    }
}

/*
 * Builds query strings, application-relative paths and absolute URLs for a System.Web application.
 * When asked to, the query-string builders encrypt each value whose name has a salt in
 * EncryptedValueWhiteList. The path helpers expand "~" or a relative path against the application
 * virtual path and join the pieces through Combine. The host helpers build scheme, host and any
 * non-default port from the current request, a Uri or a host string. HostnameForTesting is static
 * state shared by all callers: once it is registered, CreateAbsoluteUrl uses it in place of
 * VirtualPathUtility.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using CymeVik.Common.Core.Enums;
using CymeVik.Common.Core.Encryption;

namespace CymeVik.Common.Core.Utils
{
    public static class UrlUtils
    {
        private static string HostnameForTesting;

        public static string CreateQueryString(IEnumerable<NameValue> parameters, bool encryptParameters)
        {
            var queryStringBuilder = new StringBuilder();

            // Names and values are written without URL encoding. Convert.ToString turns a null
            // value into an empty string, giving "name=". Parameters a=1 and b=2 give "a=1&b=2".
            foreach (var parameter in parameters)
            {
                string salt = EncryptedValueWhiteList.GetSalt(parameter.Name);
                string paramValue = Convert.ToString(parameter.Value);

                if (!string.IsNullOrEmpty(salt) && encryptParameters)
                {
                    paramValue = EncryptionUtils.EncryptModelParameter(salt, paramValue, null);
                }

                if (queryStringBuilder.Length > 0) queryStringBuilder.Append("&");
                queryStringBuilder.AppendFormat("{0}={1}", parameter.Name, paramValue);
            }

            return queryStringBuilder.ToString();
        }
        
        public static string CreateQueryString(IDictionary<string, string> parameters, bool encryptParameters, string seedSuffix = null)
        {
            var queryStringBuilder = new StringBuilder();

            // Keys come in the dictionary's enumeration order, and seedSuffix is passed on to the
            // encryption.
            foreach (string key in parameters.Keys)
            {
                string salt = EncryptedValueWhiteList.GetSalt(key);
                string paramValue = parameters[key];

                if (!string.IsNullOrEmpty(salt) && encryptParameters)
                {
                    paramValue = EncryptionUtils.EncryptModelParameter(salt, paramValue, seedSuffix);
                }

                if (queryStringBuilder.Length > 0) queryStringBuilder.Append("&");
                if (string.IsNullOrEmpty(paramValue))
                {
                    // E.g. page=1&sort=3.desc&pageSize=20, not page=1&sort=3.desc&pageSize=20=
                    queryStringBuilder.Append(key);
                }
                else
                {
                    queryStringBuilder.AppendFormat("{0}={1}", key, paramValue);
                }
            }

            return queryStringBuilder.ToString();
        }

        /// <summary>
        /// This function will convert a URL that may be relative to become absolute and include the applicationVirtualPath.
        /// </summary>
        public static string ToAbsolute(string url)
        {
            if (url.StartsWith("/"))
                return url;

            return ToAbsolute(System.Web.Hosting.HostingEnvironment.ApplicationVirtualPath, url);
        }

        /// <summary>
        /// This function will convert a URL that may be relative to become absolute and include the applicationVirtualPath.
        /// </summary>
        public static string ToAbsolute(string applicationPath, string relativeUrl)
        {
            if (relativeUrl.StartsWith("/"))
            {
                return relativeUrl;
            }

            var url = relativeUrl;

            // With applicationPath "app" and relativeUrl "~/a/b" the result is "/app/a/b". A "~"
            // with no slash after it is not stripped, so "~x" gives "/app/~x".
            applicationPath = applicationPath.StartsWith("/") ? applicationPath : "/" + applicationPath;

            if (url.StartsWith("~/"))
            {
                url = url.Substring("~/".Length);
            }
            url = Combine(applicationPath, url);

            return url;
        }

        public static string Combine(params string[] urlParts)
        {
            if (urlParts == null)
            {
                return "";
            }

            // Parts are joined with one slash. A slash is added between parts unless the text so
            // far already ends with one, and one leading slash of each later part is dropped. Null
            // parts are skipped and a trailing slash on the last part is kept, so ("/app/", "/x",
            // "y/") gives "/app/x/y/". An empty part after existing text adds only a slash.
            var sb = new StringBuilder();

            foreach (var urlPart in urlParts)
            {
                if (urlPart != null)
                {
                    //separate pieces with a single / each time but be mindful of servers that won't serve unless the URL has the / at the end
                    if (sb.Length > 0 && sb[sb.Length - 1] != '/')
                    {
                        sb.Append('/');
                    }

                    //Do not include leading '/' - it would result in a '//' if this is not the first part.
                    if (sb.Length > 0 && urlPart.StartsWith("/"))
                    {
                        sb.Append(urlPart.Substring ("/".Length));
                    }
                    else
                    {
                        sb.Append(urlPart);
                    }
                }
            }
            return sb.ToString();
        }

        [Obsolete]
        public static string CreateApplicationPathUrl(string relativeUrl)
        {
            return CreateApplicationPathUrl(relativeUrl, null, false);
        }
        

        [Obsolete]
        public static string CreateApplicationPathUrl(string relativeUrl, ParameterCollection collection, bool makeExternal)
        {
            return makeExternal ? CreateExternalUrl(relativeUrl, collection) : CreateAbsoluteUrl(relativeUrl, collection);
        }

        public static string CreateExternalUrl(System.Uri referenceUri, string url, string applicationPath = "")
        {
            var port = ":" + referenceUri.Port.ToString();
            //strip port if appropriate
            if (referenceUri.Scheme == "http" && port == ":80" ||
                    referenceUri.Scheme == "https" && port == ":443")
            {
                port = "";
            }
            var relativeUrl = UrlUtils.ToAbsolute(applicationPath, url);
            var rawUrl = Combine(applicationPath, url);
            // Uri.Host carries no port, so the port is added only once, here.
            return String.Format("{0}://{1}{2}{3}", referenceUri.Scheme, referenceUri.Host, port, relativeUrl);
        }

        public static string CreateExternalUrl(string relativeUrl)
        {
            return CreateExternalUrl(relativeUrl, null);
        }

        public static string CreateExternalUrl(string relativeUrl, ParameterCollection collection)
        {
            // Needs a current HttpContext. The host part comes from the request, and the path,
            // with any query parameters, comes from CreateAbsoluteUrl.
            string externalUrl = CreateHostUrl();
            string relativeAbsoluteUrl = CreateAbsoluteUrl(relativeUrl, collection);
            
            return externalUrl + relativeAbsoluteUrl;
        }

        [Obsolete]
        private static string CreateHostUrl()
        {
            var httpContext = System.Web.HttpContext.Current;
            HttpRequest request = httpContext.Request;
            
            
            string scheme = request.IsSecureConnection ? "https" : "http";
            var uri = request.Url;
            var portIfSpecial = uri.Port == 80 || uri.Port == 443 ? "" : ":" + uri.Port;
            var hostUrl = string.Format("{0}://{1}{2}", scheme, uri.Host, portIfSpecial);
            return hostUrl;
        }

        public static string CreateHostUrl(UrlScheme scheme, string hostName)
        {
            int? port = null;
            // A null host name yields the placeholder host "HostNameUnknown" with no port.
            if (hostName == null) return string.Format("{0}://{1}", scheme.ToString().ToLower(), "HostNameUnknown");

            if (hostName.Contains(":"))
            {
                var parts = hostName.Split(':');
                hostName = parts[0];
                port = TypeConvert.ChangeType<int>(parts[1]);
            }

            if ((scheme == UrlScheme.Http && port == 80) || (scheme == UrlScheme.Https && port == 443))
            {
                port = null;
            }

            var lowercaseScheme = scheme.ToString().ToLower();
            return port == null
                       ? string.Format("{0}://{1}", lowercaseScheme, hostName)
                       : string.Format("{0}://{1}:{2}", lowercaseScheme, hostName, port);
        }

        [Obsolete]
        public static string CreateHostIpAddressUrl()
        {
            var httpContext = System.Web.HttpContext.Current;
            HttpRequest request = httpContext.Request;

            string scheme = request.IsSecureConnection ? "https" : "http";
            var portIfSpecial = request.Url.Port == 80 || request.Url.Port == 443 ? "" : ":" + request.Url.Port;
            var serverIpAddress = HttpContext.Current.Request.ServerVariables["LOCAL_ADDR"];
            if (serverIpAddress == "::1")
            {
                serverIpAddress = "127.0.0.1";
            }
            var hostUrl = string.Format("{0}://{1}{2}", scheme, serverIpAddress, portIfSpecial);
            return hostUrl;
        }

        /// <summary>
        /// This function will convert a path that may be relative to become absolute and include the applicationVirtualPath.
        /// </summary>
        public static string ExpandApplicationPath(string url)
        {
            if (!url.StartsWith("~"))
            {
                return url;
            }
            // With virtual path "/app", "~/a" becomes "/app/a", because Combine drops the leading
            // slash of the second part.
            return Combine(System.Web.Hosting.HostingEnvironment.ApplicationVirtualPath, url.Substring(1));
        }

        public static string GetImagePath(string relativePath)
        {
            // The result still starts with "~/", which ExpandApplicationPath or CreateAbsoluteUrl
            // can expand.
            return "~/_content/images/" + relativePath;
        }

        public static string GetJavaScriptPath(string relativePath)
        {
            return "~/_content/js/" + relativePath;
        }

        private static string CreateAbsoluteUrl(string relativeUrl, ParameterCollection collection)
        {
            string url = relativeUrl;
            // A path that does not start with "~" is made app-relative first, so "a/b" and "/a/b"
            // both become "~/a/b" before expansion.
            if (!url.StartsWith("~"))
            {
                if (!url.StartsWith("/"))
                    url = "/" + url;

                url = "~" + url;
            }
            // When a test hostname is registered, every "~" in the url is replaced by it, not only
            // the leading one.
            url = string.IsNullOrEmpty(HostnameForTesting) ? VirtualPathUtility.ToAbsolute(url) : url.Replace("~", HostnameForTesting);
            if (collection != null && collection.Count > 0)
                url = url + "?" + collection.ToParameter();
            return url;
        }

        internal static void RegisterHostnameForTesting(string hostName)
        {
            // The value is static, so it affects every later CreateAbsoluteUrl call until it is
            // replaced. A null or empty name brings back VirtualPathUtility.
            HostnameForTesting = hostName;
        }
    }
}

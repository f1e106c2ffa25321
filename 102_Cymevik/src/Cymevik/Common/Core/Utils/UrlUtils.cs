/*
 * Builds URL strings for a web application: query strings whose whitelisted parameters are
 * encrypted with a per-name salt, paths resolved against the hosting virtual path, and absolute
 * URLs with scheme, host and optional port. ToAbsolute and ExpandApplicationPath join their pieces
 * through Combine, so slash handling lives in one place. The host and IP-address builders read
 * HttpContext.Current, so they need a live request. A static test hostname, once registered,
 * replaces VirtualPathUtility resolution in CreateAbsoluteUrl for the whole process.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.Hosting;
using CymeVik.Common.Core.Encryption;

namespace CymeVik.Common.Core.Utils
{
    public static class UrlUtils
    {
        /// <summary>
        /// Joins pairs as "a=1&amp;b=2"; an empty sequence yields an empty string, and a null value
        /// becomes "" through Convert.ToString, giving "name=".
        /// </summary>
        public static string CreateQueryString(IEnumerable<NameValue> parameters, bool encryptParameters)
        {
            StringBuilder builder = new StringBuilder();
            foreach (var parameter in parameters)
            {
                // A non-empty salt marks the name as whitelisted for encryption, but encryption
                // only happens when the caller also asks for it.
                string salt = EncryptedValueWhiteList.GetSalt(parameter.Name);
                var value = Convert.ToString(parameter.Value);
                // Yes! This is hacky. If a value is in the HasSalt dictionary, we want to encrypt it.
                if (!string.IsNullOrEmpty(salt) && encryptParameters)
                {
                    value = EncryptionUtils.EncryptModelParameter(salt, value);
                }

                // If we have already appended something to the text,
                // it must be a parameter-value pair.
                if (builder.Length > 0)
                {
                    builder.Append("&");
                }

                builder.AppendFormat("{0}={1}", parameter.Name, value);
            }

            return builder.ToString();
        }

        /// <summary>
        /// Differs from the NameValue overload in two ways: seedSuffix is passed on to encryption,
        /// and an empty value emits the bare key, so {"a":"1","flag":""} gives "a=1&amp;flag". Pair
        /// order follows the dictionary's key enumeration.
        /// </summary>
        public static string CreateQueryString(IDictionary<string, string> parameters, bool encryptParameters, string seedSuffix = null)
        {
            StringBuilder builder = new StringBuilder();
            foreach(string key in parameters.Keys)
            {
                string salt = EncryptedValueWhiteList.GetSalt(key);
                var value = parameters[key];
                // Yes! This is hacky. If a value is in the HasSalt dictionary, we want to encrypt it.
                if (!string.IsNullOrEmpty(salt) && encryptParameters)
                {
                    value = EncryptionUtils.EncryptModelParameter(salt, value, seedSuffix);
                }

                // If we have already appended something to the text,
                // it must be a parameter-value pair.
                if (builder.Length > 0)
                {
                    builder.Append("&");
                }

                if(string.IsNullOrEmpty(value))
                {
                    builder.Append(key);
                }
                else
                {
                builder.AppendFormat("{0}={1}", key, value);
            }

            }

            return builder.ToString();
        }

        /// <summary>
        /// Rooted URLs come back unchanged; anything else is resolved against the running
        /// application's virtual path.
        /// </summary>
        public static string ToAbsolute(string url)
        {
            if(url.StartsWith("/"))
            {
                return url;
            }
            return ToAbsolute(HostingEnvironment.ApplicationVirtualPath, url);
        }

        /// <summary>
        /// Example: applicationPath "app" and relativeUrl "~/home" give "/app" and "home", which
        /// Combine joins to "/app/home". Only a "~/" prefix is stripped, so "~x" becomes "/app/~x".
        /// </summary>
        public static string ToAbsolute(string applicationPath, string relativeUrl)
        {
            if (relativeUrl.StartsWith("/"))
            {
                return relativeUrl;
            }

            var url = relativeUrl;

            applicationPath = applicationPath.StartsWith("/")? applicationPath : "/" + applicationPath;

            if (url.StartsWith("~/"))
            {
                url = url.Substring("~/".Length);
            }
            url = Combine(applicationPath, url);
            
            return url;
        }

        /// <summary>
        /// Puts exactly one slash between parts: it adds '/' when the text so far doesn't end with
        /// one, and drops one leading '/' from later parts. Combine("/app/", "/x") gives "/app/x".
        /// Null parts are skipped, the first part is kept verbatim, and a trailing empty part
        /// leaves a trailing slash.
        /// </summary>
        public static string Combine(params string[] urlParts)
        {
            if(urlParts == null)
            {
                return "";
            }
            var url = new StringBuilder();
            foreach(string part in urlParts)
            {
                if (part == null)
                {
                    continue;
                }
                if (url.Length > 0 && url[url.Length-1] != '/')
                {
                    url.Append('/');
                }
                if (url.Length > 0 && part.StartsWith("/"))
                {
                    url.Append(part.Substring("/".Length));
                }
                else
                {
                    url.Append(part);
                }
            }
            
            return url.ToString();
        }

        [Obsolete]
        public static string CreateApplicationPathUrl(string relativeUrl)
        {
            return CreateApplicationPathUrl(relativeUrl, null, false);
        }

        [Obsolete]
        public static string CreateApplicationPathUrl(string relativeUrl, ParameterCollection collection, bool makeExternal)
        {
            // Both branches append the collection as a query string; makeExternal only decides
            // whether the current request's host is prefixed.
            return makeExternal? CreateExternalUrl(relativeUrl, collection) : CreateAbsoluteUrl(relativeUrl, collection);
        }

        public static string CreateExternalUrl(Uri referenceUri, string url, string applicationPath = "")
        {

            var port = ":" + referenceUri.Port;
            if (referenceUri.Scheme == Uri.UriSchemeHttp && port == ":80" ||
                referenceUri.Scheme == Uri.UriSchemeHttps && port == ":443")
            {
                port = "";
            }
            string absolute = ToAbsolute(applicationPath, url);
            return string.Format("{0}://{1}{2}{3}", referenceUri.Scheme, referenceUri.Host, port, absolute);
        }

        public static string CreateExternalUrl(string relativeUrl, ParameterCollection collection)
        {
            var hostUrl = CreateHostUrl();
            var appUrl = CreateAbsoluteUrl(relativeUrl, collection);
            return hostUrl + appUrl;
        }

        [Obsolete]
        private static string CreateHostUrl()
        {
            var request = HttpContext.Current.Request;
            var protocol = request.IsSecureConnection ? "https" : "http";
            var referenceUri = request.Url;

            var host = referenceUri.Host;
            var port = referenceUri.Port == 80 || referenceUri.Port == 443 ? "" : ":" + referenceUri.Port;

            return protocol + "://" + host + port;
        }

        public static string CreateHostUrl(Enums.UrlScheme scheme, string hostName)
        {
            int? valuePort = null;
            string protocol = scheme.ToString().ToLower();
            if (hostName == null)
            {
                return protocol + "://" + "HostNameUnknown";
            }

            if (hostName.Contains(":"))
            {
                string[] hostArray = hostName.Split(':');
                hostName = hostArray[0];
                valuePort = TypeConvert.ChangeType<int>(hostArray[1]);
            }

            // The port is dropped only when it matches the scheme's default; a host with no port
            // leaves valuePort null and also yields no port.
            if ((scheme == Enums.UrlScheme.Http && valuePort == 80) || (scheme == Enums.UrlScheme.Https && valuePort == 443))
            {
                valuePort = null;
            }

            if (valuePort.HasValue)
            {
                return $"{protocol}://{hostName}:{valuePort}";
            }
            else
            {
                return protocol + "://" + hostName;
            }
        }

        [Obsolete]
        public static string CreateHostIpAddressUrl()
        {
            var request = HttpContext.Current.Request;
            var protocol = request.IsSecureConnection ? "https" : "http";

            var port = request.Url.Port == 80 || request.Url.Port == 443 ? "" : ":" + request.Url.Port;

            // LOCAL_ADDR is the server's own address for this connection; the IPv6 loopback is
            // mapped to its IPv4 form. Port handling matches CreateHostUrl.
            var host = HttpContext.Current.Request.ServerVariables["LOCAL_ADDR"];
            if (host == "::1") host = "127.0.0.1";

            return protocol + "://" + host + port;
        }

        /// <summary>
        /// Only "~"-prefixed URLs are expanded. With virtual path "/app", "~/x" passes "/x" to
        /// Combine, which strips its slash and gives "/app/x".
        /// </summary>
        public static string ExpandApplicationPath(string url)
        {
            if (!url.StartsWith("~"))
            {
                return url;
            }
            return Combine(HostingEnvironment.ApplicationVirtualPath, url.Substring(1));
        }

        /// <summary>
        /// Returns an application-relative "~" path that still needs ToAbsolute or
        /// ExpandApplicationPath before use in a browser.
        /// </summary>
        public static string GetImagePath(string relativePath)
        {
            return "~/_content/images/" + relativePath;
        }

        public static string GetJavaScriptPath(string relativePath)
        {
            return "~/_content/js/" + relativePath;
        }

        /// <summary>
        /// Normalizes the input to "~/…" form first: "page" and "/page" both become "~/page" before
        /// resolution.
        /// </summary>
        private static string CreateAbsoluteUrl(string relativeUrl, ParameterCollection collection)
        {
            var url = relativeUrl;
            if (!url.StartsWith("~"))
            {
                if (!url.StartsWith("/"))
                {
                    url = "/" + url;
                }
                url = "~" + url;
            }

            // In test mode, every "~" in the URL is replaced with the registered hostname, not
            // just the leading one.
            url = string.IsNullOrEmpty(HostnameForTesting) ? VirtualPathUtility.ToAbsolute(url) : url.Replace("~", HostnameForTesting);

            // The query string is appended only for a non-empty collection, so no bare "?" is
            // produced.
            if (collection != null && collection.Count > 0)
            {
                url = url + "?" + collection.ToParameter();
            }
            return url;
        }

        /// <summary>
        /// Sets the static hostname that CreateAbsoluteUrl checks; passing null or empty restores
        /// VirtualPathUtility resolution.
        /// </summary>
        internal static void RegisterHostnameForTesting(string hostName)
        {
            HostnameForTesting = hostName;
        }

        /// <summary>
        /// Shared by every caller in the process; null means test mode is off.
        /// </summary>
        private static string HostnameForTesting;
    }
}

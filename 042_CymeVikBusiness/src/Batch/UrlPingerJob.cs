/*
 * Batch job that checks whether a URL can be reached from the server, and returns a
 * ProcessingError naming the URL when it cannot. A URL passes only if it matches the regex, parses
 * as an absolute http or https URI, and answers a HEAD request with 200 within five seconds. The
 * scheduler can replace Url after construction.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using CymeVik.Business.Batch;
using CymeVik.Business.Config;

namespace CymeVik.Business.Batch
{
    public class UrlPingerJob : BatchJob
    {
        #region Members and Constants

        /// <summary>
        /// Needs http or https followed by ://, and must end on a letter, digit or one of + &amp; @
        /// # / % = ~ _ |. The pattern is not anchored, so it can match part of a longer string.
        /// </summary>
        private const string WebAddressValidationRegex = @"http[s]?://[-a-zA-Z0-9+&@#/%?=~_|!:,.;]*[a-zA-Z0-9+&@#/%=~_|]";

        #endregion

        #region Properties

        public string Url { get; set; }
        
        #endregion

        #region Constructors

        public UrlPingerJob(JobType jobType, TimeSpan interval, string url) : base(jobType, interval)
        {
            Url = url;
            // With AllowHttp set, https is rewritten to http. This only happens here, so a Url
            // assigned later keeps its scheme.
            if (ApplicationContext.CymeVikSettings.AllowHttp) Url = Url.Replace("https://", "http://");
        }

        #endregion

        #region Method Overrides

        protected override ProcessingError Process()
        {
            return IsValidUrl(Url) 
                       ? null : 
                         new ProcessingError("URL is not accessible from the server: " + Url);
        }

        #endregion

        #region Methods

        private static bool IsValidUrl(string url)
        {
            if (!IsValidUrlSyntax(url))
                return false;

            var webRequest = (HttpWebRequest)WebRequest.Create(url);
            webRequest.Timeout = 5000; // 5 Seconds max timeout.
            webRequest.KeepAlive = false; // Not required to keep alive, possibly slow request.
            webRequest.Method = "HEAD"; //Prevent us from downloading the whole page only for verification..
            try
            {
                using (var response = (HttpWebResponse)webRequest.GetResponse())
                {
                    // Only 200 counts as reachable. Other statuses, timeouts and connection
                    // failures either fall through or throw into the empty catch, and all of them
                    // end in false.
                    if (response.StatusCode == HttpStatusCode.OK) return true;
                }
            }
            catch (Exception)
            {
                
            }
            
            return false;
        }

        private static bool IsValidUrlSyntax(string url)
        {
            if (String.IsNullOrEmpty(url)) return false;
            Uri uri;
            return Regex.IsMatch(url, WebAddressValidationRegex)
                && Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        #endregion
    }
}

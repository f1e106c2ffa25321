/*
 * Checks whether a configured URL answers from this server and turns a failure into the job's
 * error. The URL is first checked for syntax: it must match the regex, parse as an absolute Uri,
 * and use the http or https scheme. It is then probed with a HEAD request. Only a 200 OK response
 * counts as reachable. Errors are logged at most once per job instance, but the ProcessingError is
 * returned on every failing run.
 */
using System;
using System.Net;
using System.Text.RegularExpressions;
using CymeVik.Business.Config;
using static CymeVik.Common.Core.Loggers;

namespace CymeVik.Business.Batch.Jobs
{
    public class UrlPingerJob : BatchJob
    {
        #region Fields

        /// <summary>
        /// Set after the first logged error and never reset, so a URL that keeps failing logs only
        /// once for the life of this instance.
        /// </summary>
        private bool _errorLogged;

        private const string WebAddressValidationRegex = "http[s]?://[-a-zA-Z0-9+&@#/%?=~_|!:,.;]*[a-zA-Z0-9+&@#/%=~_|]"; 

        #endregion Fields

        #region Properties

        public string Url { get; set; }

        #endregion Properties


        #region Constructors

        public UrlPingerJob(JobType jobType, TimeSpan interval, string url) : base(jobType, interval)
        {
            Url = url;
            if (ApplicationContext.CymeVikSettings.AllowHttp)
            {
                Url = Url.Replace("https://", "http://");
            }
        }

        #endregion Constructors

        #region Methods

        protected override ProcessingError Process()
        {
            if (!IsValidUrl(Url))
            {
                return new ProcessingError($"URL is not accessible from the server: {Url}");
            }

            return null;
        }


        private bool IsValidUrl(string url)
        {
            if (!IsValidUrlSyntax(url))
            {
                return false;
            }

            // A five-second timeout with keep-alive off makes the probe a single short connection.
            // HEAD fetches headers only.
            var request = (HttpWebRequest) WebRequest.Create(url);
            request.Timeout = 5000;
            request.KeepAlive = false;
            request.Method = "HEAD";

            try
            {
                var response = (HttpWebResponse) request.GetResponse();

                // HttpWebRequest throws for error statuses, which are handled by the catch below.
                // A success status other than 200, such as 204, skips this check and reaches the
                // log call after the try block.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                LogError(url, e);
                return false;
            }

            LogError(url);
            return false;
        }

        private void LogError(string url, Exception exception = null)
        {
            if (!_errorLogged)
            {
                _errorLogged = true;

                if (exception == null)
                {
                    Error.Error("UrlPinger: Invalid url {0} for Job Type {1}", url, JobType);
                    return;
                }
                Error.Error(exception, "UrlPinger: Exception validating url {0} for Job Type {1}", url, JobType);
            }
        }

        private static bool IsValidUrlSyntax(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }

            Uri uri;
            return Regex.IsMatch(url, WebAddressValidationRegex)
                && Uri.TryCreate(url, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }

        #endregion Methods
    }
}

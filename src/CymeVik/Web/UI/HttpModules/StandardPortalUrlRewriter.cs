using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using NLog;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Http;
using CymeVik.Web.UI.Core;

namespace CymeVik.Web.UI.HttpModules
{
    public class StandardPortalUrlRewriter : IHttpModule
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        public void Init(HttpApplication context)
        {
            context.BeginRequest += ContextOnBeginRequest;
        }

        private static void ContextOnBeginRequest(object sender, EventArgs eventArgs)
        {
            HttpApplication app = (HttpApplication) sender;
            HttpRequest request = app.Request;
            
            string filePath = request.FilePath;

            // Paths containing @http or @ng: get an empty response and are never mapped or served.
            if (IsFireFoxSourceMapFileWithInvalidUrl(filePath, app))
                return;

            // Removes parenthesized segments containing a colon, so /ui/(x:y)/a.js becomes
            // /ui//a.js before mapping and matching.
            filePath = Regex.Replace(filePath, "\\(.*?:.*?\\)", "");
            string serverFilePath = GetServerFilePath(request, filePath);

            // ui is tried first; legacy2 is only checked when ui served nothing.
            if (!HandleStaticFiles("ui", "\\apps\\ui\\", request.ApplicationPath, filePath, serverFilePath, app))
                HandleStaticFiles("legacy2", "\\apps\\ui\\", request.ApplicationPath, filePath, serverFilePath, app);
            
        }

        /// <summary>
        /// When MapPath throws, the failure is logged and an empty path is returned, so File.Exists
        /// later fails and the request passes through.
        /// </summary>
        private static string GetServerFilePath(HttpRequest request, string filePath)
        {
            try
            {
                return request.MapPath(filePath);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Exception trying to map file path {0}", filePath);
            }

            return "";
        }

        private static bool HandleStaticFiles(string suffix, string replacement, string applicationPath, string filePath,
            string serverFilePath, HttpApplication app)
        {
            //Example: http://localhost/legacy2/Scripts/Javascript/MoRef.js
            if (UrlMatches(suffix, applicationPath, filePath))
            {
                Logger.Info("Found url match for suffix: " + suffix + ". FilePath: " + filePath);

                //Example: c:\cymevik\apps\app3\production\apps\legacy2\Scripts\Javascript\MoRef.js becomes
                //c:\cymevik\apps\app3\production\apps\ui\Scripts\Javascript\MoRef.js
                serverFilePath = serverFilePath.Replace("\\" + suffix.Replace("/", "\\") + "\\",
                    replacement);

                if (File.Exists(serverFilePath))
                {
                    Logger.Info("Found static file for url with suffix: " + suffix + " - " + serverFilePath);

                    //Static files support etags and client caching
                    string etag = CreateEtag(new FileInfo(serverFilePath).LastWriteTime);

                    HttpResponse response = app.Context.Response;
                    response.ContentType = HttpUtils.GetMediaType(filePath);

                    // A missing or different ETag gets the full file; a match gets 304 Not
                    // Modified.
                    if (IsEtagExpired(app.Context.Request, etag))
                    {
                        response.Headers.Add("ETag", etag);
                        response.Headers.Add("Cache-Control", "public");
                        // Cache-Control is added twice, public and a max-age: source maps ending
                        // in js.map get 31536000 seconds and other files 300.
                        response.Headers.Add("Cache-Control", filePath.EndsWith("js.map") ? "max-age=31536000" : "max-age=300");
                        response.WriteFile(serverFilePath);
                        response.End();
                        return true;
                    }

                    response.StatusCode = 304;
                    response.StatusDescription = "Not Modified";
                    response.End();

                    return true;
                }
            }

            // Also logged when the URL matched but no file existed at the rewritten path.
            Logger.Debug("No match found for suffix: " + suffix + ". FilePath: " + filePath);

            return false;
        }

        private static bool IsFireFoxSourceMapFileWithInvalidUrl(String filePath, HttpApplication app)
        {
            HttpResponse response = app.Context.Response;

            //Fix for fireFox support, source map break with certain urls containing @ sign
            if (filePath.Contains("@http") || filePath.Contains("@ng:"))
            {
                response.Write("");
                response.End();
                return true;
            }
            return false;
        }

        private static string CreateEtag(DateTime lastWriteTime)
        {
            // The ETag is the quoted timestamp of the file's UTC last write time, so any new write
            // changes it.
            return "\"" + DateUtils.ToTimestamp(lastWriteTime.ToUniversalTime()) + "\"";
        }

        private static bool IsEtagExpired(HttpRequest request, string etag)
        {
            var requestEtags = request.Headers.GetValues("If-None-Match");
            // Only the first If-None-Match value is compared, by exact string match.
            return requestEtags == null || requestEtags.Length < 1 || requestEtags[0] != etag;
        }

        private static bool UrlMatches(string segmentToMatch, string applicationPath, string filePath)
        {
            string urlToMatch = UrlUtils.Combine(applicationPath, segmentToMatch);

            // Matching is a case-insensitive prefix test on the request path.
            return filePath.StartsWith(urlToMatch, StringComparison.OrdinalIgnoreCase);
        }

        public void Dispose()
        {
        }
    }
}

/*
 * Serves a file download: decrypts or reads the "p" query value into a ParameterCollection, maps
 * its FilePath to a disk path, answers 404 for anything outside ~/_content, and otherwise streams
 * the file through ResponseUtils under its last URL segment.
 */
using System;
using System.IO;
using System.Web;
using CymeVik.Business.Config;
using CymeVik.Common.Core;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.HttpModules
{
    public class FileDownloader : IHttpHandler
    {
        #region Implementation of IHttpHandler

        public void ProcessRequest(HttpContext context)
        {
            HttpResponse response = HttpContext.Current.Response;
            HttpRequest request = HttpContext.Current.Request;
            var parameters = new ParameterCollection(request["p"], ApplicationContext.CymeVikSettings.EncryptParameters);
            string filepath = parameters.Get("FilePath");
            string fileToDownload = request.MapPath(filepath);
            // Only the site's content files are handed out.
            if (!Path.GetFullPath(fileToDownload).StartsWith(request.MapPath("~/_content").TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                // GetFullPath resolves ".." first, and the trailing separator keeps a sibling such
                // as "_content2" from matching the prefix.
                response.StatusCode = 404;
                return;
            }
            string[] path = filepath.Split('/');
            // For "_content/docs/report.pdf" this gives "report.pdf".
            string filename = path[path.Length-1];

            ResponseUtils.WriteFileToResponse(response, filename, fileToDownload, true);
        }

        /// <summary>
        /// The handler holds no fields, so one instance can serve many requests.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }

        #endregion Implementation of IHttpHandler
    }
}

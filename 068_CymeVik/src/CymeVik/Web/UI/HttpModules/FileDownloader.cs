/*
 * Streams a file download: reads FilePath from the packed "p" parameter, maps it to disk, returns
 * 404 outside ~/_content, and names the download after its last path segment.
 */
using System;
using System.IO;
using System.Web;
using CymeVik.Common.Core.Utils;
using CymeVik.Web.UI.Core;
using CymeVik.Web.UI.Utils;

namespace CymeVik.Web.UI.HttpModules
{
    public class FileDownloader : IHttpHandler
    {
        #region IHttpHandler Members
        public void ProcessRequest(HttpContext context)
        {
            HttpResponse response = HttpContext.Current.Response;
            HttpRequest request = HttpContext.Current.Request;

            ParameterCollection p = new ParameterCollection(request["p"]);

            //Get the info for the file
            string filePath = p.Get<string>("FilePath");
            // The check below runs GetFullPath so ".." cannot climb out of _content, and appends a
            // separator so a sibling like _content2 fails.
            string physicalPath = request.MapPath(filePath);
            // Only the site's content files are handed out.
            if (!Path.GetFullPath(physicalPath).StartsWith(request.MapPath("~/_content").TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
            {
                response.StatusCode = 404;
                return;
            }
            string[] splitFileName = filePath.Split('/');
            // For example, "~/_content/docs/a.pdf" gives "a.pdf".
            string fileName = splitFileName[splitFileName.Length - 1];

            ResponseUtils.WriteFileToResponse(response, fileName, physicalPath, true);
        }

        /// <summary>
        /// The handler keeps no fields, so one instance can serve many requests.
        /// </summary>
        public bool IsReusable
        {
            get { return true; }
        }
        #endregion
    }
}

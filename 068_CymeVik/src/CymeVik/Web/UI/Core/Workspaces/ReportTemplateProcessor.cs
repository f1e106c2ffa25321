/*
 * Holds the user id and PDF document options shared by report template processors, and turns a URL
 * into HTML markup. Image files become an img tag, and any other file becomes an anchor that shows
 * its file name.
 */
using System.Web;
using CymeVik.Business.Reports;
using CymeVik.Business.Workspaces;
using CymeVik.Common.Core.Applications;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Web.UI.Core.Workspaces
{
    public class ReportTemplateProcessor
    {
        public ReportDocumentOptions DocumentOptions
        {
            get { return _documentOptions; }
            set { _documentOptions = value; }
        }

        public int UserId { get; private set; }

        private ReportDocumentOptions _documentOptions = new ReportDocumentOptions();

        public ReportTemplateProcessor(int userId)
        {
            UserId = userId;
        }

        protected static string GetFile(FileDefinition definition, string url)
        {
            string mimeType = HttpUtils.GetMimeType(definition.BinaryDocumentInfo.FileName);
            // Any MIME type starting with "image", for example image/png, is embedded inline, and
            // every other type becomes a link.
            if (mimeType.StartsWith("image"))
            {
                return GetImage(url);
            }
            else
            {
                return string.Format(
                    "<a href='{0}'>{1}</a>",
                    HttpUtility.HtmlEncode(url),
                    HttpUtility.HtmlEncode(definition.BinaryDocumentInfo.FileName));
            }
        }

        protected static string GetImage(string url)
        {
            // The URL is HTML-encoded because it sits inside a single-quoted attribute, and the
            // file name above is encoded in the same way.
            return string.Format("<img src='{0}'>", HttpUtility.HtmlEncode(url));
        }
    }
}

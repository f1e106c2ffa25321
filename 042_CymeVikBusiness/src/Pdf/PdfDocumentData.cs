/*
 * Turns HTML fragments for body, header and footer into complete HTML documents for PDF rendering.
 * Each HtmlDocument property rebuilds its document on every read through GetBodyTag. GetBodyTag
 * adds a base href taken from the external server URL, plus link and script tags for the listed
 * stylesheet and script URLs, each stamped with the current time. PdfCreator renders these
 * documents.
 */
using System;
using System.Collections.Generic;
using System.Text;
using CymeVik.Business.Config;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.Pdf
{
    public class PdfDocumentData
    {
        public string Body { get; set; }
        public string BodyHtmlDocument
        {
            get { return GetBodyTag(Body); }
        }

        public string Footer { get; set; }
        public string FooterHtmlDocument
        {
            get { return GetBodyTag(Footer); }
        }

        public string Header { get; set; }
        public string HeaderHtmlDocument
        {
            get { return GetBodyTag(Header); }
        }

        public string Name { get; set; }
        public PageLayout Layout { get; set; }

        public List<string> ScriptUrls { get; set; }
        public List<string> StyleSheetUrls { get; set; }
        /// <summary>
        /// Read once in the constructor, so building an instance needs ApplicationContext settings
        /// in place. By HTML URL resolution, a trailing slash makes "css/a.css" resolve under the
        /// base path instead of replacing its last segment.
        /// </summary>
        private string BaseUrl { get; set; }

        public PdfDocumentData()
        {
            ScriptUrls = new List<string>();
            StyleSheetUrls = new List<string>();
            BaseUrl = ApplicationContext.CymeVikDbSettings.ExternalServerUrl.EnsureEndsWith("/");
        }

        private static string GetLinkTag(string url)
        {
            return string.Format("<link rel='stylesheet' type='text/css' href='{0}'>", AddTimestamp(url));
        }

        private static string GetScriptTag(string url)
        {
            return string.Format("<script src='{0}'></script>", AddTimestamp(url));
        }

        /// <summary>
        /// "a.css" becomes "a.css?&amp;ts=&lt;ticks&gt;", and "a.css?v=2" becomes
        /// "a.css?v=2&amp;ts=&lt;ticks&gt;". Because the ticks change between reads, each built
        /// document carries URLs unlike those of earlier ones.
        /// </summary>
        private static string AddTimestamp(string url)
        {
            if (!url.Contains("?"))
            {
                url += "?";
            }

            url += "&ts=" + DateTime.Now.Ticks;
            return url;
        }

        private string GetBodyTag(string html)
        {
            // Null or empty fragments come back unchanged with no wrapper, which PdfCreator's
            // AddHeader and AddFooter then treat as no header or footer.
            if (string.IsNullOrEmpty(html))
            {
                return html;
            }

            var links = new StringBuilder();
            // Stylesheet tags are emitted before script tags, each list in its own order.
            foreach (string url in StyleSheetUrls)
            {
                string expandedUrl = url.ExpandApplicationPath();
                links.AppendFormat(GetLinkTag(expandedUrl));
            }

            foreach (string url in ScriptUrls)
            {
                string expandedPath = url.ExpandApplicationPath();
                links.AppendFormat(GetScriptTag(expandedPath));
            }

            // Only these two exact sequences lose the escaping of their ampersand; every other
            // &amp; stays as it is.
            html = html.Replace("&amp;p;", "&p;");
            html = html.Replace("&amp;P;", "&P;");

            var headTags = string.Format("<base HREF='{0}'>{1}", BaseUrl, links);
            return GetHtmlDocument(headTags, html);
        }

        private static string GetHtmlDocument(string head, string html)
        {
            // The class on body gives the linked stylesheets a selector for content rendered this
            // way.
            return string.Format("<!DOCTYPE html><html><head>{0}</head><body class='stx-pdf-document'>{1}</body></html>", head, html);
        }
    }
}

/*
 * Builds a full HTML page from a body fragment plus stylesheet and script URLs, and carries
 * header, footer and page option objects filled with defaults. The page is assembled on the first
 * DocumentHtml read and kept from then on.
 */
using System.Collections.Generic;
using System.Text;
using CymeVik.Business.Config;
using CymeVik.Business.Reports;
using CymeVik.Common.Core.Utils;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.Pdf
{
    public class PdfDocument
    {
        private string _documentHtml;

        /// <summary>
        /// Once built, later changes to Html, StyleSheets or Scripts are not seen until
        /// DocumentHtml is set to null; assigning a string replaces the generated page outright.
        /// </summary>
        public string DocumentHtml
        {
            get
            {
                if (_documentHtml == null)
                {
                    _documentHtml = AddBodyTag();
                }

                return _documentHtml;
            }

            set { _documentHtml = value; }
        }

        public IPdfFooter Footer { get; set; }
        public IPdfHeader Header { get; set; }
        public string Html { get; set; }
        public IPdfOptions Options { get; set; }
        public List<string> StyleSheets { get; set; }
        public List<string> Scripts { get; set; }

        private string BaseUrl { get; set; }

        public PdfDocument()
        {
            BaseUrl = StringUtils.EnsureEndsWith(ApplicationContext.CymeVikDbSettings.ExternalServerUrl, "/");
            Options = new PdfOptions();
            Header = new PdfHeader();
            Footer = new PdfFooter();
            StyleSheets = new List<string>();
            Scripts = new List<string>();

            // PdfOptions already sets these values. ApplyDefaults is public and static, so any
            // IPdfOptions, IPdfHeader or IPdfFooter can be reset to the same defaults.
            ApplyDefaults(Options);
            ApplyDefaults(Header);
            ApplyDefaults(Footer);
        }

        public static void ApplyDefaults(IPdfOptions options)
        {
            options.PageSize = PageSize.Letter;
            options.PageOrientation = PageOrientation.Portrait;
            options.MarginTop = "0.25\"";
            options.MarginBottom = "0.25\"";
            options.MarginLeft = "0.5\"";
            options.MarginRight = "0.5\"";
        }

        public static void ApplyDefaults(IPdfHeader header)
        {
            header.Height = ".53\"";
            header.HtmlTemplate = "";
        }

        public static void ApplyDefaults(IPdfFooter footer)
        {
            footer.Height = ".25\"";
            // &p; and &P; are the page number tokens that PdfDocumentData restores after encoding.
            footer.Text = "Page &p; of &P;";
            footer.HorizontalTextAlignment = HorizontalTextAlign.Center;
        }

        /// <summary>
        /// Stylesheet links come before script tags, both after the base element, and the URLs and
        /// Html are inserted unescaped. Unlike PdfDocumentData, this does not rewrite form fields.
        /// </summary>
        private string AddBodyTag()
        {
            StringBuilder styleTags = new StringBuilder();

            foreach (var styleSheet in StyleSheets)
            {
                styleTags.AppendFormat("<link rel='stylesheet' type='text/css' href='{0}'>", styleSheet);
            }
            
            foreach (var script in Scripts)
            {
                styleTags.AppendFormat("<script src='{0}'></script>", script);
            }

            return string.Format("<!DOCTYPE html><html><head><base HREF='{0}'>{1}</head><body>{2}</body></html>", BaseUrl, styleTags, Html);
        }
    }
}

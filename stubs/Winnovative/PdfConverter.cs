// Stand-in for Winnovative HTML-to-PDF (namespace Winnovative), which no registry serves. It turns an
// HTML string into a real PDF of the page's text (read with HtmlAgilityPack, laid out with PDFsharp):
// page size, orientation, margins, and header and footer elements are honoured; images, styles and
// scripts are not rendered. Written for this project from the calls its code makes; it is not the
// vendor's code.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using StandIn.Pdf;

namespace Winnovative
{
    public class PdfConverter
    {
        public PdfConverter()
        {
            PdfDocumentOptions = new PdfDocumentOptions();
            PdfHeaderOptions = new PdfHeaderOptions();
            PdfFooterOptions = new PdfFooterOptions();
            HttpRequestCookies = new NameValueCollection();
        }

        public PdfDocumentOptions PdfDocumentOptions { get; private set; }

        public PdfHeaderOptions PdfHeaderOptions { get; private set; }

        public PdfFooterOptions PdfFooterOptions { get; private set; }

        /// <summary>Kept only: this converter needs no licence.</summary>
        public string LicenseKey { get; set; }

        /// <summary>Kept only: this converter runs no scripts.</summary>
        public bool JavaScriptEnabled { get; set; }

        /// <summary>Kept only: this converter applies no style sheets.</summary>
        public string MediaType { get; set; }

        /// <summary>Kept only: this converter loads nothing over the network.</summary>
        public int NavigationTimeout { get; set; }

        /// <summary>Kept only: this converter loads nothing over the network.</summary>
        public NameValueCollection HttpRequestCookies { get; private set; }

        public byte[] GetPdfBytesFromHtmlString(string htmlString)
        {
            var options = PdfDocumentOptions;
            var size = options.PdfPageSize ?? PdfPageSize.A4;
            var landscape = options.PdfPageOrientation == PdfPageOrientation.Landscape;
            var writer = new TextPdfWriter
            {
                PageWidth = landscape ? System.Math.Max(size.Width, size.Height) : System.Math.Min(size.Width, size.Height),
                PageHeight = landscape ? System.Math.Min(size.Width, size.Height) : System.Math.Max(size.Width, size.Height),
                MarginLeft = options.LeftMargin,
                MarginTop = options.TopMargin,
                MarginRight = options.RightMargin,
                MarginBottom = options.BottomMargin,
                Header = options.ShowHeader ? Band(PdfHeaderOptions.HeaderHeight, PdfHeaderOptions.Elements) : null,
                Footer = options.ShowFooter ? Band(PdfFooterOptions.FooterHeight, PdfFooterOptions.Elements) : null
            };
            return writer.Write(HtmlText.Paragraphs(htmlString, "Times New Roman", 10));
        }

        public void SavePdfFromHtmlStringToFile(string htmlString, string outFile)
        {
            File.WriteAllBytes(outFile, GetPdfBytesFromHtmlString(htmlString));
        }

        private static PdfBand Band(float height, IEnumerable<PageElement> elements)
        {
            var band = new PdfBand { Height = height };
            band.Runs.AddRange(elements.Select(e => e.ToRun()));
            return band;
        }
    }

    public class PdfDocumentOptions
    {
        internal PdfDocumentOptions()
        {
            LeftMargin = TopMargin = RightMargin = BottomMargin = 36;
        }

        /// <summary>Content is always compressed.</summary>
        public PdfCompressionLevel PdfCompressionLevel { get; set; }

        /// <summary>A4 when not set.</summary>
        public PdfPageSize PdfPageSize { get; set; }

        public PdfPageOrientation PdfPageOrientation { get; set; }

        /// <summary>Kept only: no images are drawn.</summary>
        public bool AvoidImageBreak { get; set; }

        public bool ShowHeader { get; set; }

        public bool ShowFooter { get; set; }

        /// <summary>Margins in points.</summary>
        public float TopMargin { get; set; }

        public float BottomMargin { get; set; }

        public float LeftMargin { get; set; }

        public float RightMargin { get; set; }
    }

    /// <summary>The header drawn at the top of each page: its height in points and its elements.</summary>
    public class PdfHeaderOptions
    {
        internal readonly List<PageElement> Elements = new List<PageElement>();

        internal PdfHeaderOptions()
        {
        }

        public float HeaderHeight { get; set; }

        public void AddElement(PageElement element)
        {
            Elements.Add(element);
        }
    }

    /// <summary>The footer drawn at the bottom of each page: its height in points and its elements.</summary>
    public class PdfFooterOptions
    {
        internal readonly List<PageElement> Elements = new List<PageElement>();

        internal PdfFooterOptions()
        {
        }

        public float FooterHeight { get; set; }

        public void AddElement(PageElement element)
        {
            Elements.Add(element);
        }
    }
}

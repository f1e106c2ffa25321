// Stand-in for the older Winnovative HTML-to-PDF API (namespace Winnovative.WnvHtmlConvert), which no
// registry serves. It turns an HTML string into a real PDF of the page's text (read with
// HtmlAgilityPack, laid out with PDFsharp): page size, margins, the header's title, subtitle and HTML
// area, the footer's text, text area and page numbers, colours and rule lines are honoured; images,
// styles and scripts are not rendered. Written for this project from the calls its code makes; it is
// not the vendor's code.
using System.Drawing;
using System.IO;
using PdfSharp.Drawing;
using StandIn.Pdf;

namespace Winnovative.WnvHtmlConvert
{
    public class PdfConverter
    {
        public PdfConverter()
        {
            PdfDocumentOptions = new PdfDocumentOptions();
            PdfHeaderOptions = new PdfHeaderOptions();
            PdfFooterOptions = new PdfFooterOptions();
        }

        public PdfDocumentOptions PdfDocumentOptions { get; private set; }

        public PdfHeaderOptions PdfHeaderOptions { get; private set; }

        public PdfFooterOptions PdfFooterOptions { get; private set; }

        /// <summary>Kept only: this converter needs no licence.</summary>
        public string LicenseKey { get; set; }

        /// <summary>Kept only: this converter runs no scripts.</summary>
        public bool ScriptsEnabled { get; set; }

        /// <summary>Kept only: this converter runs no scripts.</summary>
        public bool ScriptsEnabledInImage { get; set; }

        /// <summary>Kept only: this converter loads nothing over the network.</summary>
        public InternetSecurityZone InternetSecurityZone { get; set; }

        public byte[] GetPdfBytesFromHtmlString(string htmlString)
        {
            var options = PdfDocumentOptions;
            var writer = new TextPdfWriter
            {
                PageWidth = 612,
                PageHeight = 792,
                MarginLeft = options.LeftMargin,
                MarginTop = options.TopMargin,
                MarginRight = options.RightMargin,
                MarginBottom = options.BottomMargin,
                Header = options.ShowHeader ? PdfHeaderOptions.Band() : null,
                Footer = options.ShowFooter ? PdfFooterOptions.Band() : null
            };
            return writer.Write(HtmlText.Paragraphs(htmlString, "Times New Roman", 10));
        }

        public void SavePdfFromHtmlStringToFile(string htmlString, string outFile)
        {
            File.WriteAllBytes(outFile, GetPdfBytesFromHtmlString(htmlString));
        }

        internal static string Family(PdfFontType fontType)
        {
            return fontType == PdfFontType.TimesRoman ? "Times New Roman" : "Helvetica";
        }

        /// <summary>A colour for PDFsharp; null for Color.Empty (not set).</summary>
        internal static XColor? ToXColor(Color color)
        {
            return color.IsEmpty ? (XColor?)null : XColor.FromArgb(color.A, color.R, color.G, color.B);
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

        public PdfPageSize PdfPageSize { get; set; }

        public PDFPageOrientation PdfPageOrientation { get; set; }

        /// <summary>Margins in points.</summary>
        public int LeftMargin { get; set; }

        public int TopMargin { get; set; }

        public int RightMargin { get; set; }

        public int BottomMargin { get; set; }

        public bool ShowHeader { get; set; }

        public bool ShowFooter { get; set; }
    }

    /// <summary>The header at the top of each page: a title, a subtitle and an HTML area, in that order.</summary>
    public class PdfHeaderOptions
    {
        internal PdfHeaderOptions()
        {
            ShowOnFirstPage = true;
        }

        public PdfFontType HeaderTextFontType { get; set; }

        /// <summary>Height in points.</summary>
        public float HeaderHeight { get; set; }

        public bool DrawHeaderLine { get; set; }

        public bool ShowOnFirstPage { get; set; }

        public Color HeaderBackColor { get; set; }

        public string HeaderText { get; set; }

        public Color HeaderTextColor { get; set; }

        public float HeaderTextFontSize { get; set; }

        public string HeaderSubtitleText { get; set; }

        public Color HeaderSubtitleTextColor { get; set; }

        public float HeaderSubtitleTextFontSize { get; set; }

        public HtmlToPdfArea HtmlToPdfArea { get; set; }

        internal PdfBand Band()
        {
            var band = new PdfBand { Height = HeaderHeight, OnFirstPage = ShowOnFirstPage, DrawLine = DrawHeaderLine, BackColor = PdfConverter.ToXColor(HeaderBackColor) };
            var family = PdfConverter.Family(HeaderTextFontType);
            if (!string.IsNullOrEmpty(HeaderText))
                band.Runs.Add(new TextRun { Text = HeaderText, FontFamily = family, FontSize = HeaderTextFontSize, Bold = true, Color = PdfConverter.ToXColor(HeaderTextColor) ?? XColors.Black, Align = TextAlign.Center });
            if (!string.IsNullOrEmpty(HeaderSubtitleText))
                band.Runs.Add(new TextRun { Text = HeaderSubtitleText, FontFamily = family, FontSize = HeaderSubtitleTextFontSize, Color = PdfConverter.ToXColor(HeaderSubtitleTextColor) ?? XColors.Black, Align = TextAlign.Center });
            if (HtmlToPdfArea != null)
                band.Runs.Add(new TextRun { Text = HtmlText.Text(HtmlToPdfArea.Html), FontFamily = family, FontSize = 10 });
            return band;
        }
    }

    /// <summary>The footer at the bottom of each page: its text, a text area and the page number.</summary>
    public class PdfFooterOptions
    {
        internal PdfFooterOptions()
        {
            ShowOnFirstPage = true;
        }

        public PdfFontType FooterTextFontType { get; set; }

        public PdfFontType PageNumberTextFontType { get; set; }

        /// <summary>Height in points.</summary>
        public float FooterHeight { get; set; }

        public bool DrawFooterLine { get; set; }

        public bool ShowOnFirstPage { get; set; }

        public Color FooterBackColor { get; set; }

        public string FooterText { get; set; }

        public Color FooterTextColor { get; set; }

        public float FooterTextFontSize { get; set; }

        public TextArea TextArea { get; set; }

        /// <summary>Shown before the page number, such as "Page ".</summary>
        public string PageNumberText { get; set; }

        public float PageNumberTextFontSize { get; set; }

        public bool ShowPageNumber { get; set; }

        internal PdfBand Band()
        {
            var band = new PdfBand { Height = FooterHeight, OnFirstPage = ShowOnFirstPage, DrawLine = DrawFooterLine, BackColor = PdfConverter.ToXColor(FooterBackColor) };
            if (!string.IsNullOrEmpty(FooterText))
                band.Runs.Add(new TextRun { Text = FooterText, FontFamily = PdfConverter.Family(FooterTextFontType), FontSize = FooterTextFontSize, Color = PdfConverter.ToXColor(FooterTextColor) ?? XColors.Black });
            if (TextArea != null)
                band.Runs.Add(TextArea.Run());
            if (ShowPageNumber)
                band.PageNumber = new TextRun { Text = PageNumberText, FontFamily = PdfConverter.Family(PageNumberTextFontType), FontSize = PageNumberTextFontSize, Align = StandIn.Pdf.TextAlign.Right };
            return band;
        }
    }

    /// <summary>Text at an offset (points) in the footer, in the given font.</summary>
    public class TextArea
    {
        private readonly float _x;
        private readonly float _y;
        private readonly string _text;
        private readonly Font _font;

        public TextArea(float x, float y, string text, Font font)
        {
            _x = x;
            _y = y;
            _text = text;
            _font = font;
        }

        /// <summary>Kept only: PDFsharp always embeds the fonts it uses.</summary>
        public bool EmbedTextFont { get; set; }

        public HorizontalTextAlign TextAlign { get; set; }

        internal TextRun Run()
        {
            return new TextRun { Text = _text, FontFamily = _font.Name, FontSize = _font.SizeInPoints, Bold = _font.Bold, X = _x, Y = _y };
        }
    }

    /// <summary>An HTML fragment for the header; its text is drawn.</summary>
    public class HtmlToPdfArea
    {
        public HtmlToPdfArea(string htmlToConvert, string urlBase)
        {
            Html = htmlToConvert;
        }

        internal string Html { get; private set; }

        /// <summary>Kept only: PDFsharp always embeds the fonts it uses.</summary>
        public bool EmbedFonts { get; set; }
    }

    public enum PdfFontType
    {
        Helvetica,
        TimesRoman
    }

    /// <summary>Letter (8.5 by 11 inches) is the one size.</summary>
    public enum PdfPageSize
    {
        Letter
    }

    public enum PDFPageOrientation
    {
        Portrait
    }

    public enum PdfCompressionLevel
    {
        Normal
    }

    public enum HorizontalTextAlign
    {
        Left
    }

    public enum InternetSecurityZone
    {
        Intranet,
        Trusted
    }
}

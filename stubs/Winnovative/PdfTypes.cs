// Stand-in for Winnovative HTML-to-PDF (namespace Winnovative): page sizes, orientation, compression
// and alignment settings, and the page-render event's arguments. Written for this project from the
// calls its code makes; it is not the vendor's code.
namespace Winnovative
{
    /// <summary>A page size in points (1/72 inch).</summary>
    public class PdfPageSize
    {
        public static readonly PdfPageSize A4 = new PdfPageSize(595, 842);
        public static readonly PdfPageSize Legal = new PdfPageSize(612, 1008);
        public static readonly PdfPageSize Letter = new PdfPageSize(612, 792);

        public PdfPageSize(float width, float height)
        {
            Width = width;
            Height = height;
        }

        internal float Width { get; private set; }

        internal float Height { get; private set; }
    }

    public enum PdfPageOrientation
    {
        Portrait,
        Landscape
    }

    public enum PdfCompressionLevel
    {
        Normal
    }

    public enum HorizontalTextAlign
    {
        Left,
        Center,
        Right
    }

    /// <summary>Arguments for a handler run before a page is drawn: the page and its number (from 1).</summary>
    public class PrepareRenderPdfPageParams
    {
        internal PrepareRenderPdfPageParams(PdfPage page, int pageNumber)
        {
            Page = page;
            PageNumber = pageNumber;
        }

        public PdfPage Page { get; private set; }

        public int PageNumber { get; private set; }
    }

    public class PdfPage
    {
        internal PdfPage()
        {
        }

        public bool ShowHeader { get; set; }
    }
}

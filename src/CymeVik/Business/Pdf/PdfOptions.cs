/*
 * Page size, orientation and margin strings for a PDF; the parameterless constructor gives Letter,
 * portrait, 0.25" top and bottom margins and 0.5" side margins.
 */
using CymeVik.Business.Reports;

namespace CymeVik.Business.Pdf
{
    public class PdfOptions : IPdfOptions
    {
        public string MarginBottom { get; set; }
        public string MarginLeft { get; set; }
        public string MarginRight { get; set; }
        public string MarginTop { get; set; }
        public PageOrientation PageOrientation { get; set; }
        public PageSize PageSize { get; set; }

        public PdfOptions()
        {
            PageSize = PageSize.Letter;
            PageOrientation = PageOrientation.Portrait;
            MarginTop = "0.25\"";
            MarginBottom = "0.25\"";
            MarginLeft = "0.5\"";
            MarginRight = "0.5\"";
        }

        /// <summary>
        /// Arguments run orientation, size, then margins left, top, right and bottom. This order
        /// differs from the property list, so callers passing arguments by position must follow it.
        /// </summary>
        public PdfOptions(PageOrientation pageOrientation, PageSize pageSize, string marginLeft, string marginTop, string marginRight, string marginBottom)
        {
            MarginBottom = marginBottom;
            MarginLeft = marginLeft;
            MarginRight = marginRight;
            MarginTop = marginTop;
            PageOrientation = pageOrientation;
            PageSize = pageSize;
        }
    }
}

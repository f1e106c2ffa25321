using CymeVik.Business.Pdf;
using CymeVik.Business.Reports;

namespace CymeVik.Business.ProjectsNS.ReportTemplates
{
    /// <summary>
    /// PDF options with defaults: Letter portrait, quarter-inch margins, header height 60, footer
    /// height 20, right-aligned footer, header and footer on the first page.
    /// </summary>
    public class ReportDocumentOptions : IPdfOptions
    {
        /// <summary>
        /// Gets or sets the paper size.
        /// <summary />
        public PageSize PageSize { get; set; }

        /// <summary>
        /// Gets or sets page orientation.
        /// <summary />
        public PageOrientation PageOrientation { get; set; }

        /// <summary>
        /// Gets or sets the size of the margin bottom.
        /// <summary />
        public string MarginBottom { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to draw footer line.
        /// <summary />
        public bool DrawFooterLine { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to draw header line.
        /// <summary />
        public bool DrawHeaderLine { get; set; }

        /// <summary>
        /// Gets or sets the alignment of the footer text.
        /// <summary />
        public HorizontalTextAlign FooterTextAlign { get; set; }

        /// <summary>
        /// Gets or sets the height of the footer.
        /// <summary />
        public PdfDocumentMeasurement FooterHeight { get; set; }

        public string FooterText { get; set; }

        /// <summary>
        /// Gets or sets the size of the footer text font.
        /// <summary />
        public float FooterTextFontSize { get; set; }

        /// <summary>
        /// Gets or sets the height of the header.
        /// <summary />
        public PdfDocumentMeasurement HeaderHeight { get; set; }

        public string HeaderHtml { get; set; }

        /// <summary>
        /// Gets or sets the size of the margin left.
        /// <summary />
        public string MarginLeft { get; set; }

        /// <summary>
        /// Gets or sets the size of the margin right.
        /// <summary />
        public string MarginRight { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to footer on first page.
        /// <summary />
        public bool ShowFooterOnFirstPage { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to header on first page.
        /// <summary />
        public bool ShowHeaderOnFirstPage { get; set; }

        /// <summary>
        /// Gets or sets the size of the margin top.
        /// <summary />
        public string MarginTop { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportDocumentOptions" /> class.
        /// <summary />
        public ReportDocumentOptions()
        {
            HeaderHeight = new PdfDocumentMeasurement(60);
            FooterHeight = new PdfDocumentMeasurement(20);
            PageSize = PageSize.Letter;
            PageOrientation = PageOrientation.Portrait;
            FooterTextAlign = HorizontalTextAlign.Right;
            // Margins are strings holding a unit, and .25" means a quarter inch.
            MarginTop = ".25\"";
            MarginBottom = ".25\"";
            MarginLeft = ".25\"";
            MarginRight = ".25\"";
            ShowHeaderOnFirstPage = true;
            ShowFooterOnFirstPage = true;
            HeaderHtml = "";
            FooterText = "";
        }
    }
}

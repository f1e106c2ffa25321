/*
 * Holds page layout settings for rendering a report to PDF. The constructor sets the defaults:
 * letter size, portrait, quarter-inch margins, a right-aligned footer, and header and footer shown
 * on the first page.
 */
using CymeVik.Business.Pdf;

namespace CymeVik.Business.Reports
{
	/// <summary>
	/// Options used when rendering a report to PDF.
	/// </summary>
	public class ReportDocumentOptions
	{
		public ReportDocumentOptions()
		{
			// The heights are given as plain numbers and the margins as strings with an inch mark;
			// both go through PdfDocumentMeasurement constructors.
			this.HeaderHeight = new PdfDocumentMeasurement(60);
			this.FooterHeight = new PdfDocumentMeasurement(20);
			this.PageSize = PageSize.Letter;
			this.PageOrientation = PageOrientation.Portrait;
			this.FooterTextAlign = HorizontalTextAlign.Right;
			this.MarginTop = new PdfDocumentMeasurement(".25\"");
			this.MarginBottom = new PdfDocumentMeasurement(".25\"");
			this.MarginLeft = new PdfDocumentMeasurement(".25\"");
			this.MarginRight = new PdfDocumentMeasurement(".25\"");
			this.ShowHeaderOnFirstPage = true;
			this.ShowFooterOnFirstPage = true;
			// Header HTML and footer text start as empty strings rather than null.
			this.HeaderHtml = "";
			this.FooterText = "";
		}


		public PageSize PageSize { get; set; }

		public PageOrientation PageOrientation { get; set; }

		public PdfDocumentMeasurement MarginBottom { get; set; }

		/// <summary>
		/// DrawFooterLine, DrawHeaderLine and FooterTextFontSize are not set in the constructor, so
		/// they start as false, false and 0.
		/// </summary>
		public bool DrawFooterLine { get; set; }

		public bool DrawHeaderLine { get; set; }

		public HorizontalTextAlign FooterTextAlign { get; set; }

		public PdfDocumentMeasurement FooterHeight { get; set; }

		public string FooterText { get; set; }

		public float FooterTextFontSize { get; set; }

		public PdfDocumentMeasurement HeaderHeight { get; set; }

		public string HeaderHtml { get; set; }

		public PdfDocumentMeasurement MarginLeft { get; set; }

		public PdfDocumentMeasurement MarginRight { get; set; }

		public bool ShowFooterOnFirstPage { get; set; }

		public bool ShowHeaderOnFirstPage { get; set; }

		public PdfDocumentMeasurement MarginTop { get; set; }
	}
}

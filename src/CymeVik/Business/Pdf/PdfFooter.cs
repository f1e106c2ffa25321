/*
 * Plain settings for a PDF footer, shown on the first page by default; PdfDocument.ApplyDefaults
 * supplies the height, text and centred alignment.
 */
using CymeVik.Business.Reports;

namespace CymeVik.Business.Pdf
{
    public class PdfFooter : IPdfFooter
    {
        public bool DrawLine { get; set; }
        public string Height { get; set; }
        public HorizontalTextAlign HorizontalTextAlignment { get; set; }
        public bool ShowOnFirstPage { get; set; }        
        public string Text { get; set; }

        public PdfFooter()
        {
            ShowOnFirstPage = true;
        }        
    }
}

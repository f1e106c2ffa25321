/*
 * Plain settings for a PDF header, shown on the first page by default, whose Html simply returns
 * HtmlTemplate.
 */
using CymeVik.Business.Reports;

namespace CymeVik.Business.Pdf
{
    public class PdfHeader : IPdfHeader
    {
        public string Height { get; set; }        
        public string Html { get { return HtmlTemplate; } }
        public string HtmlTemplate { get; set; }
        public bool ShowOnFirstPage { get; set; }

        public PdfHeader()
        {
            ShowOnFirstPage = true;
        }
    }
}

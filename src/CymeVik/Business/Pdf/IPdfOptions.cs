using CymeVik.Business.Reports;

namespace CymeVik.Business.Pdf
{
    /// <summary>
    /// Page settings for generated PDF documents. Margins are measurement strings such as
    /// "0.5\"" that PdfDocumentMeasurement turns into points.
    /// </summary>
    public interface IPdfOptions
    {
        string MarginBottom { get; set; }
        string MarginLeft { get; set; }
        string MarginRight { get; set; }
        string MarginTop { get; set; }
        PageOrientation PageOrientation { get; set; }
        PageSize PageSize { get; set; }
    }
}

namespace CymeVik.Business.Pdf
{
    /// <summary>
    /// Interface provides header information for Pdf documents.
    /// </summary>
    public interface IPdfHeader
    {
        /// <summary>
        /// Gets or sets the html height.
        /// </summary>
        string Height { get; set; }

        /// <summary>
        /// Gets the html for this header.
        /// </summary>
        string Html { get; }

        /// <summary>
        /// Gets or sets the html template for the header.
        /// </summary>
        string HtmlTemplate { get; set; }

        /// <summary>
        /// Gets or sets iff the header is shown on the first page.
        /// </summary>
        bool ShowOnFirstPage { get; set; }
    }
}

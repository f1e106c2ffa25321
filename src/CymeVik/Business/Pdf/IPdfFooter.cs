using CymeVik.Business.Reports;

namespace CymeVik.Business.Pdf
{
    /// <summary>
    /// Footer settings for generated PDF pages.
    /// </summary>
    public interface IPdfFooter
    {
        /// <summary>
        /// Gets or sets the html height.
        /// </summary>
        string Height { get; set; }

        /// <summary>
        /// Gets or sets the horizontal text alignment for the footer.
        /// </summary>
        HorizontalTextAlign HorizontalTextAlignment { get; set; }

        /// <summary>
        /// Gets or sets iff the footer is shown on the first page.
        /// </summary>
        bool ShowOnFirstPage { get; set; }

        /// <summary>
        /// Gets or sets the footer text. E.G., "Page &l; [page] &r; of &l; [toPages] &r"
        /// </summary>
        string Text { get; set; }
    }
}

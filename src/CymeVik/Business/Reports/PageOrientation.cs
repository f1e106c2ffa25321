namespace CymeVik.Business.Reports
{
    /// <summary>
    /// The layout of the page.  Portrait is to print the page left to right,
    /// Landscape is to print the page top to bottom.
    /// </summary>
    public enum PageOrientation
    {
        /// <summary>
        /// Numbering starts at one; zero is not a valid orientation.
        /// </summary>
        Landscape = 1,
        Portrait = 2
    };
}

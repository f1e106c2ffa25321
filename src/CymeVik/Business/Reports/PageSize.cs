namespace CymeVik.Business.Reports
{
    /// <summary>
    /// The standard page size that a browser will use for printing.  The smallest size must
    /// be B5 (7 3/16" x 10").  Anything smaller than that will cause browsers to use
    /// the next smallest size which is usually Legal.
    /// </summary>
    public enum PageSize
    {
        /// <summary>
        /// Values start at one, so zero is not a valid size.
        /// </summary>
        A4 = 1,
        Legal = 2,
        Letter = 3,
        Poster4X3 = 4
    };
}

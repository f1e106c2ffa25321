namespace CymeVik.Business.Reports
{
    /// <summary>
    /// The way in which a cell or text div should align its horizontal text.
    /// </summary>
    public enum HorizontalTextAlign
    {
        /// <summary>
        /// Numbering starts at one, so a default of zero matches no member.
        /// </summary>
        Left = 1,
        Center = 2,
        Right = 3
    };
}

namespace CymeVik.Common.Core.Workspaces
{
    /// <summary>
    /// Defines the location of the legend in a CymeVik Chart.
    /// </summary>
    public enum LegendLocation
    {
        /// <summary>
        /// Starts at 1, so default(LegendLocation) is 0, which is not a named value.
        /// </summary>
        Bottom = 1,
        BottomLeft = 2,
        BottomRight = 3,
        Left = 4,
        Right = 5,
        Top = 6,
        TopLeft = 7,
        TopRight = 8
    }
}

namespace CymeVik.Common.Core.Enums
{
    /// <summary>
    /// ENUM values for series styles in charts,
    /// </summary>
    public enum ChartSeriesType
    {
        /// <summary>
        /// NotSet is 0, so an uninitialised series type reads as NotSet.
        /// </summary>
        NotSet = 0,
        Bar = 1,
        Line = 2,
        Pie = 3,
        Point = 4,
        SmoothLine = 5
    }
}

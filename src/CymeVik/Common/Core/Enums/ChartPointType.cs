namespace CymeVik.Common.Core.Enums
{
    /// <summary>
    /// ENUM values for point styles in charts,
    /// </summary>
    public enum ChartPointType
    {
        /// <summary>
        /// There is no zero member, so default(ChartPointType) is not a named value.
        /// </summary>
        Bar = 1,
        Cylinder = 2,
        Cross = 3,
        LineCross = 4
    }
}

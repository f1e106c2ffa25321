namespace CymeVik.Common.Core.Workspaces
{
    /// <summary>
    /// Defines types of charts.
    /// </summary>
    public enum ChartType
    {
        /// <summary>
        /// NotSet is 0, and TimeSeries is 1 by following on.
        /// </summary>
        NotSet = 0,
        TimeSeries
    }
}

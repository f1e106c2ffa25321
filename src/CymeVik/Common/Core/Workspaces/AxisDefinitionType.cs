namespace CymeVik.Common.Core.Workspaces
{
    /// <summary>
    /// Defines the axis types that are used in CymeVik.
    /// </summary>
    public enum AxisDefinitionType
    {
        /// <summary>
        /// NotSet is 0.
        /// </summary>
        NotSet = 0,
        XAxis = 1,
        YAxis = 2
    }
}

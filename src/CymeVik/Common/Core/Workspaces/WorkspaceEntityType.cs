namespace CymeVik.Common.Core.Workspaces
{
    /// <summary>
    /// Defines the types of entities in CymeVik views.
    /// </summary>
    public enum WorkspaceEntityType
    {
        /// <summary>
        /// NotSet is 0, and the rest follow as 1 to 5.
        /// </summary>
        NotSet = 0,
        File,
        Table,
        Chart,
        DataView,
        Report
    }
}

namespace CymeVik.Business.Workspaces.Aggregations.GroupBys
{
    /// <summary>
    /// Identifies an instance of <see cref="IVariableGroupBy"/>.
    /// </summary>
    public enum GroupByType
    {
        /// <summary>
        /// NotSet, value 0, means no group-by.
        /// </summary>
        NotSet = 0,

        Column = 1,

        Row = 2,

        Item = 3
    }
}

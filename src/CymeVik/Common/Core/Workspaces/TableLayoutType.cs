namespace CymeVik.Common.Core.Workspaces
{
    /// <summary>
    /// Defines the layout types for a table in CymeVik.
    /// </summary>
    public enum TableLayoutType
    {
        /// <summary>
        /// Explicit values listed out of order: Basic 1, Default 2, AMA 3, APA 4, DataViewPreview
        /// 5.
        /// </summary>
        DataViewPreview = 5,
        Default = 2,
        AMA = 3,
        APA = 4,
        Basic = 1
    }
}

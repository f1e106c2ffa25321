namespace CymeVik.Business.Imports.SubjectData
{
    /// <summary>
    /// Gathers how many variables were modified during an import for a given variable type.
    /// </summary>
    public sealed class VariableImportStatistics
    {
        /// <summary>
        /// Gets or sets the number of variables that were created during an import.
        /// </summary>
        public int Added { get; set; }

        /// <summary>
        /// Gets or sets the number of variables that were deleted during an import.
        /// </summary>
        public int Deleted { get; set; }

        /// <summary>
        /// Gets or sets the number of variables that were updated during an import.
        /// </summary>
        public int Updated { get; set; }
    }
}

namespace CymeVik.Business.Projects
{
    /// <summary>
    /// Optional features that may be turned on for a project.
    /// </summary>
    public enum ProjectFeatures
    {
        /// <summary>
        /// Values are explicit, so they can be stored as numbers; renumbering would change the
        /// meaning of stored values.
        /// </summary>
        ChangeReason = 1,
        DoubleDataEntry = 2,
        ElectronicSignatures = 3,
        Medications = 4,
        Randomization = 5,
        Screening = 6,
        Versioning = 7
    }
}

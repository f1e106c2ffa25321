namespace CymeVik.Business.Projects
{
    /// <summary>
    /// Optional project features numbered 1 to 7, so zero matches no feature.
    /// </summary>
    public enum ProjectFeatures
    {
        ChangeReason = 1,
        DoubleDataEntry = 2,
        ElectronicSignatures = 3,
        Medications = 4,
        Randomization = 5,
        Screening = 6,
        Versioning = 7
    }
}

namespace CymeVik.Business.Randomizers
{
    /// <summary>
    /// How treatment assignments are hidden from the people involved in a study.
    /// </summary>
    public enum BlindingMethod
    {
        /// <summary>
        /// NotSet is zero, so an unassigned field reads as not set rather than as None.
        /// </summary>
        NotSet = 0,
        None = 1,
        DoubleWithoutTreatmentCode = 2,
        DoubleWithTreatmentCode = 3
    }
}

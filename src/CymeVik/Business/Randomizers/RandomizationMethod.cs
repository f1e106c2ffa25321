namespace CymeVik.Business.Randomizers
{
    /// <summary>
    /// The way subjects are randomly assigned to treatment groups.
    /// </summary>
    public enum RandomizationMethod
    {
        /// <summary>
        /// Zero means no method has been chosen yet.
        /// </summary>
        NotSet = 0,
        Simple = 1,
        PermutedBlock = 2
    }
}

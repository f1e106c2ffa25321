namespace CymeVik.Business.Triggers.CompareMethods
{
	/// <summary>
	/// Determines which encounter data is analyzed.
	/// </summary>
    public enum EncounterSelectionMethod
    {
        /// <summary>
        /// NotSet is member zero, so an unassigned field of this type reads as NotSet.
        /// </summary>
        NotSet,
        SubjectData,
        ProjectSubjectData,
        /// <summary>
        /// Compares the encounter with the subject's Baseline or first visit.
        /// </summary>
        Baseline,
        /// <summary>
        /// Compares the encounter to the current one being analyzed.
        /// </summary>
        Current,
        /// <summary>
        /// Compares the encounter to the encounter before this one.
        /// </summary>
        Prior
    }
}

namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// Why undoing a subject's last action is not allowed.
    /// </summary>
    public enum NextUndoActionDisallowedReason
    {
        /// <summary>
        /// None, value 0, means undo is allowed.
        /// </summary>
        None = 0,
        EnrolledByCalculation = 1,
        HasFollowUpEncounter = 2
    }
}

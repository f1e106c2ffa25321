/*
 * Enumerates refusal reasons for undo; None is 0, the default.
 */
namespace CymeVik.Business.Subjects
{
	public enum NextUndoActionDisallowedReason
	{
		None,
			EnrolledByCalculation,
			HasFollowUpEncounter
	}
}

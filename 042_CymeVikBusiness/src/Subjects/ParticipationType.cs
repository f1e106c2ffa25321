/*
 * Holds three participation values; None is 0, the default.
 */
namespace CymeVik.Business.Subjects
{
	public enum ParticipationType
	{
		None,
			Enroll,
			Screen
	}
}

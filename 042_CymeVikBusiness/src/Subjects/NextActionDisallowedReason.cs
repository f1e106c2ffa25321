/*
 * Enumerates reasons an action is refused; None is 0, the default value of an unset field.
 */
namespace CymeVik.Business.Subjects
{
	public enum NextActionDisallowedReason
	{
		None,
			HasNotPassedScreening,
			InvalidLicense,
			RandomizationNotConfigured,
			StratificationFactorWithNoValue,
			SubjectLimitByLicense,
			SubjectLimitBySite,
			SubjectLimitByProject
	}
}

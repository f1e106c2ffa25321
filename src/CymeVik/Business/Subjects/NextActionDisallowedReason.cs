namespace CymeVik.Business.Subjects
{
    /// <summary>
    /// Why a subject's next action is not allowed.
    /// </summary>
    public enum NextActionDisallowedReason
    {
        /// <summary>
        /// None, value 0, means the next action is allowed; each other member names one blocking
        /// rule.
        /// </summary>
        None = 0,
        HasNotPassedScreening = 1,
        InvalidLicense = 2,
        RandomizationNotConfigured = 3,
        StratificationFactorWithNoValue = 4,
        SubjectLimitByLicense = 5,
        SubjectLimitBySite = 6,
        SubjectLimitByProject = 7
    }
}

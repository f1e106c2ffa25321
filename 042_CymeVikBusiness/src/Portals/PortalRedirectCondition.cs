namespace CymeVik.Business.Portals
{
    /// <summary>
    /// Redirect conditions for portals. None is zero, followed by four screening-status cases.
    /// </summary>
    public enum PortalRedirectCondition
    {
        None,
        AccountNotVerified,
        Enrolled,
        NotInProject,
        ScreeningStatusFailed,
        ScreeningStatusInScreening,
        ScreeningStatusPassed,
        ScreeningStatusUnknown
    }
}

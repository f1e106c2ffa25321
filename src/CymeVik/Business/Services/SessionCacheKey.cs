/*
 * Keys for values kept in the session cache. Values run from zero in declaration order, so
 * ProjectValues, declared last, is 17. ProjectValue and ProjectValues are separate keys.
 */
namespace CymeVik.Business.Services
{
    /// <summary>
    /// Session cache keys.
    /// </summary>
    public enum SessionCacheKey
    {
        AuthorizationContext,

        CustomPortalLoginResult,

        EncounterReports,

        EncounterSchedule,

        Filters,

        LoginResult,

        MetaData,

        PortalName,

        PortalPagePath,

        PortalParentPageOptions,

        ProjectValue,

        ProjectReports,

        Report,

        SubjectReport,

        Subject,

        User,

        VariableGroupName,

        ProjectValues
    }
}

/*
 * Subject quick search modes: reference id, project-specific id, or last and first name.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum SubjectQuickSearchType
    {
        NotSet,
        ReferenceId,
        ProjectSpecificId,
        LastNameFirstName
    }
}

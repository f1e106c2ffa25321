/*
 * The explicit numbers 0 to 3 keep each member's value fixed, and 0 is NotSet.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum SearchType
    {
        NotSet = 0,
        ReferenceId = 1,
        SubjectProjectId = 2,
        Name = 3,
    }
}

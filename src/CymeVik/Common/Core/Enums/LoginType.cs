/*
 * An unassigned LoginType field reads as NotSet, the zero value.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum LoginType
    {
        NotSet = 0,
        Employee = 1,
        StudyParticipant = 2
    }
}

/*
 * Numbers encounter states 1 to 10, from NotDue through Missed; NotSet is zero.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum IntervalEncounterStatus
    {
        NotSet = 0,
        NotDue = 1,
        Due = 2,
        Complete = 3,
        Incomplete = 4,
        Unknown = 5,
        Passed = 6,
        Failed = 7,
        Deceased = 8,
        Discontinued = 9,
        Missed = 10
    }
}

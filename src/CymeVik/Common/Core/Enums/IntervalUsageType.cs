/*
 * Marks an interval as screening or follow-up; NotSet is zero.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum IntervalUsageType
    {
        NotSet = 0,
        Screening = 1,
        FollowUpInterval = 2
    }
}

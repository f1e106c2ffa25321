/*
 * Tracks a query as opened, resolved or closed; NotSet is zero.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum QueryStatus
    {
        NotSet = 0,
        Opened = 1,
        Resolved = 2,
        Closed = 3
    }
}

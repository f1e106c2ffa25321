/*
 * A default-initialized QueryReason is NotSet because NotSet holds zero.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum QueryReason
    {
        NotSet = 0,
        OutOfRange = 1,
        BadData = 2,
    }
}

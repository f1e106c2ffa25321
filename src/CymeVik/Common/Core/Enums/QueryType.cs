/*
 * Classifies a query as out of range, missing or other.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum QueryType
    {
        NotSet = 0,
        OutOfRange = 1,
        Missing = 2,
        Other = 3
    }
}

/*
 * Serializable requiredness: not required, or required with or without allowing null.
 */
namespace CymeVik.Common.Core.Enums
{
    [System.Serializable]
    public enum RequiredType
    {
        NotSet = 0,
        No = 1,
        YesValueCanBeNull = 2,
        YesValueCanNotBeNull = 3
    }
}

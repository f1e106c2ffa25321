/*
 * User kinds: normal or subject, with Unknown as zero.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum UserType
    {
        Unknown = 0,
        Normal = 1,
        Subject = 2
    }
}

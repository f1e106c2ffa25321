/*
 * Task states are Open 0 and Complete 1, with All set apart at -99.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum TaskStatus
    {
        Open = 0,
        Complete = 1,
        All = -99
    }
}

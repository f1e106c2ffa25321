/*
 * Task priority ranks from Low 1 to High 3, with All set apart at 99.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum TaskPriority
    {
        Low = 1,
        Normal = 2,
        High = 3,
        All = 99
    }
}

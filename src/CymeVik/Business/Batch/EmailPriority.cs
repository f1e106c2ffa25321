/*
 * Maps email priorities to the odd values 1, 3 and 5, with zero meaning the priority is not set.
 */
namespace CymeVik.Business.Batch
{
    public enum EmailPriority
    {
        NotSet = 0,
        High = 1,
        Normal = 3,
        Low = 5
    }
}

/*
 * Numbers No as 0 and Yes as 1, so a cast matches Convert.ToInt32 of a bool.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum BooleanValue
    {
        No = 0,
        Yes = 1
    }
}

/*
 * Names a change as none, insert, update or delete; None is zero.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum ChangeAction
    {
        None,
        Insert,
        Update,
        Delete
    }
}

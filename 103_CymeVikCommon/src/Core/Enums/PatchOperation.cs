/*
 * Names a patch step's action: none, delete or update, with None as zero.
 */
namespace CymeVik.Common.Core.Enums
{
    public enum PatchOperation
    {
        None,
        Delete,
        Update
    }
}

/*
 * Import actions, with None as zero and the enum's default.
 */
namespace CymeVik.Business.ImportExport.Common
{
    public enum ImportAction
    {
        None,
        Add,
        AddOrUpdate,
        Update,
        AddOrUpdateOverride
    }
}

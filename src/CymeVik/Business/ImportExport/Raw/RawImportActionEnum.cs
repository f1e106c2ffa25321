/*
 * Lists the raw import actions; Unknown is the default zero value.
 */
namespace CymeVik.Business.ImportExport.Raw
{
    public enum RawImportActionEnum
    {
        Unknown,
        CreateProject,
        CreateProjectAndImportData,
        UpdateProject,
        ImportData,
    }
}

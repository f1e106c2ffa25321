/*
 * Kinds of import; the members take implicit values zero through five.
 */
namespace CymeVik.Business.ImportExport
{
    public enum ImportType
    {
        Portal,
        Project,
        ProjectRaw,
        VariableGroup,
        SubjectData,
        Medication
    }
}

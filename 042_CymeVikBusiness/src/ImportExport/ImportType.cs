/*
 * Six import kinds, numbered 0 to 5 in declaration order.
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

/*
 * Holds settable counts of variable values added, updated and deleted.
 */
namespace CymeVik.Business.ImportExport.SubjectData.Import
{
    public sealed class VariableImportStatistics
    {
        public int Added { get; set; }
        public int Updated { get; set; }
        public int Deleted { get; set; }
    }
}

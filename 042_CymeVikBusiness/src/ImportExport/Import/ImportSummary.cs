/*
 * Counts of items added, updated and deleted by an import, kept in
 * ImportProcessingResults.Summary; each starts at zero.
 */
namespace CymeVik.Business.ImportExport.Import
{
    //--------------------------------------------------------------------
    public class ImportSummary
    {
        //----------------------------------------------------------------
        public int Added { get; set; }
        public int Updated { get; set; }
        public int Deleted { get; set; }
        //----------------------------------------------------------------
    }
    //--------------------------------------------------------------------
}

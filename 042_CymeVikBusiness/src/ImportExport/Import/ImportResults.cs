/*
 * Wraps one import run: a flag for whether the input was upgraded, the processing results, and how
 * many milliseconds processing took.
 */
namespace CymeVik.Business.ImportExport.Import
{
    //--------------------------------------------------------------------
    public class ImportResults
    {
        //----------------------------------------------------------------
        public bool Upgraded { get; set; }
        public ImportProcessingResults ProcessingResults { get; set; }
        public long ProcessingMilliseconds { get; set; }
        //----------------------------------------------------------------
    }
    //--------------------------------------------------------------------
}

/*
 * Carries the outcome of processing an import: validation errors, warnings, and a summary of
 * added, updated and deleted counts. The setters are internal, so only code in the same assembly
 * can fill these in.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.ImportExport.Import
{
    //--------------------------------------------------------------------
    public class ImportProcessingResults
    {
        //----------------------------------------------------------------
        public List<ValidationMessage> Errors { get; internal set; }
        public List<ValidationMessage> Warnings { get; internal set; }
        public ImportSummary Summary { get; internal set; }
        //----------------------------------------------------------------
    }
    //--------------------------------------------------------------------
}

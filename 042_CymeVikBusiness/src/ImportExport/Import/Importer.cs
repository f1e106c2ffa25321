/*
 * Base class for importers. Run stores the file name, stream and analyze-only flag, then calls
 * Upgrade, then the optional ApplyOverrides callback, then Import, and returns what Import
 * returns. Subclasses read the stored values through the protected properties, which are set only
 * once Run starts.
 */
using System;
using System.IO;
using CymeVik.Common.Core.Validation;

namespace CymeVik.Business.ImportExport.Import
{
    //--------------------------------------------------------------------
    public abstract class Importer
    {
        //----------------------------------------------------------------
        protected bool AnalyzeOnly { get; private set; }
        protected string FileName { get; private set; }
        protected Stream Stream { get; private set; }
        //----------------------------------------------------------------
        public Action ApplyOverrides;
        //----------------------------------------------------------------
        public ImportResults Run(string fileName, Stream stream, bool analyzeOnly)
        {
            AnalyzeOnly = analyzeOnly;
            FileName = fileName;
            Stream = stream;
            // Upgrade always runs first, and ApplyOverrides runs after it and before Import.
            Upgrade();
            if (ApplyOverrides != null)
            {
                ApplyOverrides();
            }
            ImportResults results = Import();
            return results;
        }
        //----------------------------------------------------------------
        protected abstract ImportResults Import();
        protected abstract void Upgrade();
    }
    //--------------------------------------------------------------------
}

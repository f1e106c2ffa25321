/*
 * Result record for an import run. It holds the file name, the error list and the elapsed time,
 * plus upgrade and variable-code-conflict flags that callers set.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.ImportExport
{
    public class ImportResults
    {
        public bool DoesNotContainVariableCodeConflicts { get; set; }
        public List<CymeVikError> Errors { get; set; }
        public string FileName { get; set; }
        public long ProcessingMilliseconds { get; set; }
        public bool Upgraded { get; set; }

        public ImportResults()
        {
        }

        public ImportResults(Importer importer)
        {
            // Shares the importer's error list by reference, so errors the importer adds later
            // also show up here.
            Errors = importer.Errors;
            FileName = importer.FileName;
        }

        public ImportResults(string fileName, List<CymeVikError> errors)
        {
            FileName = fileName;
            Errors = errors;
        }
    }
}

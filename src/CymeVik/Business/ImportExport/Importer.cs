/*
 * Template for file importers: Run records the file and mode, lets the subclass upgrade the
 * stream, calls the optional overrides hook, runs Import and stamps the elapsed time on the
 * result. A subclass supplies Upgrade and Import. If Upgrade returns null, the run stops and Run
 * returns null.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using CymeVik.Common.Core.Errors;

namespace CymeVik.Business.ImportExport
{
    public abstract class Importer
    {
        /// <summary>
        /// Optional hook that runs after a successful Upgrade and before Import, so it can adjust
        /// state the import reads.
        /// </summary>
        public Action ApplyOverrides;

        protected bool AnalyzeOnly { get; private set; }
        public string FileName { get; private set; }
        protected Stream Stream { get; set; }
        protected Stream OriginalStream { get; set; }

        public List<CymeVikError> Errors { get; private set; }

        protected Importer()
        {
            Errors = new List<CymeVikError>();
        }

        public ImportResults Run(string fileName, Stream stream, bool analyzeOnly)
        {
            var watch = Stopwatch.StartNew();
            this.AnalyzeOnly = analyzeOnly;
            FileName = fileName;
            OriginalStream = stream;
            Stream = Upgrade(stream);
            ImportResults importResults = null;
            if (Stream != null)
            {
                if (ApplyOverrides != null)
                {
                    ApplyOverrides();
                }
                importResults = Import();
                // Only a stream that Upgrade created is closed here; the caller's original stream
                // stays open and remains the caller's to close.
                if (Stream != OriginalStream)
                {
                    Stream.Close();
                    Stream = null;
                }
                watch.Stop();
                // Import must return a non-null result, because the timing is written into it.
                importResults.ProcessingMilliseconds = watch.ElapsedMilliseconds;
            }
            return importResults;
        }

        protected abstract ImportResults Import();
        protected abstract Stream Upgrade(Stream stream);
    }
}

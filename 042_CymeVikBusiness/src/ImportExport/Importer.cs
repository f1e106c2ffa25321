/*
 * Fixes the import sequence that subclasses fill in. Run records the file name and mode, passes
 * the stream to Upgrade, calls ApplyOverrides if it is set, then calls Import and stamps the
 * elapsed time on the results. A stream returned by Upgrade that differs from the input is closed
 * afterward, while the caller's stream is left open.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport
{
	public abstract class Importer
	{
		public string FileName { get; private set; }
		protected string UploadedFileName { get { return FileUtils.GetFileNameFromUploadedFile(FileName); } }

		protected Stream Stream { get; set; }
		protected Stream OriginalStream {get; set;}

		/// <summary>
		/// Created once per instance and never cleared by Run, so errors gather across repeated
		/// runs.
		/// </summary>
		public List<CymeVikError> Errors { get; private set; }
		// Set this event to define your own override mechanism, such as UI confirmation screen.
		public System.Action ApplyOverrides;

		protected Importer()
		{
			Errors = new List<CymeVikError>();
		}

		public ImportResults Run(string fileName, Stream stream, bool analyzeOnly)
		{
			Stopwatch sw = Stopwatch.StartNew();

			AnalyzeOnly = analyzeOnly;
			FileName = fileName;

			OriginalStream = stream;
			Stream = Upgrade(stream);
			// Stays null when Upgrade returns null, and then neither the overrides nor Import run.
			ImportResults results = null; 
			if (Stream != null)
			{
				// If there are overrides, apply them now, right after the upgrade
				if (ApplyOverrides != null)
				{
					ApplyOverrides();
				}
				results = Import();
				if(Stream != OriginalStream)
				{
					Stream.Close();
					Stream = null;
				}
				sw.Stop();
				results.ProcessingMilliseconds = sw.ElapsedMilliseconds;
			}
			
			return results;
		}

		protected bool AnalyzeOnly { get; private set; }

		protected abstract ImportResults Import();
		protected abstract Stream Upgrade(Stream stream);
	}
}

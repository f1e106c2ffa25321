/*
 * Carries the outcome of one import run: the error list, file name, timing and flags. Importer.Run
 * fills ProcessingMilliseconds after Import returns.
 */
using System.Collections.Generic;
using CymeVik.Common.Core.Errors;
using CymeVik.Common.Core.Utils;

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

		/// <summary>
		/// Holds the importer's own Errors list, not a copy, so later additions show in both.
		/// </summary>
		public ImportResults(Importer importer)
		{
			Errors = importer.Errors;
			FileName = FileUtils.GetFileNameFromUploadedFile(importer.FileName);
		}

		public ImportResults(string fileName, List<CymeVikError> errors)
		{
			FileName = fileName;
			Errors = errors;
		}
	}
}

/*
 * Picks a project importer by the end of the file path: .xlsx first, then .xml, then the raw-file
 * test. Returns null when none of them matches.
 */
using ICSharpCode.SharpZipLib.Zip;
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.ImportExport.Raw;
using CymeVik.Business.ImportExport.VariableGroups;
using CymeVik.Common.Core.Utils;

namespace CymeVik.Business.ImportExport
{
	public static class ImporterFactory
	{
		public static Importer GetProjectImporter(int customerId, int userId, string filePath, string applicationPath, ProjectImportOptions options)
		{
			Importer importer = null;

			// EndsWith here is case-sensitive, so a path ending in .XLSX falls through to the
			// later tests.
			if (filePath.EndsWith(".xlsx"))
			{
				importer = new ProjectDataDictionaryImporter(options);
			}
			// Legacy file type
			else if (filePath.EndsWith(".xml"))
			{
				importer = new ProjectXmlImporter(applicationPath, options);
			}
			else if (RawImportExportUtils.IsRawImport(filePath))
			{
				importer = new ProjectRawImporter(options, filePath);
			}

			return importer;
		}		
	}
}

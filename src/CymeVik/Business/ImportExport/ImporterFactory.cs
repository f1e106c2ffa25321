/*
 * Chooses a project importer from the ending of the file path: .xlsx gives the data-dictionary
 * importer, .xml the XML importer, and raw paths the raw importer. Any other path yields null.
 */
using CymeVik.Business.ImportExport.Projects;
using CymeVik.Business.ImportExport.Raw;

namespace CymeVik.Business.ImportExport
{
    public static class ImporterFactory
    {
        public static Importer GetProjectImporter(int customerId, int userId, string filePath, string applicationPath, ProjectImportOptions options)
        {
            Importer importer = null;
            // The suffix checks are case-sensitive, so a path ending in ".XLSX" falls through to
            // the later checks.
            if (filePath.EndsWith(".xlsx"))
            {
                importer = new ProjectDataDictionaryImporter(options);
            }
            else if (filePath.EndsWith(".xml"))
            {
                importer = new ProjectXmlImporter(options);
            }
            else if (RawImportExportUtils.IsRawImport(filePath))
            {
                importer = new ProjectRawImporter(options, filePath);
            }
            return importer;
        }
    }
}

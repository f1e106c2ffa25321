/*
 * Describes the kinds of XML export document as a closed set of named instances. The constructor
 * is private, so the four static fields are the only instances, and CreateCymeVikNode writes an
 * instance's TypeName into the root element's type attribute.
 */
namespace CymeVik.Business.ImportExport.Common
{
    public class ImportExportType
    {
        private readonly string _typeName;
        private readonly bool _isXml;

        public string TypeName
        {
            get { return _typeName; }
        }

        public bool IsXml
        {
            get { return _isXml; }
        }

        private ImportExportType(string typeName, bool isXml)
        {
            _typeName = typeName;
            _isXml = isXml;
        }

        public static ImportExportType Portal = new ImportExportType("Portal", true);
        public static ImportExportType Project = new ImportExportType("Project", true);
        public static ImportExportType VariableGroup = new ImportExportType("VariableGroup", true);
        public static ImportExportType VariableGroupSet = new ImportExportType("VariableGroupSet", true);
    }
}

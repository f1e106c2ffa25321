/*
 * Holds the parsed XML of an export file together with an optional zip archive; the upgrade steps
 * read and replace only the XmlDocument.
 */
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;

namespace CymeVik.Business.ImportExport.Upgrade
{
    public class ExportFileDataSource
    {
        public XmlDocument XmlDocument { get; set; }

        public ZipFile ZipFile { get; set; }
        
        public ExportFileDataSource()
        {
        }

        public ExportFileDataSource(XmlDocument xmlDocument)
        {
            XmlDocument = xmlDocument;
        }
    }
}
